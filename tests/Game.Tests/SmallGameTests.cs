/*
 * Scene-level tests for three small games: fishing, sliding blocks and shooting food. Each test
 * class builds its scene by hand inside Host.BuildScene, wiring the game's components to plain
 * objects, then advances frames or seconds, calls pointer handlers and checks text, active flags,
 * PlayerPrefs keys and Host.AndroidCalls. The abstract SmallGameTest base's Ui() creates the
 * camera, the CountTimer, the result panels and the tutorial hint objects, and keeps them in
 * protected fields that the tests read. A class's Scene helper has to run before its asserts,
 * because fields such as manager, arrow and main are only assigned inside the build callback.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FishingTests : SmallGameTest
{
    /// <summary>
    /// These fields are assigned only inside Scene's build callback, so they are null until Scene
    /// has run.
    /// </summary>
    FishManager manager;
    PlayerController player;
    Arrow arrow;
    GameObject hook;

    /// <summary>
    /// fishSpeed becomes AIFish.moveSpeed on both fish prefabs. The prefabs are made before
    /// BuildScene, and one frame is run at the end so that start-up code has spawned fish before
    /// any test looks.
    /// </summary>
    void Scene(float fishSpeed = 1)
    {
        GameObject tuna = FishPrefab("金枪鱼", fishSpeed), mackerel = FishPrefab("鲭鱼", fishSpeed);
        Host.BuildScene(() =>
        {
            Ui();
            Add<CutFoodCharge>(Obj("Charge"), c => c.sr = SpriteOn(Obj("Bar")));
            // finger is stored in the base class field and switched off here, so a test can tell
            // whether the tutorial turns it back on.
            Add<FishTips>(Obj("FishTips"), t => { t.textTips = Add<Text>(Obj("Tip")); t.objFinger = finger = Obj("TipFinger"); finger.SetActive(false); t.objDests = new[] { Obj("Dest", 0, 1) }; });
            // The wide, thin box at y 2.5 sits below the hook's start at y 3.5, which is the
            // height the tests expect the hook to return to after every cast.
            Box("湖面", 0, 2.5f, 30, 0.4f).tag = "湖面";
            GameObject handler = Obj("Handler", 0, 3.5f);
            // The hook is a child of the handler, offset 0.5 to the right, and shares its start
            // height of 3.5.
            hook = Box("Hook", 0.5f, 3.5f, 0.3f, 0.3f, true, handler);
            hook.tag = "鱼钩";
            // Zero gravity keeps the hook from falling under physics. The same body is handed to
            // Fishing as rb2d.
            Rigidbody2D rb = Add<Rigidbody2D>(hook, r => r.gravityScale = 0);
            // Cast divides the distance to a fish by this shootSpeed of 8 to decide how long to
            // hold the pointer down.
            arrow = Add<Arrow>(Obj("Aim", 0.5f, 3.5f, handler), a => { a.line1 = Add<LineRenderer>(Obj("Line1")); a.line2 = Add<LineRenderer>(Obj("Line2")); a.shootSpeed = 8; a.rotateSpeed = 45; });
            Add<Fishing>(Obj("Fishing"), f => { f.rb2d = rb; f.lineRenderer = Add<LineRenderer>(f.gameObject); f.objFishhook = hook; f.objFishHandler = handler; f.pointCount = 30; f.backSpeed = 5; });
            player = Add<PlayerController>(Obj("Panel"));
            manager = Add<FishManager>(Obj("FishManager"), m =>
            {
                m.prefFishes = new[] { tuna, mackerel };
                // There is a single birth point, at y -2, below the lake surface.
                m.bornPoses = new[] { Obj("Born", 0, -2) };
                // Only the tuna has goal data, so the goal image and grade appear only when that
                // name has been saved as the main fish.
                m.mainFishData = new[] { new MainFishData { prefObj = tuna, sprite = NewSprite(), mainFishName = "金枪鱼" } };
                m.textTime = Add<Text>(Obj("Time"));
                m.textGrade = Add<Text>(Obj("Grade"));
                m.fishImg = Add<Image>(Obj("FishImg"));
                Add<Animator>(m.fishImg.gameObject);
                m.objResult = Obj("Result");
                // With maxTime 30, the first test expects the success panel to appear just after
                // Time.time passes 30.
                m.maxTime = 30;
            });
        });
        Host.RunFrames(1);
    }

    /// <summary>
    /// The 4 by 2 collider gives the hook a wide target. The Bone and Struggle children carry the
    /// armature and the struggle bar sprite that the tests inspect.
    /// </summary>
    static GameObject FishPrefab(string name, float speed)
    {
        GameObject fish = Host.Prefab(name), bone = Obj("Bone", 0, 0, fish), struggle = Obj("Struggle", 0, 0, fish);
        fish.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
        Add<AIFish>(fish, f => { f.fishBone = Add<UnityArmatureComponent>(bone); f.objStruggle = struggle; f.struggle = SpriteOn(struggle); f.moveSpeed = speed; });
        return fish;
    }

    /// <summary>Waits until the swinging arrow points at the nearest fish of that name, then holds the pointer down for as long as the hook must fly and lets go.</summary>
    AIFish Cast(string name)
    {
        // Candidate fish are the manager's children whose names start with the given prefix, so an
        // empty prefix matches every fish. The one closest to x 0 is chosen. First() throws if
        // nothing matches.
        Transform fish = manager.transform.Cast<Transform>().Where(t => t.name.StartsWith(name)).OrderBy(t => Mathf.Abs(t.position.x)).First();
        Vector3 to = fish.position - arrow.transform.position;
        // The loop stops when the arrow's z angle lines up with the direction to the fish:
        // cos(diff) - 1 within 2e-4 means diff is within about 1.15 degrees. The wait is capped at
        // 400 frames, and the direction is recomputed each frame because the fish keeps moving.
        for (int i = 0; i < 400 && Mathf.Abs(Mathf.Cos((arrow.transform.localEulerAngles.z - Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg) * Mathf.Deg2Rad) - 1) > 2e-4f; i++)
        {
            Host.RunFrames(1);
            to = fish.position - arrow.transform.position;
        }
        // The pointer is held for distance divided by shootSpeed; a fish 4 units away gives 4 / 8
        // = 0.5 s. The assert that follows checks that the arrow stops turning while the pointer
        // is down.
        player.OnPointerDown(At());
        Quaternion aim = arrow.transform.localRotation;
        Host.RunSeconds(to.magnitude / arrow.shootSpeed);
        Assert.Equal(aim, arrow.transform.localRotation);
        player.OnPointerUp(At());
        return Hooked();
    }

    AIFish Hooked()
    {
        // Waits at most 60 frames for a fish to become a child of the hook. If none does, the
        // lookup that follows returns null.
        for (int i = 0; i < 60 && hook.transform.childCount == 0; i++) Host.RunFrames(1);
        return hook.GetComponentInChildren<AIFish>();
    }

    [Fact]
    public void CastingAndPullingInCatchesTheGoalFishUntilTheRoundIsOver()
    {
        // Saving the tuna as the main fish before the scene is built makes the goal image and the
        // "X0" grade show.
        Singleton<DataManager>.Instance.SaveMainFish("金枪鱼");
        Scene();
        Assert.True(manager.fishImg.enabled);
        Assert.Equal("X0", manager.textGrade.text);
        Assert.False(Singleton<SmallGameUI>.Instance.objNext.activeSelf);
        // Two fish are expected to spawn at start, one per prefab.
        Assert.Equal(2, manager.transform.childCount);
        Assert.True(light.activeSelf && finger.activeSelf);
        Quaternion aim = arrow.transform.localRotation;
        // Five frames are run only to confirm that the aim arrow swings by itself.
        Host.RunFrames(5);
        Assert.NotEqual(aim, arrow.transform.localRotation);
        AIFish fish = Cast("金枪鱼");
        Assert.False(light.activeSelf || finger.activeSelf);
        Assert.Equal("Hook", fish.fishBone.animation.lastAnimationName);
        Assert.True(fish.objStruggle.activeSelf);
        float x = hook.transform.position.x;
        Host.RunFrames(10);
        // Once a fish is hooked, the handler is mirrored on x, and the fish's bone faces away from
        // the direction the hook is drifting.
        Assert.Equal(-1, hook.transform.parent.localScale.x);
        Assert.Equal(-Mathf.Sign(hook.transform.position.x - x), Mathf.Sign(fish.fishBone.transform.lossyScale.x));
        // The depth and the struggle bar width are recorded so that a single click can be shown to
        // shrink the bar and raise the hook.
        float depth = hook.transform.position.y, struggle = fish.struggle.sprite.rect.width;
        Assert.True(tipsFinger.activeSelf);
        player.OnPointerDown(At());
        player.OnPointerClick(At());
        // A click does not hide the finger hint in the same call; only the frame after it shows an
        // effect.
        Assert.True(tipsFinger.activeSelf);
        Host.RunFrames(1);
        Assert.True(fish.struggle.sprite.rect.width < struggle && hook.transform.position.y > depth);
        // Clicks go in every 5 frames until the fish object is destroyed, which Unity's bool
        // conversion reports as false. The loop gives up after 20 clicks.
        for (int i = 0; i < 20 && fish; i++) { player.OnPointerClick(At()); Host.RunFrames(5); }
        Host.RunFrames(2);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetFishData("金枪鱼").number);
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));
        Assert.Equal("X1", manager.textGrade.text);
        // After a catch, a replacement fish keeps the count at two. The hook is back at its start
        // height.
        Assert.Equal(2, manager.transform.childCount);
        Assert.Equal(3.5f, hook.transform.position.y, 3);

        // This second cast is never pulled in. After about 3 s the test expects the fish back
        // under the manager with a third fish present, and after 3 s more the fish is gone, the
        // count is back to two and no gold has been paid.
        fish = Cast("");
        Host.RunSeconds(3.1f);
        Assert.Same(manager.transform, fish.transform.parent);
        Assert.Equal(3, manager.transform.childCount);
        Host.RunSeconds(3);
        Assert.False(fish);
        Assert.Equal(2, manager.transform.childCount);
        Assert.Equal(3.5f, hook.transform.position.y, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));

        // The clock runs to 29.9 s of game time, just under maxTime, to show that neither the
        // success panel nor the ad call comes early.
        Host.RunSeconds(29.9f - Time.time);
        Assert.False(success.activeSelf);
        Assert.Empty(Host.AndroidCalls);
        Host.RunSeconds(0.2f);
        Assert.True(success.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("playFishingTimes"));
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void ACastThatMeetsNoFishComesBackAndPressesOrTapsOutOfTurnDoNothing()
    {
        Scene();
        Host.RunSeconds(2); // the arrow has swung round to the left: the hook flies over the lake
        // Holding for one full second sends the hook far past the lake's centre.
        player.OnPointerDown(At());
        Host.RunSeconds(1);
        player.OnPointerUp(At());
        Host.RunFrames(5);
        // A press and a click while the hook is still out are expected to do nothing; the aim line
        // stays empty.
        player.OnPointerDown(At());
        player.OnPointerClick(At());
        Host.RunSeconds(0.5f);
        Assert.Equal(0, arrow.line1.positionCount);
        Assert.True(hook.transform.position.x < -3);
        Host.RunSeconds(2);
        Assert.Equal(0, hook.transform.childCount);
        Assert.Equal(3.5f, hook.transform.position.y, 3);
        // Only once the hook is home does a press draw the two-point aim line again.
        player.OnPointerDown(At());
        Assert.Equal(2, arrow.line1.positionCount);
        NoErrors();
    }

    [Fact]
    public void WithoutAGoalFishOrOnALaterRunNeitherTheGoalNorTheTutorialShows()
    {
        // Setting runFishing marks a later run. Because no main fish is saved, the goal is hidden
        // too, and the Next button shows instead.
        PlayerPrefs.SetString("runFishing", "true");
        Scene();
        Assert.False(manager.fishImg.enabled);
        Assert.False(manager.textGrade.gameObject.activeSelf);
        Assert.True(Singleton<SmallGameUI>.Instance.objNext.activeSelf);
        Assert.False(light.activeSelf || finger.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TimersAfterAnExpiredOneKeepCountingAndACallbackMayAddTimers()
    {
        Host.BuildScene(() => Add<CountTimer>(Obj("CountTimer")));
        CountTimer timers = Singleton<CountTimer>.Instance;
        var fired = new System.Collections.Generic.List<string>();
        // Both timers last 0.09 s. The expected list shows that in the same frame the one-shot
        // timer fires before the repeating one, in the order they were added.
        timers.AddTimer("once", 0.09f, () => fired.Add("once" + Host.Frame));
        // Each time the repeating timer fires it adds a 0.03 s timer. The list shows that an added
        // timer fires on a later frame (7 and 12), never in the frame that added it.
        timers.AddTimer("repeat", 0.09f, () => { fired.Add("repeat" + Host.Frame); timers.AddTimer("added", 0.03f, () => fired.Add("added" + Host.Frame)); }, true);
        Host.RunFrames(12);
        Assert.Equal(new[] { "once5", "repeat5", "added7", "repeat10", "added12" }, fired);
        NoErrors();
    }

    [Fact]
    public void FreeFishPauseOnTheirTimersAndWrapAtFourteen()
    {
        // A fish speed of 20 makes movement large enough that a wrap across the screen stands out
        // from an ordinary step.
        Scene(20);
        Transform[] fish = manager.transform.Cast<Transform>().ToArray();
        int still = 0, wraps = 0;
        for (int f = 0; f < 500; f++)
        {
            // Positions are read before each frame so that each fish's per-frame change in x can
            // be measured.
            float[] x = fish.Select(t => t.position.x).ToArray();
            Host.RunFrames(1);
            for (int k = 0; k < fish.Length; k++)
            {
                float d = fish[k].position.x - x[k];
                Assert.InRange(fish[k].position.x, -14, 14);
                // A change of exactly 0 counts as a fish pausing. A jump of more than 20 counts as
                // a wrap and must measure 24 - 0.4 to within three decimals.
                if (d == 0) still++;
                if (System.Math.Abs(d) > 20) { wraps++; Assert.Equal(24 - 0.4f, System.Math.Abs(d), 3); }
            }
        }
        Assert.True(still > 0 && wraps > 0);
        NoErrors();
    }
}

public class SlidingBlockTests : SmallGameTest
{
    LevelManager manager;
    MoveObj main, blocker;

    /// <summary>
    /// Builds one prefab per level, Level1 to LevelN, and after one frame looks up the instance
    /// named after the saved huarongdaoLevel key. This means the lookup relies on that key having
    /// been written during the first frame.
    /// </summary>
    void Scene(int levels = 2)
    {
        GameObject[] prefLevels = Enumerable.Range(1, levels).Select(Level).ToArray();
        Host.BuildScene(() =>
        {
            Ui();
            // The exit sits at x 6, to the right of both blocks; Dest on it is given the level
            // manager.
            GameObject exit = Box("Exit", 6, 0, 1, 1);
            Add<HuarongdaoTips>(Obj("Tips"), t => { t.textTips = Add<Text>(Obj("Tip")); t.objDests = new[] { exit }; });
            manager = Add<LevelManager>(Obj("LevelManager"), m => { m.textLevel = Add<Text>(Obj("Level")); m.textTime = Add<Text>(Obj("Time")); m.prefLevels = prefLevels; });
            Add<Dest>(exit, d => d.levelManager = manager);
        });
        Host.RunFrames(1);
        // Instantiated copies carry Unity's "(Clone)" suffix.
        Transform level = GameObject.Find("Level" + PlayerPrefs.GetInt("huarongdaoLevel") + "(Clone)").transform;
        main = level.Find("Main").GetComponent<MoveObj>();
        blocker = level.Find("Blocker").GetComponent<MoveObj>();
    }

    static GameObject Level(int n)
    {
        GameObject level = Host.Prefab("Level" + n);
        // Main is 2 wide at x 0, moves left-right, and holds a child Target tagged mainTarget.
        Box("Target", 0, 0, 2, 1, true, Block("Main", 0, 2, level, MoveDirection.leftRight)).tag = "mainTarget";
        // Blocker is 1 wide at x 3 and moves up-down.
        Block("Blocker", 3, 1, level, MoveDirection.UpDown);
        // The test expects the level's Canvas to be given the main camera as its world camera.
        level.AddComponent<Canvas>();
        return level;
    }

    /// <summary>
    /// Each block has a zero-gravity body and a Tips child, which MoveObj shows while the block is
    /// held.
    /// </summary>
    static GameObject Block(string name, float x, float w, GameObject level, MoveDirection dir)
    {
        GameObject block = Box(name, x, 0, w, 1, false, level), tips = Obj("Tips", x, 0, block);
        Add<Rigidbody2D>(block, r => r.gravityScale = 0);
        Add<MoveObj>(block, m => { m.objMove = block; m.objTips = tips; m.moveDirection = dir; });
        return block;
    }

    /// <summary>
    /// Drives both the host's pointer and the block's handlers directly, moving in 10 equal steps
    /// of one frame each. Release and OnPointerUp come before the final frame.
    /// </summary>
    static void Drag(MoveObj block, Vector3 from, Vector3 to)
    {
        Host.PointerAt(from);
        Host.Press();
        block.OnPointerDown(At());
        for (int i = 1; i <= 10; i++)
        {
            Host.PointerAt(Vector3.Lerp(from, to, i / 10f));
            Host.RunFrames(1);
        }
        Host.Release();
        block.OnPointerUp(At());
        Host.RunFrames(1);
    }

    void Win()
    {
        // Dragging Main to the right, even though the pointer ends at y 2, lets it slide out of
        // the exit.
        Drag(main, new Vector3(0.5f, 0), new Vector3(6, 2));
        Host.RunSeconds(2);
    }

    [Fact]
    public void SlidingTheMainBlockOutWinsTheLevelAndSavesTheNext()
    {
        Scene();
        Assert.Same(Camera.main, main.transform.parent.GetComponent<Canvas>().worldCamera);
        Assert.Equal("当前难度:1", manager.textLevel.text);
        Assert.True(light.activeSelf && direction.activeSelf);
        // The blocker is dragged toward (5, 3) but ends at (3, 3), because it follows only the
        // vertical part of the drag.
        Drag(blocker, new Vector3(3, 0), new Vector3(5, 3));
        Assert.Equal(new Vector3(3, 3, 0), blocker.transform.position);
        Drag(main, new Vector3(0.5f, 0), new Vector3(6, 2));
        Assert.Equal(0, main.transform.position.y);
        Assert.False(light.activeSelf || direction.activeSelf);
        float x = main.transform.position.x;
        Host.RunSeconds(1.9f);
        // After it is let go, Main keeps moving right at 4 units per second, so after 1.9 s it has
        // travelled 7.6. The win shows 2 s after release.
        Assert.Equal(x + 4 * 1.9f, main.transform.position.x, 2);
        Assert.False(success.activeSelf);
        Host.RunSeconds(0.1f);
        Assert.True(success.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("huarongdaoLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        // The first play records a play count of 1 and makes no ad call.
        Assert.Empty(Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void ABlockFollowsOnlyWhileHeldAndAFinishedOneCannotBeTakenAgain()
    {
        Scene();
        Host.PointerAt(new Vector3(3, 0));
        blocker.OnPointerDown(At());
        Assert.True(blocker.objTips.activeSelf);
        // OnPointerExit ends the hold, so a later pointer move no longer moves the block and its
        // tips are hidden.
        blocker.OnPointerExit(At());
        Host.PointerAt(new Vector3(3, 2));
        Host.RunFrames(2);
        Assert.False(blocker.objTips.activeSelf);
        Assert.Equal(0, blocker.transform.position.y);
        Win();
        // After the win, pressing Main again does not show its tips.
        main.OnPointerDown(At());
        Assert.False(main.objTips.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FromTheSecondPlayAWinAsksForAnAd()
    {
        // A stored count of 1 makes this the second play, which is expected to ask for an ad.
        PlayerPrefs.SetInt("playHuarongdaoTimes", 1);
        Scene();
        Win();
        Assert.Equal(2, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void PastTheLastLevelAWinSavesAndPaysNothing()
    {
        // Level 2 is the last of the two built levels. A win there keeps the level at 2, pays no
        // gold, does not count a play and makes no ad call.
        PlayerPrefs.SetInt("huarongdaoLevel", 2);
        PlayerPrefs.SetInt("playHuarongdaoTimes", 1);
        Scene();
        Win();
        Assert.True(success.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("huarongdaoLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("playHuarongdaoTimes"));
        Assert.Equal(0, PlayerPrefs.GetInt("gold"));
        Assert.Empty(Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void SixtySecondsWithoutAWinShowFailAndCloseTheTutorial()
    {
        Scene();
        // The timer is expected to read "00:00" at 59.9 s with no fail panel yet. The fail panel
        // shows at 60 s, the tutorial hints close and runHuarongdao is stored as "true".
        Host.RunSeconds(59.9f - Time.time);
        Assert.Equal("00:00", manager.textTime.text);
        Assert.False(fail.activeSelf);
        Host.RunSeconds(0.1f);
        Assert.True(fail.activeSelf);
        Assert.False(light.activeSelf || direction.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("runHuarongdao"));
        NoErrors();
    }
}

public class ShootingFoodTests : SmallGameTest
{
    KillFoodGameManager manager;
    GameObject gun, holder, centre;

    /// <summary>
    /// foodSpeed becomes FruitAttribute.moveSpeed on the food prefab. Two frames are run so that
    /// start-up positions the gun and sets the time scale before the tests read them.
    /// </summary>
    void Scene(float foodSpeed = 2)
    {
        GameObject bullet = Host.Prefab("Bullet"), food = Host.Prefab("Food"), shot = Host.Prefab("Shot"), next = Host.Prefab("NextLevel");
        bullet.AddComponent<CircleCollider2D>().radius = 0.2f;
        // A kinematic body lets a bullet's collider raise trigger contacts without physics pushing
        // it.
        bullet.AddComponent<Rigidbody2D>().isKinematic = true;
        bullet.AddComponent<Bullet>();
        food.tag = "Enemy";
        food.AddComponent<BoxCollider2D>().isTrigger = true;
        food.AddComponent<Animator>();
        Add<FruitAttribute>(food, f => f.moveSpeed = foodSpeed);
        shot.AddComponent<Ef_DestorySelf>();
        next.AddComponent<Ef_DestorySelf>();
        Host.BuildScene(() =>
        {
            Ui();
            centre = Obj("BornPos");
            holder = Obj("Bullets");
            CircleAttribute circle = Add<CircleAttribute>(Obj("Circle"));
            // The ring's sprite is 800 by 800; the tests expect the gun to sit on the ring at
            // radius 4.08.
            SpriteOn(circle.gameObject, 800, 800);
            gun = Box("Gun", 0, -4, 1, 1);
            gun.tag = "Player";
            gun.AddComponent<Animator>();
            Add<GunFollow>(gun, g => { g.bornPos = centre.transform; g.mainCamera = Camera.main; g.circleAttribute = circle; });
            Add<KillFruitsTips>(Obj("Tips"), t => { t.objGun = gun; t.textTips = Add<Text>(Obj("Tip")); });
            manager = Add<KillFoodGameManager>(Obj("GameManager"), m =>
            {
                m.difficultyText = Add<Text>(Obj("Difficulty"));
                m.shootNumNowText = Add<Text>(Obj("Shot"));
                m.TargetNumText = Add<Text>(Obj("Target"));
                m.bulletPrefab = bullet;
                m.bulletHolder = holder.transform;
                m.gun = gun;
                m.bornPosObj = centre;
                m.circleObj = circle.gameObject;
                m.mainCamera = Camera.main;
                m.replayUI = Obj("Replay");
                m.shootingEffect = shot;
                m.nextLevelEffect = next;
            });
            Add<FruitsManager>(Obj("FruitsManager"), f => { f.fruitPrefabs = new[] { food }; f.bornPos = centre.transform; });
        });
        Host.RunFrames(2);
    }

    void Press()
    {
        // Pressing exactly on the gun is what starts play; a tap elsewhere does not.
        Host.PointerAt(gun.transform.position);
        Host.Press();
        Host.RunFrames(1);
    }

    /// <summary>The frames the gun is held, with the pointer going round the ring; a hit food's burst ends at once.</summary>
    void Hold(int frames, float turn = 0.01f, float from = 0)
    {
        for (int i = 0; i < frames && !manager.isFinished; i++)
        {
            // The pointer moves on a circle of radius 5 around the origin. Angle 0 puts it at (0,
            // -5), below the centre, and each frame adds turn radians, so turn 0 holds one spot.
            Host.PointerAt(new Vector3(5 * Mathf.Sin(from + i * turn), -5 * Mathf.Cos(from + i * turn)));
            Host.RunFrames(1);
            // Any food whose Animator has canShow set is destroyed at once, so that its burst does
            // not delay the next frames.
            foreach (Transform food in centre.transform)
                if (food.GetComponent<Animator>().GetBool("canShow")) food.GetComponent<FruitAttribute>().DestoryItself();
        }
    }

    [Fact]
    public void HoldingTheGunRoundTheRingShootsFoodUntilTheTargetIsMet()
    {
        Scene();
        // Time is frozen before the first press.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(0, -4.08f, 0), gun.transform.position);
        Assert.True(light.activeSelf && tipsFinger.activeSelf);
        Assert.Equal("3", manager.TargetNumText.text);
        Press();
        Assert.False(light.activeSelf || tipsFinger.activeSelf);
        Hold(50);
        Assert.Equal(4.08f, gun.transform.position.magnitude, 3);
        // A dot product of -1 between the gun's position and its up vector means the gun points
        // back at the centre.
        Assert.Equal(-1, Vector3.Dot(gun.transform.position.normalized, gun.transform.up), 4);
        // Bullets still in flight plus shots already counted should come to 3 or 4 after 50
        // frames.
        Assert.InRange(holder.transform.childCount + manager.shootNumNow, 3, 4);
        Assert.Equal(1, Time.timeScale);
        Hold(1000);
        Assert.True(success.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("playKillFoodTimes"));
        // Unlike the sliding game, the first win here already makes the ad call.
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Shot(Clone)"));
        Assert.NotNull(GameObject.Find("NextLevel(Clone)"));
        NoErrors();
    }

    [Fact]
    public void FoodReachingTheRingFailsAndReplayRestoresTimeAndReloads()
    {
        // Fast food and a pointer held still at angle PI, above the centre, let food reach the
        // ring untouched.
        Scene(10);
        // The reload target has to be registered so that ReplayButton's scene load can be recorded
        // in LoadedScenes.
        Host.RegisterScene("消灭水果", () => { });
        Press();
        Hold(100, 0, Mathf.PI);
        Assert.True(fail.activeSelf);
        Assert.False(gun.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("playKillFoodTimes"));
        manager.ReplayButton();
        Host.RunFrames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "消灭水果" }, Host.LoadedScenes);
        NoErrors();
    }

    [Fact]
    public void TimeStandsStillUntilTheGunItselfIsPressedAndAgainOnceItIsLetGo()
    {
        Scene();
        Host.Tap(new Vector3(2, -2));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, centre.transform.childCount);
        Press();
        Hold(30, 0.05f);
        // After release, time freezes again. Over 50 frames the food positions and the bullet
        // count stay the same, and the gun is back at (0, -4.08).
        Host.Release();
        Host.RunFrames(2);
        Vector3[] foods = centre.transform.Cast<Transform>().Select(t => t.position).ToArray();
        int bullets = holder.transform.childCount;
        Host.RunFrames(50);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(0, -4.08f, 0), gun.transform.position);
        Assert.Equal(foods, centre.transform.Cast<Transform>().Select(t => t.position).ToArray());
        Assert.Equal(bullets, holder.transform.childCount);
        Press();
        Host.RunFrames(2);
        Assert.Equal(foods.Length, centre.transform.childCount);
        NoErrors();
    }

    [Fact]
    public void ASavedDifficultyRaisesTheTargetAndShrinksTheRing()
    {
        // With difficulty 3, the target is 9, the ring is scaled to 0.96 and the gun starts at y
        // -3.84.
        PlayerPrefs.SetInt("difficulty", 3);
        Scene();
        Assert.Equal("9", manager.TargetNumText.text);
        Assert.Equal(0.96f, manager.circleObj.transform.localScale.x, 4);
        Assert.Equal(new Vector3(0, -3.84f, 0), gun.transform.position);
        NoErrors();
    }
}

/// <summary>What the three small games' scenes share: the timer, the result panels and the tutorial's hints.</summary>
public abstract class SmallGameTest : GameTest
{
    /// <summary>
    /// Ui() assigns these fields, and the tests read them. finger is assigned by the fishing scene
    /// and tipsFinger inside Ui.
    /// </summary>
    protected GameObject success, fail, light, finger, tipsFinger, direction;

    /// <summary>
    /// The result panels and hint objects start inactive so that a test can see the game switch
    /// them on.
    /// </summary>
    protected void Ui()
    {
        MainCamera();
        Add<CountTimer>(Obj("CountTimer"));
        success = Obj("Success");
        success.SetActive(false);
        fail = Obj("Fail");
        fail.SetActive(false);
        Add<SmallGameUI>(Obj("SmallGameUI"), u => { u.objSuccess = success; u.objFail = fail; u.objNext = Obj("Next"); });
        light = Obj("Light");
        light.SetActive(false);
        Add<LightPos>(Obj("LightPos"), l => l.objLight = light);
        Add<TipsFinger>(Obj("TipsFinger"), f => { f.boneFinger = Add<UnityArmatureComponent>(tipsFinger = Obj("Finger")); tipsFinger.SetActive(false); });
        Add<TipsDirection>(Obj("TipsDirection"), d => { d.boneTips = Add<UnityArmatureComponent>(Obj("Bone")); d.animator = Add<Animator>(direction = Obj("Arrow")); direction.SetActive(false); });
    }

    /// <summary>
    /// The event data has no EventSystem and only the current mouse position, which is enough for
    /// the handlers the tests call directly.
    /// </summary>
    protected static PointerEventData At() { return new PointerEventData(null) { position = Input.mousePosition }; }
}
