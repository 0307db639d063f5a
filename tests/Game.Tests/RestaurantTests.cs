/*
 * Play-through tests of the restaurant game: the title parade, the restaurant floor, the menu
 * book, a dish's stages, the meal with its coins, and the saved game. Title and RestaurantScene
 * build their scenes in the host from plain objects with bone components, and fill the components'
 * fields through Add's callback. While a scene is being built they also fill this class's instance
 * fields (title, sign, waiter, manager, menu, pages, dishes, bowl, gameUI), so a test must build
 * its scene before reading them. Tests move time forward with Host.RunSeconds or RunFrames and tap
 * with Host.Tap. They then check animation names, positions, the DataManager's saved game and
 * Host.LoadedScenes.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, restaurant, menu, dish stages, meal and coins, saved game.</summary>
public class RestaurantTests : GameTest
{
    /// <summary>
    /// Five roles, in the order RestaurantScene hands them to the prefDog, prefMonkey, prefDeer,
    /// prefRaccoon and prefRabbit slots.
    /// </summary>
    static readonly string[] Roles = { "小狗", "小猴", "小鹿", "浣熊", "小兔" };
    /// <summary>
    /// The expected order of the saved dish list. MenuDish puts dish i on page i / 2, so dishes 0–1
    /// are on page 0, 2–3 on page 1 and 4–5 on page 2.
    /// </summary>
    static readonly string[] DishNames = { "虾生寿司", "鱿鱼寿司", "金枪鱼寿司", "拉面", "金枪鱼芒果青瓜卷寿司", "三文鱼牛油果青瓜卷寿司" };
    /// <summary>
    /// Reads the singleton each time, so after a scene load or a destroy it can be a different
    /// DataManager object.
    /// </summary>
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    StartSuShi title;
    UnityArmatureComponent sign, waiter;
    ResturantManager manager;
    ResturantMenu menu;
    GameObject[] pages;
    ResturantDish[] dishes;
    GameObject bowl, gameUI;

    // ---- the title ----
    [Fact]
    public void TitleParadeTappedCustomerWalksInAndTheRestaurantLoads()
    {
        Title();
        // At 0.98 s the game is still on the title, the dish list is saved and the background
        // music loops, but no customer has appeared yet.
        Host.RunSeconds(0.98f);
        Assert.Equal(GameState.onTitle, Data.GetGameData().gameState);
        Assert.Equal(DishNames, Data.GetGameData().listDishes.Select(d => d.name));
        AudioSource bgm = Singleton<AudioManager>.Instance.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal("正常BGM", bgm.clip.name);
        Assert.Equal("Idle", sign.animation.lastAnimationName);
        Assert.Empty(Walkers());
        // With repeatTimeSpan 1, the first walker appears between 0.98 s and 1.04 s.
        Host.RunSeconds(0.06f);
        CustumerAnimation first = Assert.Single(Walkers());
        // At 4.94 s there is still one walker; by 5.14 s a second one has appeared.
        Host.RunSeconds(3.9f);
        Assert.Single(Walkers());
        Host.RunSeconds(0.2f);
        CustumerAnimation second = Walkers().Single(w => w != first);
        // The second walker is the other role, since the title only has two walker prefabs.
        Assert.NotEqual(first.roleName, second.roleName);
        // Just born on its side, facing the other: scale 1 on the right walks left, -1 on the left walks right.
        Assert.Equal(second.transform.parent == title.rightBornPos ? 1 : -1, second.transform.localScale.x);
        // The birth points are at x ±12, so x times scale lies between 11.3 and 11.99. For
        // example, a right-hand walker at x 11.5 with scale 1 gives 11.5, showing it has moved at
        // most 0.7 toward the middle.
        Assert.InRange(second.transform.position.x * second.transform.localScale.x, 11.3f, 11.99f);
        Host.RunSeconds(4.7f);
        // The first walker has been destroyed by now; comparing with null uses Unity's check for
        // destroyed objects.
        Assert.True(first == null);
        CustumerAnimation third = Walkers().Single(w => w != second);
        // The second walker is chosen first; the third is tapped afterwards, and its collider
        // turns out to be disabled.
        Host.Tap(second.objTouch.transform.position);
        Host.Tap(third.objTouch.transform.position);
        Assert.False(third.objTouch.GetComponent<PolygonCollider2D>().enabled);
        Host.RunSeconds(1f);
        // One second after the tap, the chosen customer stands at (0, -5), while the other walker
        // is still at y -3 to three decimal places.
        Assert.Equal(new Vector3(0, -5, 0), second.transform.position);
        Assert.Equal(-3, third.transform.position.y, 3);
        Assert.Equal(second.roleName, Data.GetGameData().roleName);
        Assert.False(second.animation.gameObject.activeSelf);
        Assert.Equal("Walk", second.roleWalkBack.animation.lastAnimationName);
        // The restaurant loads only about two seconds after the tap, not right away.
        Assert.Empty(Host.LoadedScenes);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        NoErrors();
    }

    // ---- the restaurant ----
    [Fact]
    public void CustomerComesInSitsDownAndOrders()
    {
        // The saved role decides which prefab the restaurant spawns; "(Clone)" is the name Unity
        // gives a copy made from a prefab.
        Data.SaveSelectRole("小鹿");
        Restaurant();
        ResturantRole role = Singleton<ResturantRole>.Instance;
        Transform cam = Camera.main.transform;
        Assert.Equal("小鹿(Clone)", role.name);
        Assert.Equal("Welcome", waiter.animation.lastAnimationName);
        Assert.Equal("Saliva", role.roleBone.animation.lastAnimationName);
        Assert.True(role.objTipSitDown.activeSelf);
        Host.RunSeconds(1);
        // The camera stays at x 0, the minX set in RestaurantScene, until the customer moves.
        Assert.Equal(0, cam.position.x);
        // Seats are copied before the tap, so the seat the customer takes is the one missing from
        // listSeats afterwards.
        GameObject[] seats = manager.listSeats.ToArray();
        Host.Tap(role.transform.position);
        GameObject seat = Assert.Single(seats, s => !manager.listSeats.Contains(s));
        // A local scale of -1 turns the bone to face right toward the seats, which lie at x 12 and
        // 16.
        Assert.Equal(-1, role.roleBone.transform.localScale.x);
        Assert.Equal("Walk", role.roleBone.animation.lastAnimationName);
        Host.RunSeconds(2.5f);
        // While the customer walks, the camera follows and stays just behind it.
        Assert.InRange(cam.position.x, 0.5f, role.transform.position.x - 0.1f);
        // The order tip is still hidden at 4.9 s. By 5.1 s the customer sits at the seat's x and y
        // 0.28, and the camera rests at maxX 10 with z -10.
        Host.RunSeconds(2.4f);
        Assert.False(role.objTipDish.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.Equal(new Vector3(seat.transform.position.x, 0.28f, 0), role.transform.position);
        Assert.True(role.objTipDish.activeSelf);
        Assert.Equal("Idle", role.roleEat.animation.lastAnimationName);
        Assert.Equal(new Vector3(10, 0, -10), cam.position);
        // A second tap on the seated customer opens the menu and asks for an ad.
        Host.Tap(role.transform.position);
        Assert.True(manager.objMenu.activeSelf);
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void EachSavedRoleComesInAsItsOwnPrefab()
    {
        foreach (string roleName in Roles)
        {
            // The host is reset between roles so each one starts from a fresh restaurant.
            Host.Reset();
            Data.SaveSelectRole(roleName);
            Restaurant();
            Assert.Equal(roleName + "(Clone)", Singleton<ResturantRole>.Instance.name);
        }
        NoErrors();
    }

    // ---- the menu book ----
    [Fact]
    public void MenuBookTurnsEachPageThenShowsItsDishes()
    {
        Restaurant();
        manager.ShowMenu();
        // One frame after ShowMenu, the first turn animation is playing, the open button is
        // hidden, two slots show nothing (display index -1) and no page is active yet.
        Host.RunFrames(1);
        DragonBones.Animation book = menu.book.animation;
        Assert.Equal("翻页1", book.lastAnimationName);
        Assert.False(menu.btnOpenPage.gameObject.activeSelf);
        Assert.Equal(new[] { -1, -1 }, new[] { "寿司暗", "三文鱼牛油果暗" }.Select(n => menu.book.armature.GetSlot(n).displayIndex));
        Assert.Equal(new[] { false, false, false }, Shown());
        Host.RunSeconds(1.1f);
        Assert.Equal("翻页1_Finish", book.lastAnimationName);
        // A NextPage pressed after the turn finishes but before the page appears is ignored.
        menu.NextPage();
        Assert.Equal("翻页1_Finish", book.lastAnimationName);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { true, false, false }, Shown());
        // Turning the page hides every page until the turn and its following second are over.
        menu.NextPage();
        Assert.Equal("翻页2", book.lastAnimationName);
        Assert.Equal(new[] { false, false, false }, Shown());
        // This PreviousPage comes in the middle of the forward turn and is ignored, so page 1 is
        // the one that shows up after 2.1 s.
        menu.PreviousPage();
        Host.RunSeconds(2.1f);
        Assert.Equal(new[] { false, true, false }, Shown());
        // From page 1, going back plays the first back-turn and returns to page 0.
        menu.PreviousPage();
        Assert.Equal("回翻1", book.lastAnimationName);
        Host.RunSeconds(1.1f);
        Assert.Equal("回翻1_Finish", book.lastAnimationName);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { true, false, false }, Shown());
        NoErrors();
    }

    [Fact]
    public void MenuBookStopsAtItsFirstAndLastPage()
    {
        Restaurant();
        manager.ShowMenu();
        // 2.1 s covers the 1.1 s turn plus the 1 s until the page appears.
        Host.RunSeconds(2.1f);
        DragonBones.Animation book = menu.book.animation;
        // On the first page, PreviousPage starts nothing, so the finished first turn stays as the
        // last animation.
        menu.PreviousPage();
        Assert.Equal("翻页1_Finish", book.lastAnimationName);
        Assert.False(book.isPlaying);
        menu.NextPage();
        Host.RunSeconds(2.1f);
        // Two forward turns reach page 2; the third NextPage is refused because there is no fourth
        // page.
        menu.NextPage();
        Host.RunSeconds(2.1f);
        menu.NextPage();
        Assert.Equal("翻页3_Finish", book.lastAnimationName);
        Assert.False(book.isPlaying);
        Assert.Equal(new[] { false, false, true }, Shown());
        // From the last page, going back plays the second back-turn.
        menu.PreviousPage();
        Assert.Equal("回翻2", book.lastAnimationName);
        NoErrors();
    }

    [Fact]
    public void MenuPagesSwitchDirectlyByTurnOrDishName()
    {
        Restaurant();
        manager.ShowMenu();
        Host.RunSeconds(2.1f);
        // TurnRight and TurnLeft switch pages at once without the book animation, and they stop at
        // the first and last page.
        menu.TurnRight();
        Assert.Equal(new[] { false, true, false }, Shown());
        menu.TurnRight();
        menu.TurnRight();
        Assert.Equal(new[] { false, false, true }, Shown());
        menu.TurnLeft();
        Assert.Equal(new[] { false, true, false }, Shown());
        menu.TurnLeft();
        menu.TurnLeft();
        Assert.Equal(new[] { true, false, false }, Shown());
        menu.TurnRight();
        // Looking up a dish shows its page. dishes[1] is on page 0 (1 / 2 = 0), so the menu moves
        // back from page 1 to page 0.
        Assert.Same(dishes[1], menu.GetDishByName("鱿鱼寿司"));
        Assert.Equal(new[] { true, false, false }, Shown());
        // Only an exact name matches; a partial name returns null and leaves the page as it is.
        Assert.Null(menu.GetDishByName("寿司"));
        Assert.Equal(new[] { true, false, false }, Shown());
        NoErrors();
    }

    // ---- a dish's stages ----
    [Fact]
    public void DishStagesLoadInTurnAndTheLastBringsTheMeal()
    {
        Data.InitDish();
        Data.SaveSelectRole("小狗");
        // A single shrimp is in stock, and it is used up only when the meal starts after the last
        // stage.
        Data.RequireFish("虾", 1);
        Restaurant();
        for (int stage = 0; stage < 3; stage++)
        {
            // Each stage comes back to a rebuilt restaurant, so the customer is seated and orders
            // again every time.
            SeatAndOrder();
            ResturantDish dish = dishes[0];
            dish.Show();
            Assert.True(dish.objFlow.activeSelf);
            // Stage icons finished so far are green: none before stage 0, one before stage 1, two
            // before stage 2.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stage), dish.objDishIcons.Select(i => i.GetComponent<Image>().color == Color.green));
            if (stage == 0)
            {
                // The first stage loads by itself after between 4.9 s and 5.1 s; later stages are
                // entered through EnterCurPhase.
                Host.RunSeconds(4.9f);
                Assert.Empty(Host.LoadedScenes);
                Host.RunSeconds(0.2f);
            }
            else
            {
                dish.EnterCurPhase();
                Host.RunFrames(1);
            }
            Assert.Equal("虾生寿司_" + (stage + 1), Host.CurrentScene);
            // Finishing a stage returns to the restaurant two frames later, and the dish's saved
            // phase goes up by one.
            Singleton<GameManager>.Instance.GameFinished();
            Host.RunFrames(2);
            Assert.Equal("餐馆内部", Host.CurrentScene);
            Assert.Equal(stage + 1, Data.GetDishData("虾生寿司").curPhase);
        }
        ResturantRole role = Singleton<ResturantRole>.Instance;
        GameData data = Data.GetGameData();
        Assert.Equal(GameState.onGameFinished, data.gameState);
        Assert.Equal(new Vector3(data.rolePos.x, 0.28f, 0), role.transform.position);
        // After the third stage the customer is back at its saved seat (x 12 or 16), eating, with
        // the fish used and the game UI hidden.
        Assert.Contains(data.rolePos.x, new[] { 12f, 16f });
        Assert.Equal("Eat", role.roleEat.animation.lastAnimationName);
        Assert.Equal(0, Data.GetFishData("虾").number);
        Assert.False(gameUI.activeSelf);
        NoErrors();
    }

    [Fact]
    public void StageLoadsOnlyWithItsFishInStockAndNotOnceClosed()
    {
        Data.InitDish();
        Restaurant();
        manager.ShowMenu();
        Host.RunSeconds(2.1f);
        ResturantDish squid = dishes[1];
        // With no squid in stock, Show only opens the fish bowl, lights the squid highlight and
        // saves squid as the main fish.
        squid.Show();
        Assert.True(bowl.activeSelf);
        Assert.Equal(new[] { "鱿鱼" }, bowl.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal("鱿鱼", Data.GetGameData().mainFish);
        Data.RequireFish("鱿鱼", 1);
        squid.Show();
        Host.RunSeconds(2f);
        // Closing the dish two seconds in stops its timed load: by 6 s, past the 5 s a stage
        // needs, nothing has loaded.
        squid.Close();
        Assert.False(squid.objFlow.activeSelf);
        Host.RunSeconds(4f);
        Assert.Empty(Host.LoadedScenes);
        NoErrors();
    }

    [Fact]
    public void ShowingADishWithEveryStageDoneUsesItsFishAndStartsTheMeal()
    {
        Data.InitDish();
        Data.SaveSelectRole("小猴");
        Data.SaveSelectDish("虾生寿司");
        Data.RequireFish("虾", 1);
        Dish shrimp = Data.GetDishData("虾生寿司");
        // Phase 3 means all three stages are done, so Show starts the meal instead of opening the
        // stage flow.
        shrimp.curPhase = 3;
        Data.UpdateDishData(shrimp);
        Restaurant();
        manager.ShowMenu();
        Host.RunSeconds(2.1f);
        ResturantRole role = Singleton<ResturantRole>.Instance;
        dishes[0].Show();
        Assert.All(dishes[0].objDishIcons, i => Assert.Equal(Color.green, i.GetComponent<Image>().color));
        Assert.False(dishes[0].objFlow.activeSelf);
        Assert.Equal(0, Data.GetFishData("虾").number);
        // The sushi tray is moved to the customer's position plus the role's offset.
        Assert.Equal(role.transform.position + role.offset, Singleton<SushiContainers>.Instance.transform.position);
        Assert.Equal("Eat", role.roleEat.animation.lastAnimationName);
        Host.RunSeconds(5.1f);
        Assert.Empty(Host.LoadedScenes);
        NoErrors();
    }

    // ---- the meal and its coins ----
    [Fact]
    public void CustomerEatsEachPieceIsRatedAndPaysCoins()
    {
        // The tray has two slots, and the two pushed pieces are counted through the slots'
        // children.
        SushiContainers tray = Add<SushiContainers>(Obj("Tray"), t => t.objContainers = Objs("Slot", 2));
        foreach (GameObject slot in tray.objContainers) slot.transform.SetParent(tray.transform);
        tray.PushSushi(Obj("Sushi0"));
        tray.PushSushi(Obj("Sushi1"));
        Data.SaveRoleTransform(new Vector3(12, 0.28f, 0), new Vector3(-1, 1, 1), Quaternion.Euler(0, 0, 10));
        Data.SaveMakeTimeAndAllTime(20, 30);
        // The second save overwrites the first, so the meal is rated on 28 s out of 30.
        Data.SaveMakeTimeAndAllTime(28, 30);
        ResturantRole role = LastStageEnds("鱿鱼寿司");
        Assert.Equal(new Vector3(-1, 1, 1), role.transform.localScale);
        Assert.Equal(10, role.transform.localEulerAngles.z, 3);
        Assert.Equal(0, Data.GetFishData("鱿鱼").number);
        Assert.Equal(role.transform.position + role.offset, tray.transform.position);
        Assert.Equal("Eat", role.roleEat.animation.lastAnimationName);
        // One piece is already gone when the restaurant starts; the other is gone by 1.06 s.
        Assert.Equal(1, Pieces(tray));
        Host.RunSeconds(1.06f);
        Assert.Equal(0, Pieces(tray));
        Assert.Equal("Eat", role.roleEat.animation.lastAnimationName);
        Host.RunSeconds(1f);
        // Because 28 is within 30, the rating face is Delicious. The saved times and the dish
        // phase are reset, and the tray is destroyed.
        Assert.Equal("Delicious", role.roleEat.animation.lastAnimationName);
        GameData data = Data.GetGameData();
        Assert.Equal(new[] { 0f, 0f }, new[] { data.makeTime, data.allTime });
        Assert.Equal(0, Data.GetDishData("鱿鱼寿司").curPhase);
        Assert.True(tray == null);
        Host.RunSeconds(1f);
        Assert.Equal("Idle", role.roleEat.animation.lastAnimationName);
        // Coins lie one unit apart around the eating bone and 0.28 lower. The play count goes up
        // only on the third tap, and then 3 gold have been saved.
        Host.Tap(Coin(role, 0));
        Host.Tap(Coin(role, 1));
        Assert.Equal(0, Data.GetGameData().playGameTimes);
        Host.Tap(Coin(role, 2));
        Assert.Equal(3, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, Data.GetGameData().playGameTimes);
        Assert.Null(GameObject.Find("Gold(Clone)"));
        // At 0.9 s after the coins only the restaurant has loaded; by 1.1 s the next scene has
        // loaded too.
        Host.RunSeconds(0.9f);
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        Host.RunSeconds(0.2f);
        Assert.Equal(new[] { "餐馆内部", "寿司游戏入口" }, Host.LoadedScenes);
        NoErrors();
    }

    [Fact]
    public void RatingPaysTwoCoinsUpToTheAllowedTimeAndOneBeyondIt()
    {
        // Equal times still count as on time: 60 of 60 pays 2 gold with Delicious, while 61 of 60
        // pays 1 gold with Terrible, after all three coins are tapped.
        foreach (var (makeTime, coins, face) in new[] { (60f, 2, "Delicious"), (61f, 1, "Terrible") })
        {
            Host.Reset();
            Data.SaveMakeTimeAndAllTime(makeTime, 60);
            ResturantRole role = LastStageEnds("虾生寿司");
            Host.RunSeconds(1.1f);
            Assert.Equal(face, role.roleEat.animation.lastAnimationName);
            Host.RunSeconds(1f);
            for (int i = 0; i < 3; i++) Host.Tap(Coin(role, i));
            Assert.Equal(coins, PlayerPrefs.GetInt("gold"));
            Assert.Equal(1, Data.GetGameData().playGameTimes);
        }
        NoErrors();
    }

    [Fact]
    public void NoodlesAreRatedAfterThreeBowlsAndTheSecondPlayGoesToThePuzzle()
    {
        // The earlier play count makes this meal the second play, which is sent to the puzzle
        // scene.
        Data.AddPlayTimes(1);
        Data.SaveMakeTimeAndAllTime(10, 60);
        ResturantRole role = LastStageEnds("拉面");
        Assert.Equal("EatNoodle", role.roleEat.animation.lastAnimationName);
        // Eating noodles lasts between 2.9 s and 3.1 s before the rating face shows.
        Host.RunSeconds(2.9f);
        Assert.Equal("EatNoodle", role.roleEat.animation.lastAnimationName);
        Host.RunSeconds(0.2f);
        Assert.Equal("Delicious", role.roleEat.animation.lastAnimationName);
        Host.RunSeconds(1f);
        for (int i = 0; i < 3; i++) Host.Tap(Coin(role, i));
        Assert.Equal(2, Data.GetGameData().playGameTimes);
        Host.RunSeconds(1.1f);
        Assert.Equal(new[] { "餐馆内部", "小游戏华容道" }, Host.LoadedScenes);
        NoErrors();
    }

    // ---- the saved game ----
    [Fact]
    public void SavedGameOutlivesSceneLoadsAndTheManagersBeingMadeAgain()
    {
        DataManager first = Data;
        first.InitDish();
        first.SaveSelectRole("浣熊");
        first.SaveSelectDish("金枪鱼寿司");
        Dish tuna = first.GetDishData("金枪鱼寿司");
        tuna.curPhase = 2;
        first.UpdateDishData(tuna);
        first.RequireFish("金枪鱼", 2);
        first.SaveMakeTimeAndAllTime(12.5f, 60);
        first.AddPlayTimes(1);
        first.SaveGameState(GameState.onResturant);
        first.SaveRoleTransform(new Vector3(12, 0.28f, 0), new Vector3(-1, 1, 1), Quaternion.Euler(0, 0, 30));
        Singleton<GoldManager>.Instance.AddGold(3);
        // Loading a scene brings up a new DataManager, yet every saved value is still there.
        SceneManager.LoadScene("寿司游戏入口");
        Host.RunFrames(1);
        Assert.NotSame(first, Data);
        AssertSaved();
        // Even after the data and gold managers are destroyed and made again, the saved game and
        // the gold remain: 3 + 1 gives 4.
        Object.DestroyImmediate(Data.gameObject);
        Object.DestroyImmediate(Singleton<GoldManager>.Instance.gameObject);
        AssertSaved();
        Singleton<GoldManager>.Instance.AddGold(1);
        Assert.Equal(4, PlayerPrefs.GetInt("gold"));
        NoErrors();
    }

    static void AssertSaved()
    {
        GameData g = Data.GetGameData();
        // The values are compared as tuples, so one assertion checks them all together.
        Assert.Equal(("浣熊", "金枪鱼寿司", GameState.onResturant, 12.5f, 60f, 1), (g.roleName, g.selectDishName, g.gameState, g.makeTime, g.allTime, g.playGameTimes));
        Assert.Equal(new[] { 12f, 0.28f, 0f, -1f, 1f, 1f, 30f }, new[] { g.rolePos.x, g.rolePos.y, g.rolePos.z, g.roleScale.x, g.roleScale.y, g.roleScale.z, g.roleRotate.z });
        Assert.Equal(2, Data.GetDishData("金枪鱼寿司").curPhase);
        Assert.Equal(2, Data.GetFishData("金枪鱼").number);
        Assert.Equal(3, PlayerPrefs.GetInt("gold"));
    }

    // ---- the title scene ----
    void Title()
    {
        Host.BuildScene(() =>
        {
            // The sign's bone is the only object listed in objs.
            MainCamera();
            sign = Bone(Obj("Sign"));
            title = Add<StartSuShi>(Obj("StartSuShi"), s =>
            {
                s.animationOfCustumers = new[] { Walker("小狗"), Walker("小猴") };
                // Birth points sit at x -12 and 12 on y -3, and the walls tagged "Wall" at x ±15
                // lie beyond them.
                s.leftBornPos = Obj("LeftBorn", -12, -3).transform;
                s.rightBornPos = Obj("RightBorn", 12, -3).transform;
                s.objs = new[] { sign.gameObject };
                // The interval of 1 s decides when walkers appear, as checked in the title test.
                s.repeatTimeSpan = 1;
            });
            Box("WallLeft", -15, -3, 1, 10).tag = "Wall";
            Box("WallRight", 15, -3, 1, 10).tag = "Wall";
        });
    }

    static GameObject Walker(string roleName)
    {
        GameObject prefab = Host.Prefab(roleName);
        // The touch child has a trigger polygon collider, which is what Host.Tap hits and what is
        // found disabled once a customer has been chosen.
        GameObject touch = Obj("Touch", 0, 0, prefab);
        Add<PolygonCollider2D>(touch, c => c.isTrigger = true);
        Add<EnterRoleCollider>(touch);
        // The body bone plays the walk, and the walk-back bone takes over after the tap.
        UnityArmatureComponent body = Bone(Obj("Body", 0, 0, prefab)), back = Bone(Obj("WalkBack", 0, 0, prefab));
        Add<CustumerAnimation>(prefab, c => { c.roleName = roleName; c.objTouch = touch; c.animation = body; c.roleWalkBack = back; });
        return prefab;
    }

    CustumerAnimation[] Walkers()
    {
        // Right-hand walkers are listed first, then left-hand ones.
        return title.rightBornPos.Cast<Transform>().Concat(title.leftBornPos.Cast<Transform>())
            .Select(t => t.GetComponent<CustumerAnimation>()).ToArray();
    }

    // ---- the restaurant scene ("餐馆内部") ----
    void Restaurant()
    {
        // Registering the builder lets later loads of the restaurant, such as after GameFinished,
        // rebuild the same layout.
        Host.RegisterScene("餐馆内部", RestaurantScene);
        Host.BuildScene(RestaurantScene);
        Host.RunFrames(1);
    }

    void RestaurantScene()
    {
        // The camera is held between x 0 and 10, the bounds checked in
        // CustomerComesInSitsDownAndOrders.
        Add<ResturantCamera>(MainCamera().gameObject, c => { c.minX = 0; c.maxX = 10; });
        GameObject gold = Host.Prefab("Gold");
        // The 0.8 box lets taps at Coin positions hit the gold copies.
        Add<BoxCollider2D>(gold, b => b.size = new Vector2(0.8f, 0.8f));
        gold.AddComponent<Gold>();
        GameObject[] roles = Roles.Select(r => Role(r, gold)).ToArray();
        Add<ResturantData>(Obj("ResturantData"), d =>
        {
            d.prefDog = roles[0]; d.prefMonkey = roles[1]; d.prefDeer = roles[2]; d.prefRaccoon = roles[3]; d.prefRabbit = roles[4];
        });
        GameObject menuObj = Obj("Menu");
        pages = Enumerable.Range(0, 3).Select(i => Obj("DishPage" + i, 0, 0, menuObj)).ToArray();
        // Dishes are split two to a page, as described at DishNames.
        dishes = DishNames.Select((n, i) => MenuDish(n, pages[i / 2])).ToArray();
        menu = Add<ResturantMenu>(menuObj, m =>
        {
            m.book = Bone(Obj("Book", 0, 0, menuObj));
            m.btnOpenPage = Add<Button>(Obj("BtnOpen", 0, 0, menuObj));
            m.nextPageName = new[] { "翻页1", "翻页2", "翻页3" };
            m.previousPageName = new[] { "回翻1", "回翻2" };
            m.objDishPages = pages;
            m.objPages = pages;
            m.objCurPage = pages[0];
            m.dishes = dishes;
        });
        // The menu stays hidden until ShowMenu turns it on.
        menuObj.SetActive(false);
        waiter = Bone(Obj("CatWaiter", -6, -2));
        manager = Add<ResturantManager>(Obj("ResturantManager"), m =>
        {
            // The two seats at x 12 and 16 with y 0.28 are the positions later tests expect the
            // customer to sit at.
            m.listSeats.Add(Obj("Seat1", 12, 0.28f));
            m.listSeats.Add(Obj("Seat2", 16, 0.28f));
            m.boneCatWaiter = waiter;
            m.objMenu = menuObj;
        });
        bowl = Obj("Bowl");
        // One highlight per fish, all hidden, and the bowl is hidden as well until a dish without
        // its fish is shown.
        GameObject[] highlights = new[] { "虾", "鱿鱼", "金枪鱼", "三文鱼" }.Select(n => Obj(n, 0, 0, bowl)).ToArray();
        foreach (GameObject h in highlights) h.SetActive(false);
        bowl.SetActive(false);
        Add<FishBowl>(Obj("FishBowl"), f => { f.objBowl = bowl; f.objHighlights = highlights; });
        gameUI = Add<GameUI>(Obj("GameUI")).gameObject;
    }

    static GameObject Role(string roleName, GameObject prefGold)
    {
        GameObject prefab = Host.Prefab(roleName);
        // Every role starts at x -3, where CustomerComesInSitsDownAndOrders taps it.
        prefab.transform.position = new Vector3(-3, 0.28f, 0);
        GameObject sit = Obj("TipSitDown", -3, 2, prefab), order = Obj("TipDish", -3, 2, prefab);
        UnityArmatureComponent bone = Bone(Obj("Bone", -3, 0.28f, prefab)), eat = Bone(Obj("Eat", -3, 0.28f, prefab));
        // The eating bone stays hidden until the customer sits down.
        eat.gameObject.SetActive(false);
        // A 2 by 3 box makes the role tappable.
        Add<BoxCollider2D>(prefab, b => b.size = new Vector2(2, 3));
        Add<ResturantRole>(prefab, r =>
        {
            r.objTipSitDown = sit; r.objTipDish = order; r.roleBone = bone; r.roleEat = eat;
            r.prefGold = prefGold; r.animationEatNoodle = "EatNoodle";
        });
        return prefab;
    }

    static ResturantDish MenuDish(string dishName, GameObject page)
    {
        // The flow object is separate from the menu, so closing the menu does not hide it.
        GameObject flow = Obj("Flow" + dishName);
        GameObject[] icons = Objs("Icon", 3);
        // Every icon gets an Image, whose color the tests read to see which stages are done.
        foreach (GameObject icon in icons) { icon.transform.SetParent(flow.transform); icon.AddComponent<Image>(); }
        flow.SetActive(false);
        return Add<ResturantDish>(Obj(dishName, 0, 0, page), d =>
        {
            d.dishName = dishName; d.objFlow = flow; d.objDishIcons = icons;
            // Stage scene names are the dish name plus _1, _2 and _3, matching the scenes the
            // stage test expects to load.
            d.flowNames = new[] { dishName + "_1", dishName + "_2", dishName + "_3" };
        });
    }

    static UnityArmatureComponent Bone(GameObject go) { return go.AddComponent<UnityArmatureComponent>(); }

    /// <summary>The player taps the customer, waits for it to sit, taps it again, and the book opens on page 1.</summary>
    void SeatAndOrder()
    {
        ResturantRole role = Singleton<ResturantRole>.Instance;
        Host.Tap(role.transform.position);
        // 5.1 s covers the walk to the seat; 2.1 s covers the book's first turn and its page
        // appearing.
        Host.RunSeconds(5.1f);
        Host.Tap(role.transform.position);
        Host.RunSeconds(2.1f);
    }

    /// <summary>
    /// One entry per page, true when that page is active.
    /// </summary>
    bool[] Shown() { return pages.Select(p => p.activeSelf).ToArray(); }

    /// <summary>The dish's last stage ends (GameManager.GameFinished) with its fish in stock; the restaurant loads and starts.</summary>
    ResturantRole LastStageEnds(string dishName)
    {
        Data.InitDish();
        Data.SaveSelectRole("小狗");
        Data.SaveSelectDish(dishName);
        // Every fish the dish lists is stocked once, so the meal can use them.
        foreach (string fish in Data.GetDishData(dishName).listFishes) Data.RequireFish(fish, 1);
        Dish dish = Data.GetDishData(dishName);
        // Phase 2 plus GameFinished completes the third and last stage.
        dish.curPhase = 2;
        Data.UpdateDishData(dish);
        Host.RegisterScene("餐馆内部", RestaurantScene);
        Singleton<GameManager>.Instance.GameFinished();
        // Two frames let the restaurant load and start.
        Host.RunFrames(2);
        return Singleton<ResturantRole>.Instance;
    }

    /// <summary>
    /// For example, i = 0 gives the eating bone's position plus (-1, -0.28), and i = 2 gives it
    /// plus (1, -0.28).
    /// </summary>
    static Vector3 Coin(ResturantRole role, int i) { return role.roleEat.transform.position + (i - 1) * Vector3.right + Vector3.down * 0.28f; }

    static int Pieces(SushiContainers tray) { return tray.objContainers.Sum(c => c.transform.childCount); }
}
