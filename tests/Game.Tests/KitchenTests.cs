/*
 * Drives each kitchen mini-game through a scene the test builds, then checks its visible state
 * after timed frames and pointer input. Each builder calls Host.BuildScene with the shared Common
 * timer and hint objects plus the stage's own components, and keeps references in locals, fields
 * or small holder classes (Grill, Roll) so the test can read them afterwards. Tests advance time
 * with RunSeconds or RunFrames and feed Tap, Drag, Stroke or Crank input between checks. Tests
 * that first Order a dish end with StageFinished, which expects the restaurant scene loaded and
 * the dish's phase moved on; the others end with NoErrors.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Noodles, the pot, skewers and roasting, rolling, wrapping, the blender.</summary>
public class KitchenTests : GameTest
{
    // ---- noodles ----

    CutNoodle Noodles(GameObject[] containers)
    {
        // Assigned inside the build callback and returned afterwards, so callers get a usable
        // component only if BuildScene has run the callback before it returns.
        CutNoodle noodle = null;
        Host.BuildScene(() =>
        {
            Common();
            // The Animator is added to the piece prefab before CutNoodle receives it as
            // prefCutNoodle.
            GameObject cut = Host.Prefab("面条");
            cut.AddComponent<Animator>();
            noodle = Add<CutNoodle>(Obj("CutNoodle"), c =>
            {
                c.prefNoodle = Host.Prefab("面团");
                c.prefCutNoodle = cut;
                // The tests read the cutter's state only through this armature's animation:
                // lastAnimationName and timeScale.
                c.mechine = Add<UnityArmatureComponent>(Obj("机器"));
                // This parent stays at the origin, which is why the test can compare a piece's
                // localPosition with a bowl's world position.
                c.objParent = Obj("出口");
                // Container order is the fill order: the test expects the i-th cut piece to land
                // on containers[i].
                c.objContainers = containers;
            });
        });
        return noodle;
    }

    [Fact]
    public void NoodlesAreCutIntoEachContainer()
    {
        Order("拉面");
        GameObject[] bowls = { Obj("碗0", 3, -3), Obj("碗1", 5, -3) };
        CutNoodle noodle = Noodles(bowls);
        // Each pass: 0.6 s in, the machine plays makenoodle; 1.5 s later the finger hint is up;
        // the tap switches to cut at time scale 6, which is back to 1 within 0.2 s and hides the
        // hint again.
        for (int i = 0; i < bowls.Length; i++)
        {
            Host.RunSeconds(0.6f);
            Assert.Equal("makenoodle", noodle.mechine.animation.lastAnimationName);
            Host.RunSeconds(1.5f);
            Assert.True(Finger().activeSelf);
            Host.Tap(Vector3.zero);
            Assert.Equal("cut", noodle.mechine.animation.lastAnimationName);
            Assert.Equal(6, noodle.mechine.animation.timeScale);
            Host.RunSeconds(0.2f);
            Assert.Equal(1, noodle.mechine.animation.timeScale);
            Assert.False(Finger().activeSelf);
            // GetChild(i) relies on the pieces staying under objParent in the order they were cut,
            // so piece i is the newest one.
            Transform piece = noodle.objParent.transform.GetChild(i);
            Assert.Equal(Vector3.zero, piece.localPosition);
            Host.RunSeconds(0.8f);
            Assert.Equal(bowls[i].transform.position, piece.localPosition); // 出口 is at the origin
            // Compared to three decimals, so small float drift in the shrink still passes.
            Assert.Equal(0.2f, piece.localScale.x, 3);
        }
        // Reached only after both bowls are filled; the single Order call made the dish data that
        // StageFinished checks.
        StageFinished("拉面");
    }

    [Fact]
    public void DoughIsNotCutBeforeItPassesOnePointFiveWide()
    {
        // No dish is ordered here, so the test ends with NoErrors rather than StageFinished.
        CutNoodle noodle = Noodles(new[] { Obj("碗0", 3, -3) });
        Host.RunSeconds(1.5f); // opened at 0.5 s: about 1.33 wide
        // The tap comes before the dough is wide enough, so the machine must still be on
        // makenoodle and no hint must have appeared.
        Host.Tap(Vector3.zero);
        Assert.Equal("makenoodle", noodle.mechine.animation.lastAnimationName);
        Assert.False(Finger().activeSelf);
        NoErrors();
    }

    // ---- the pot ----

    CookShow cook;
    /// <summary>
    /// Pot fills these fields from inside its build callback so the pot tests can reach the scene
    /// objects; xUnit makes a new class instance per test, so each test starts with them unset.
    /// </summary>
    CookHandler marker;
    FirePointMove point;
    GameObject clock, plus, minus;
    /// <summary>
    /// A sprite distinct from the marker's normal one, so Assert.Same can tell which of the two the
    /// marker is showing.
    /// </summary>
    readonly Sprite upset = NewSprite();

    /// <summary>
    /// Builds the pot at (0,-3), the marker and the heat point both at (0,3) inside the range
    /// -3..3, the 加火 and 减火 buttons, and a CookShow with a 3 s total running the given phases in
    /// order.
    /// </summary>
    void Pot(params CookPhaseData[] phases)
    {
        Host.BuildScene(() =>
        {
            Common();
            // The tag is what the tests depend on when they drop food at (0,-3), inside this 2 x 1
            // box.
            Box("烹调锅", 0, -3, 2, 1).tag = "烹调锅";
            // normal is taken from the renderer SpriteOn just put on the marker, so the renderer
            // starts on the normal sprite.
            marker = Add<CookHandler>(Box("火候标记", 0, 3, 0.2f, 0.2f), h => { h.minX = -3; h.maxX = 3; h.normal = SpriteOn(h.gameObject).sprite; h.upset = upset; });
            GameObject spot = Box("火候点", 0, 3, 2, 1);
            spot.tag = "火候点";
            // Both base times are 10 s, longer than any stretch the tests run between position
            // checks of the heat point.
            point = Add<FirePointMove>(spot, f => { f.baseWaitTime = 10; f.baseMoveTime = 10; f.moveSpeed = 0.1f; f.minX = -3; f.maxX = 3; });
            Add<TimerPointer>(clock = Obj("表针"));
            // The buttons sit apart at (-6,-4) and (-4,-4); the tests press them by tapping at
            // their positions.
            Add<CookFireButton>(plus = Box("加火", -6, -4), b => b.cookFireButtonType = CookFireButtonType.add);
            Add<CookFireButton>(minus = Box("减火", -4, -4), b => b.cookFireButtonType = CookFireButtonType.reduce);
            cook = Add<CookShow>(Obj("CookShow"), c =>
            {
                c.totalCookTime = 3;
                c.objBtnOpen = Obj("开火", -6, 4);
                // The bar sprite is 300 wide against totalCookTime 3, and the tests expect width
                // 100 once a phase with addTime 1 is reached: 1 s of the 3 s.
                c.spriteRenderer = SpriteOn(Obj("进度"), 300, 20);
                c.cookPhaseData = phases;
            });
        });
    }

    [Fact]
    public void PotCooksOnlyWhileTheMarkerIsOnTheHeatPoint()
    {
        Order("拉面");
        // One phase: food that must go in the pot, a heat-point target of (2.5,3), 1 s of cooking
        // and a 0.5 s keep.
        Pot(new CookPhaseData { prefObj = FoodPrefab(), destPos = new Vector2(2.5f, 3), addTime = 1, keepTime = 0.5f });
        Host.RunSeconds(0.5f);
        Assert.Equal(0, Bar());
        Assert.True(Finger().activeSelf);
        // The Image is added at test time to the open-fire button and handed to OpenFire, which is
        // expected to grey it.
        Image fire = Add<Image>(cook.objBtnOpen);
        cook.OpenFire(fire);
        Assert.Equal(Color.gray, fire.color);
        Assert.False(Finger().activeSelf);
        Host.RunSeconds(1.5f); // grows to the ingredient's time, then holds
        Assert.Equal(100, Bar());
        // Presses are taps at the buttons' own positions; the marker moves only through these
        // presses and the drift between them.
        for (int i = 0; i < 7; i++) Host.Tap(minus.transform.position);
        Host.RunSeconds(1);
        for (int i = 0; i < 7; i++) Host.Tap(plus.transform.position); // the marker rests off the point
        Assert.False(marker.IsOnFire);
        // GameObject.Find returns the first match, so the test relies on a single food clone being
        // in the scene.
        GameObject food = GameObject.Find("食材(Clone)");
        Assert.True(Singleton<TipsDirection>.Instance.animator.gameObject.activeSelf);
        Host.Drag(food.transform.position, new Vector3(0, -3, 0));
        Assert.Equal(new Vector3(2, -1, 0), food.transform.position);
        // 2 is the stateID that FoodPrefab gives this food, set as the animator's state once it is
        // in the pot.
        Assert.Equal(2, food.GetComponent<CookFood>().animator.GetInteger("state"));
        Assert.True(food.GetComponent<CookFood>().ps.isPlaying);
        Assert.False(Singleton<TipsDirection>.Instance.animator.gameObject.activeSelf);
        Host.RunSeconds(0.4f); // after waitTime the food goes and the heat point jumps away from the marker
        // Unity's bool conversion of an object is false once it is destroyed, so this checks the
        // food is gone.
        Assert.False(food);
        // (2.5,3) is the phase's destPos, where the heat point is expected to jump.
        Assert.Equal(new Vector3(2.5f, 3, 0), point.transform.position);
        Assert.False(marker.IsOnFire);
        // While off the heat point the marker shows the upset sprite.
        Assert.Same(upset, marker.GetComponent<SpriteRenderer>().sprite);
        Host.RunSeconds(0.5f);
        Assert.Equal(100, Bar());
        Assert.Equal(new Vector3(2.5f, 3, 0), point.transform.position);
        for (int i = 0; i < 7; i++) Host.Tap(plus.transform.position);
        Host.Tap(minus.transform.position); // drifts right at 6 x 0.17
        // Waits up to 200 frames for the marker to reach the point; the bound ends the loop even
        // if it never does, and the later asserts then fail.
        for (int i = 0; i < 200 && !marker.IsOnFire; i++) Host.RunFrames(1);
        for (int i = 0; i < 5; i++) Host.Tap(minus.transform.position);
        Host.RunSeconds(0.15f);
        // Width past 100 shows cooking resumed only once the marker is on the heat point.
        Assert.True(Bar() > 100);
        Assert.Equal(new Vector3(2.5f, 3, 0), point.transform.position); // held for keepTime
        // Not logged 0.15 s after the marker reached the point but logged by 0.35 s, so the phase
        // completes inside that window.
        Assert.DoesNotContain("完成特殊阶段", Host.Log);
        Host.RunSeconds(0.2f);
        Assert.Contains("完成特殊阶段", Host.Log);
        foreach (GameObject go in new[] { marker.gameObject, point.gameObject, clock }) Object.DontDestroyOnLoad(go); // seen past the load
        // 1.5 s more is enough for the cooking to end and the restaurant scene to load.
        Host.RunSeconds(1.5f);
        StageFinished("拉面");
        // Kept objects read after the load must stay put for 0.5 s: once the stage ends nothing
        // moves the marker, the heat point or the clock hand.
        Vector3 at = marker.transform.position, pointAt = point.transform.position;
        Quaternion hand = clock.transform.rotation;
        Host.RunSeconds(0.5f);
        Assert.Equal(at, marker.transform.position);
        Assert.Equal(pointAt, point.transform.position);
        Assert.Equal(hand, clock.transform.rotation);
        NoErrors();
    }

    [Fact]
    public void PotPassesAPhaseWithoutFoodAndTakesFoodOnlyInThePot()
    {
        // The first phase has no food, so it must finish by itself; the second needs its food in
        // the pot.
        Pot(new CookPhaseData { addTime = 0.5f }, new CookPhaseData { prefObj = FoodPrefab(), addTime = 1 });
        // One frame runs before OpenFire is called.
        Host.RunFrames(1);
        cook.OpenFire(Add<Image>(cook.objBtnOpen));
        Host.RunSeconds(1.5f);
        Assert.Equal(100, Bar());
        GameObject food = GameObject.Find("食材(Clone)");
        Host.Drag(food.transform.position, new Vector3(-3, 0, 0)); // let go beside the pot
        // (-6,-2) is where FoodPrefab places the food, so a drop outside the pot puts it back
        // there.
        Assert.Equal(new Vector3(-6, -2, 0), food.transform.position);
        Host.RunSeconds(0.5f);
        // Still alive: a food dropped outside the pot is not taken.
        Assert.True(food);
        // Without food in the pot the second phase adds nothing, so the bar stays at the first
        // phase's 100.
        Assert.Equal(100, Bar());
        NoErrors();
    }

    [Fact]
    public void PotWhoseLastPhaseHasNoFoodCooksToTheEnd()
    {
        Order("拉面");
        Pot(new CookPhaseData { addTime = 0.5f });
        Host.RunFrames(1);
        cook.OpenFire(Add<Image>(cook.objBtnOpen));
        // 4.5 s is past the 3 s total, so the stage must finish even though its only phase has no
        // food.
        Host.RunSeconds(4.5f);
        StageFinished("拉面");
    }

    /// <summary>
    /// Progress is the width of the renderer's current sprite rect: 0 before the fire opens, 100
    /// for one second of the 300-wide bar.
    /// </summary>
    float Bar() { return cook.spriteRenderer.sprite.rect.width; }

    static GameObject FoodPrefab()
    {
        GameObject food = Host.Prefab("食材");
        food.transform.position = new Vector3(-6, -2, 0);
        food.AddComponent<BoxCollider2D>();
        GameObject anim = Obj("动画", 0, 0, food), ps = Obj("粒子", 0, 0, food);
        // waitTime 0.3 is why the pot test waits 0.4 s after the drop before expecting the food
        // gone; stateID 2 and the particle system are what it checks after the drop.
        Add<CookFood>(food, f => { f.animator = Add<Animator>(anim); f.ps = Add<ParticleSystem>(ps); f.waitTime = 0.3f; f.stateID = 2; f.audioEffectName = "下锅"; });
        return food;
    }

    // ---- skewers and roasting ----

    class Grill { public FoodsManager foods; public GameObject[] store, roast, tips; public GameObject rack; public SeasonBrush[] brushes; public SushiContainers tray; public RoastFire fire; }

    Grill Skewers()
    {
        // The holder is filled inside the build callback and read by the skewer tests after
        // Skewers returns.
        Grill g = new Grill();
        Host.BuildScene(() =>
        {
            Common();
            Add<LightPos>(Obj("LightPos"), l => l.objLight = Obj("Light"));
            // 示范 is the demonstration target; the test that sets runRoast first expects no active
            // object of that name.
            Add<StabFoodTips>(Obj("StabFoodTips"), t => { t.textTips = Add<Text>(Obj("TipsText")); t.objDests = new[] { Obj("示范", 0, 0) }; });
            GameObject tray = Obj("托盘");
            // Two plates under the tray; at the end each finished skewer is expected to be
            // parented to the matching plate.
            g.tray = Add<SushiContainers>(tray, t => t.objContainers = new[] { Obj("盘0", 0, 0, tray), Obj("盘1", 0, 0, tray) });
            // A single food prefab, though four flying foods are expected once the scene runs.
            g.foods = Add<FoodsManager>(Obj("FoodsManager"), f => f.prefFoods = new[] { FlyingFood() });
            g.rack = Obj("烤架");
            // Roast slots are children of the rack, so hiding the rack at 333 hides them too.
            g.roast = new[] { Obj("烤位0", -2, -2, g.rack), Obj("烤位1", 2, -2, g.rack) };
            GameObject fire = Obj("火", 0, -3, g.rack), ps = Obj("火粒子", 0, 0, fire);
            g.fire = Add<RoastFire>(fire, r => { r.ps = Add<ParticleSystem>(ps); r.roast = Add<UnityArmatureComponent>(fire); });
            // The rack starts inactive; the main test expects it active once both skewers are
            // filled.
            g.rack.SetActive(false);
            Add<Kitchen>(Obj("Kitchen"), k => { k.objMakeFood = Obj("串"); k.objRoastFood = g.rack; });
            g.store = new[] { Obj("存放0", -8, 3), Obj("存放1", -6.5f, 3) };
            Add<ForkManager>(Obj("ForkManager", 0, -4), m => { m.forkContainers = g.store; m.roastContainers = g.roast; m.prefFork = ForkPrefab(); });
            g.tips = Objs("提示", 3);
            Add<RoastTips>(Obj("RoastTips"), r => r.objTips = g.tips);
            // Every roast tip starts hidden; tips[0] is expected to show when roasting starts.
            foreach (GameObject t in g.tips) t.SetActive(false);
            // Brush i is placed at (7, -3 + 3i): soy at (7,-3), salt at (7,0), pepper at (7,3).
            // The order matters because round r uses brushes[r - 1].
            g.brushes = new[] { SeasonBrushType.soyBrush, SeasonBrushType.saltBrush, SeasonBrushType.pepperBrush }.Select((t, i) => Brush(t, new Vector3(7, -3 + 3 * i, 0))).ToArray();
            Add<SeasonBrushManager>(Obj("SeasonBrushManager"), m => m.seasonBrushes = g.brushes);
        });
        // Two frames run before returning, since the tests read the flying foods straight away.
        Host.RunFrames(2);
        return g;
    }

    static GameObject FlyingFood()
    {
        GameObject food = Host.Prefab("食物");
        GameObject show = Obj("飞", 0, 0, food), onFork = Obj("串上", 0, 0, food), up = Obj("熟上", 0, 0, food), down = Obj("熟下", 0, 0, food);
        food.AddComponent<CircleCollider2D>();
        Add<Food>(food, f =>
        {
            f.animator = Add<Animator>(food);
            f.rb2d = Add<Rigidbody2D>(food, rb => rb.constraints = RigidbodyConstraints2D.FreezePosition); // the test moves them as they fly
            f.objShow = show;
            f.objFood = onFork;
            f.cookedSpriteUp = SpriteOn(up);
            f.cookedSpriteDown = SpriteOn(down);
            // Only the flying look has a sprite; the up and down arrays are empty.
            f.spriteShow = new[] { SpriteOn(show) };
            f.spriteUp = new SpriteRenderer[0];
            f.spriteDown = new SpriteRenderer[0];
        });
        return food;
    }

    static GameObject ForkPrefab()
    {
        GameObject fork = Host.Prefab("木叉");
        // Two food slots at heights 1 and 1.8, a tall tip box tagged 木叉 for spearing, and a body
        // box that stays inactive until roasting.
        GameObject slot0 = Obj("位0", 0, 1, fork), slot1 = Obj("位1", 0, 1.8f, fork), tip = Box("叉尖", 0, 1.5f, 0.4f, 3, true, fork), body = Box("叉身", 0, 1.4f, 1, 2, true, fork);
        tip.tag = "木叉";
        body.SetActive(false);
        Fork f = Add<Fork>(fork, k => { k.forkSprite = SpriteOn(fork); k.objFork = fork; k.objContainers = new[] { slot0, slot1 }; k.objCollision = tip; k.objCollisionRoast = body; k.attackSpeed = 10; });
        // The roast collider is given the fork it belongs to.
        Add<RoastCollision>(body, r => r.fork = f);
        return fork;
    }

    static SeasonBrush Brush(SeasonBrushType type, Vector3 at)
    {
        // The head box sits one unit below the brush and carries the 调味刷 tag; its collider is
        // handed to SeasonBrush as box.
        GameObject brush = Box(type.ToString(), at.x, at.y), head = Box("刷头", at.x, at.y - 1, 0.6f, 0.6f, true, brush), ps = Obj("粉", at.x, at.y, brush);
        head.tag = "调味刷";
        GameObject season = Host.Prefab("调料"), sps = Obj("调料粒子", 0, 0, season);
        // Each seasoning prefab has a Soy whose renderer alpha the main test expects to reach 0
        // after roasting.
        Add<Soy>(season, s => { s.spriteRenderer = SpriteOn(season); s.ps = Add<ParticleSystem>(sps); });
        SeasonBrush b = Add<SeasonBrush>(brush, k => { k.seasonBrushType = type; k.objBrush = brush; k.brush = Add<UnityArmatureComponent>(ps); k.prefSeason = season; k.ps = Add<ParticleSystem>(ps); k.animator = Add<Animator>(ps); k.box = head.GetComponent<BoxCollider2D>(); });
        // Brushes start inactive.
        brush.SetActive(false);
        return b;
    }

    /// <summary>
    /// Only direct children of FoodsManager count, and Where(f =&gt; f) drops children without a
    /// Food; a food that moves to a fork leaves this list.
    /// </summary>
    static Food[] Flying(FoodsManager m) { return m.transform.Cast<Transform>().Select(t => t.GetComponent<Food>()).Where(f => f).ToArray(); }

    /// <summary>
    /// The number of Soy children is the number of seasoning coats a food has taken.
    /// </summary>
    static Soy[] Seasons(Food f) { return f.transform.Cast<Transform>().Select(t => t.GetComponent<Soy>()).Where(x => x).ToArray(); }

    /// <summary>Two flying foods come over the skewer at x 0; a press thrusts it up through them.</summary>
    static void Thrust(FoodsManager m)
    {
        // The first two flying foods are placed above the skewer at heights 0 and 2, the press
        // lands on ForkManager's own spot (0,-4), and 1.5 s lets the thrust finish.
        Food[] foods = Flying(m);
        foods[0].transform.position = new Vector3(0, 0, 0);
        foods[1].transform.position = new Vector3(0, 2, 0);
        Host.Tap(new Vector3(0, -4, 0));
        Host.RunSeconds(1.5f);
    }

    [Fact]
    public void SkewersAreFilledRoastedAndSeasonedThreeTimes()
    {
        Order("金枪鱼寿司");
        Grill g = Skewers();
        // Four foods fly at the start, enough for two skewers of two.
        Assert.Equal(4, Flying(g.foods).Length);
        Assert.True(Finger().activeSelf);
        Fork[] forks = new Fork[2];
        for (int i = 0; i < 2; i++)
        {
            Thrust(g.foods);
            // A filled skewer is expected to move into its store slot, so the fork is found there
            // by position in the fill order.
            forks[i] = g.store[i].GetComponentInChildren<Fork>();
            Assert.Equal("木叉" + i, forks[i].name);
            Assert.Equal(2, forks[i].listFood.Count);
            // The second food spiked sits in the fork's second slot.
            Assert.Equal(forks[i].objContainers[1].transform, forks[i].listFood[1].transform.parent);
            Assert.Equal(0.1f, forks[i].transform.localScale.x, 3);
            Assert.Equal(g.store[i].transform.position, forks[i].transform.position);
        }
        Assert.False(Finger().activeSelf);
        // The finished first run is recorded in PlayerPrefs; the other skewer test sets this value
        // to skip the hints.
        Assert.Equal("true", PlayerPrefs.GetString("runRoast"));
        Host.RunFrames(1);
        // After both skewers are full no flying foods remain.
        Assert.Empty(Flying(g.foods));
        Assert.True(g.rack.activeSelf);
        Host.RunSeconds(4.5f); // both skewers move onto the grill
        for (int i = 0; i < 2; i++)
        {
            // Within 0.01 rather than equal, since the move ends by float steps.
            Assert.True(Vector3.Distance(g.roast[i].transform.position, forks[i].transform.position) <= 0.01f);
            Assert.True(forks[i].transform.localScale.x > 0.99f);
        }
        Assert.True(g.fire.ps.isPlaying);
        Assert.Equal("roast", g.fire.roast.animation.lastAnimationName);
        Assert.True(g.tips[0].activeSelf);
        Host.RunSeconds(1); // the soy brush dips
        // The four foods on both forks, checked together each round.
        Food[] onForks = forks.SelectMany(f => f.listFood).ToArray();
        // Round r uses brush r - 1 and expects r Soy coats per food and a cooked alpha of r/3:
        // 0.333, then 0.667, then 1.
        for (int round = 1; round <= 3; round++)
        {
            Vector3 at = g.brushes[round - 1].transform.position;
            if (round == 1) Stroke(at, new Vector3(2, 0.5f, 0), new Vector3(-2, 0.5f, 0)); // soy on each food it passes
            else
            {
                // Rounds two and three first drop the brush on a skewer, then stroke across both
                // skewers.
                Stroke(at, new Vector3(2.5f, 1, 0)); // the brush drops on the skewer it meets
                Host.RunSeconds(1);
                Stroke(at, new Vector3(0, 2.5f, 0), new Vector3(-2, 1, 0));
                Host.RunSeconds(1);
            }
            Assert.All(onForks, f => Assert.Equal(round, Seasons(f).Length));
            Host.RunSeconds(1); // the seasoning shows, then roasts for 4 s and fades
            // The used brush is expected destroyed and its tip hidden.
            Assert.False(g.brushes[round - 1]);
            Assert.False(g.tips[round - 1].activeSelf);
            Host.RunSeconds(5.5f);
            Assert.All(onForks, f => Assert.Equal(round / 3f, f.cookedSpriteUp.color.a, 3));
            // Every coat has faded to alpha 0 after roasting.
            Assert.All(onForks.SelectMany(Seasons), soy => Assert.True(soy.spriteRenderer.color.a <= 0));
            if (round < 3) Assert.True(g.tips[round].activeSelf);
        }
        // After the third round the fire stops and the roast collider is off again.
        Assert.False(g.fire.ps.isPlaying);
        Assert.False(forks[0].objCollisionRoast.activeSelf);
        Host.RunSeconds(4);
        // 4 s later each skewer is on the tray plate with its own index.
        for (int i = 0; i < 2; i++) Assert.Same(g.tray.objContainers[i].transform, forks[i].transform.parent);
        StageFinished("金枪鱼寿司");
    }

    [Fact]
    public void OnlyAThrustSpearsAndALostFoodIsReplaced()
    {
        PlayerPrefs.SetString("runRoast", "true"); // not the first run: no hints
        Grill g = Skewers();
        Assert.False(Finger().activeSelf);
        // GameObject.Find finds only active objects, so the demonstration must be gone or hidden.
        Assert.Null(GameObject.Find("示范"));
        // 空气墙 is a wide tagged box at height 8, where the second food is placed.
        Box("空气墙", 0, 8, 30, 1).tag = "空气墙";
        Food[] foods = Flying(g.foods);
        foods[0].transform.position = new Vector3(0, -2, 0); // over the resting skewer
        foods[1].transform.position = new Vector3(0, 8, 0);
        Host.RunFrames(2);
        // Touching the resting skewer without a thrust does not spear: the food stays under
        // FoodsManager.
        Assert.Same(g.foods.transform, foods[0].transform.parent);
        // The food on the 空气墙 box is destroyed, and the count returning to four shows a new one
        // took its place.
        Assert.False(foods[1]);
        Assert.Equal(4, Flying(g.foods).Length);
        NoErrors();
    }

    // ---- rolling ----

    class Roll { public BrushColliderManager brush; public DrawMask mask; public RollSushiManager manager; public GameObject[] points, containers; }

    Roll Rolling(int points)
    {
        // Filled inside the build callback and returned after one frame.
        Roll r = new Roll();
        Host.BuildScene(() =>
        {
            Common();
            GameObject step = Obj("刷米");
            r.brush = Add<BrushColliderManager>(step, b =>
            {
                // The brush is a trigger box at (-5,-3), where every stroke starts.
                b.objBrush = Box("刷子", -5, -3, 1, 1, true, step);
                Add<BrushCollider>(b.objBrush);
                b.objUnshow = Obj("米堆");
                b.imgDraw = Add<Image>(Obj("寿司图"));
                // colliderCount equals the number of rice points placed below.
                b.colliderCount = points;
            });
            r.mask = Add<DrawMask>(Obj("DrawMask", 0, 0, step), d => d.prefMask = Host.Prefab("米痕"));
            // Point i sits at x = -2 + 2i on y 0: for three points that is -2, 0 and 2.
            r.points = Enumerable.Range(0, points).Select(i => Box("摊米点" + i, -2 + 2 * i, 0, 0.5f, 0.5f)).ToArray();
            foreach (GameObject p in r.points) p.tag = "摊米点";
            GameObject group = Obj("容器组"), curtain = Obj("竹帘");
            // Six containers along y 2 at x = -2.5 + i, from -2.5 to 2.5.
            r.containers = Enumerable.Range(0, 6).Select(i => Box("容器" + i, -2.5f + i, 2, 0.8f, 0.8f, true, group)).ToArray();
            foreach (GameObject c in r.containers) c.tag = "容器";
            // The mat's handle is a wide box at (0,-4) under the curtain; it starts hidden with
            // the curtain.
            GameObject handle = Box("托柄", 0, -4, 6, 0.5f, true, curtain);
            handle.tag = "竹帘托柄";
            curtain.SetActive(false);
            r.manager = Add<RollSushiManager>(Obj("RollSushiManager"), m =>
            {
                m.bambooCurtain = Add<UnityArmatureComponent>(curtain);
                m.objContainer = group;
                m.objBambooCurtain = curtain;
                m.objBambooCurtainHandle = handle;
                // One maker per dish; the ordered dish decides which is shown, objFood1 for the
                // first name and objFood2 for the second.
                m.objFood1 = Maker("金枪鱼芒果青瓜");
                m.objFood2 = Maker("三文鱼牛油果青瓜");
            });
        });
        Host.RunFrames(1);
        return r;
    }

    static GameObject Maker(string name)
    {
        GameObject piece = Host.Prefab("馅");
        // The piece prefab gets a small collider, a sprite and a RollSushi with its own Animator.
        piece.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        SpriteOn(piece);
        Add<RollSushi>(piece, s => s.animator = Add<Animator>(piece));
        // The maker is a trigger box at (-6,-4); it starts inactive and is shown only once
        // brushing is done.
        GameObject maker = Box(name, -6, -4);
        Add<RollSushiFoodMaker>(maker, m => m.prefFood = piece);
        maker.SetActive(false);
        return maker;
    }

    [Fact]
    public void SushiIsBrushedFilledRolledAndUnrolled()
    {
        Order("金枪鱼芒果青瓜卷寿司");
        Roll r = Rolling(3);
        // The draw image's material alpha starts at 0; Graphic.material creates the material on
        // first use if none is set.
        Assert.Equal(0, r.brush.imgDraw.material.GetColor("_Color").a);
        Assert.True(Finger().activeSelf);
        Stroke(new Vector3(-5, -3, 0), new Vector3(-3, -1, 0), new Vector3(1.5f, -1, 0)); // the brush rides up and right of the pointer
        // Every rice point is hidden once the stroke has passed over it.
        Assert.All(r.points, p => Assert.False(p.activeSelf));
        Assert.True(r.mask.transform.childCount > 0);
        Assert.False(r.brush.objBrush.activeSelf);
        Host.RunSeconds(1.1f);
        // After 1.1 s the drawn image is fully shown and the rice heap hidden.
        Assert.Equal(1, r.brush.imgDraw.material.GetColor("_Color").a);
        Assert.False(r.brush.objUnshow.activeSelf);
        Assert.True(r.manager.objFood1.activeSelf);
        Assert.False(r.manager.objFood2.activeSelf);
        // One piece per container: each drop is expected to turn that container's collider off.
        foreach (GameObject c in r.containers)
        {
            Host.Drag(r.manager.objFood1.transform.position, c.transform.position);
            Host.RunSeconds(0.3f);
            Assert.False(c.GetComponent<BoxCollider2D>().enabled);
        }
        // Once all six are filled the maker and the brushing step hide and the mat appears.
        Assert.False(r.manager.objFood1.activeSelf);
        Assert.False(r.brush.gameObject.activeSelf);
        Assert.True(r.manager.objBambooCurtain.activeSelf);
        DragonBones.Animation mat = r.manager.bambooCurtain.animation;
        Host.Drag(new Vector3(0, -4, 0), new Vector3(0, 2.5f, 0), 26);
        Assert.Equal("roll", mat.lastAnimationName);
        // The roll animation ends at time 1, its full length.
        Assert.Equal(1, mat.lastAnimationState.currentTime, 3);
        Assert.Equal(2, r.manager.objBambooCurtainHandle.transform.position.y, 3); // 6 units up, then it stops
        // Dragging back down to -3.6 plays unroll to its end.
        Host.Drag(new Vector3(0, 2.5f, 0), new Vector3(0, -3.6f, 0), 26);
        Assert.Equal("unroll", mat.lastAnimationName);
        Assert.Equal(1, mat.lastAnimationState.currentTime, 3);
        StageFinished("金枪鱼芒果青瓜卷寿司");
    }

    [Fact]
    public void PiecesSnapOnlyIntoFreeContainersAndTheMatMovesOnlyItsWay()
    {
        Order("三文鱼牛油果青瓜卷寿司");
        Roll r = Rolling(1);
        // Lowered to two so this test needs only two pieces.
        r.manager.addFoodCount = 2;
        Stroke(new Vector3(-5, -3, 0), new Vector3(-3, -1, 0));
        Host.RunSeconds(1.1f);
        GameObject maker = r.manager.objFood2;
        Assert.True(maker.activeSelf);
        Assert.False(r.manager.objFood1.activeSelf);
        Host.Drag(maker.transform.position, new Vector3(-6, 0, 0)); // let go off the containers
        // A piece dropped off the containers leaves no clone behind.
        Assert.Null(GameObject.Find("馅(Clone)"));
        for (int i = 0; i < 2; i++)
        {
            Host.Drag(maker.transform.position, r.containers[0].transform.position); // the second finds it taken
            Host.RunSeconds(0.3f);
        }
        // Of the two drops on container 0 only the first counted, leaving one of the two pieces
        // still due.
        Assert.Equal(1, r.manager.addFoodCount);
        Host.Drag(maker.transform.position, r.containers[1].transform.position);
        Host.RunSeconds(0.3f);
        DragonBones.Animation mat = r.manager.bambooCurtain.animation;
        Host.Drag(new Vector3(0, 2, 0), new Vector3(0, -4, 0)); // down while it rolls up
        // No animation has played: dragging against the rolling way does nothing.
        Assert.Null(mat.lastAnimationName);
        Host.Drag(new Vector3(0, -4, 0), new Vector3(0, -1, 0));
        // A 3-unit drag up of the 6-unit travel gives half: -4 to -1 yields time 0.5.
        Assert.Equal(0.5f, mat.lastAnimationState.currentTime, 3);
        NoErrors();
    }

    // ---- wrapping ----

    GameObject[] Wrapping()
    {
        // Set inside the build callback; boxes[i] is where roll i goes.
        GameObject[] boxes = null;
        Host.BuildScene(() =>
        {
            Common();
            GameObject roll = Host.Prefab("寿司卷");
            GameObject tips = Obj("提示", 0, 0, roll), bone = Obj("卷", 0, 0, roll);
            // A 6 x 4 collider centred on the roll, so drags at x -2 and x 2 both land on it.
            roll.AddComponent<BoxCollider2D>().size = new Vector2(6, 4);
            Add<WrapSushi>(roll, w =>
            {
                w.tips = Add<UnityArmatureComponent>(tips);
                w.sushi = Add<UnityArmatureComponent>(bone);
                w.leftRotateName = "左转";
                w.rightRotateName = "右转";
                // Phases run left then right; the tips play 左转 or 右转 to match the side that is
                // due.
                w.phaseNames = new[] { "卷左", "卷右" };
                w.animator = Add<Animator>(roll);
            });
            boxes = new[] { Obj("盒0", -4, -4), Obj("盒1", 4, -4) };
            Add<WrapSushiManager>(Obj("WrapSushiManager"), m => { m.prefSushi = roll; m.objContainers = boxes; });
        });
        Host.RunFrames(1);
        return boxes;
    }

    /// <summary>
    /// Each box is expected to hold its roll as a child.
    /// </summary>
    static WrapSushi RollIn(GameObject box) { return box.GetComponentInChildren<WrapSushi>(); }

    [Fact]
    public void EachRollIsWrappedOnBothSidesIntoItsBox()
    {
        Order("金枪鱼芒果青瓜卷寿司");
        GameObject[] boxes = Wrapping();
        foreach (GameObject box in boxes)
        {
            WrapSushi roll = RollIn(box);
            Assert.Equal("左转", roll.tips.animation.lastAnimationName);
            // Worked: from (-2,1.5) to (-2,-1.4) the angle from the roll's centre turns by about
            // 36.9 + 35.0 degrees.
            Host.Drag(new Vector3(-2, 1.5f, 0), new Vector3(-2, -1.4f, 0)); // about 72 degrees down the left side
            Assert.Equal("卷左", roll.sushi.animation.lastAnimationName);
            // Full time 1 means a 72 degree turn is enough to finish the left phase.
            Assert.Equal(1, roll.sushi.animation.lastAnimationState.currentTime, 3);
            Host.RunFrames(1);
            Assert.Equal("右转", roll.tips.animation.lastAnimationName);
            Host.Drag(new Vector3(2, 1.5f, 0), new Vector3(2, -1.4f, 0));
            Assert.Equal("卷右", roll.sushi.animation.lastAnimationName);
            Assert.False(roll.tips.gameObject.activeSelf);
            Host.RunSeconds(1.2f); // after 0.5 s it flies into its box, shrinking
            Assert.Equal(Vector3.zero, roll.transform.localPosition); // on its box
            Assert.Equal(0.2f, roll.transform.localScale.x, 3);
            // The roll's Animator is off once it is in its box.
            Assert.False(roll.animator.enabled);
        }
        StageFinished("金枪鱼芒果青瓜卷寿司");
    }

    [Fact]
    public void WrapCountsOnlyTheRollingWayOnItsPhaseSide()
    {
        WrapSushi roll = RollIn(Wrapping()[0]);
        Host.Drag(new Vector3(2, 1.5f, 0), new Vector3(2, -1.4f, 0)); // right side while the left is due
        Assert.Null(roll.sushi.animation.lastAnimationName);
        Host.Drag(new Vector3(-2, -1.4f, 0), new Vector3(-2, 1.5f, 0)); // left side, backwards
        // A backwards drag leaves the phase time at 0.
        Assert.Equal(0, roll.sushi.animation.lastAnimationState.currentTime);
        Host.Drag(new Vector3(-2, 1.15f, 0), new Vector3(-2, -1.15f, 0)); // 60 degrees
        Assert.Equal(0.66f, roll.sushi.animation.lastAnimationState.currentTime, 2); // 59.8 of 90 degrees
        Assert.Equal("左转", roll.tips.animation.lastAnimationName);
        NoErrors();
    }

    // ---- blender ----

    Mincer Blender(out MincerBow bowl)
    {
        // Both are set inside the build callback; the bowl goes out through the out parameter.
        Mincer mincer = null;
        MincerBow bow = null;
        Host.BuildScene(() =>
        {
            MainCamera();
            // The tagged blender box is 2 x 3 at (3,0); the bowl is a box at (-4,-2).
            Box("搅拌机", 3, 0, 2, 3).tag = "搅拌机";
            // roundCount 2 is the number of clockwise turns the crank needs; the tests expect it
            // to count down to 0.
            mincer = Add<Mincer>(Obj("Mincer", 3, 0), m => { m.mincerBone = Add<UnityArmatureComponent>(m.gameObject); m.roundCount = 2; });
            GameObject b = Box("碗", -4, -2);
            // pourPos (2,2) is where the bowl is expected to sit while pouring.
            bow = Add<MincerBow>(b, w => { w.bowBone = Add<UnityArmatureComponent>(Obj("碗骨", -4, -2, b)); w.pourPos = new Vector2(2, 2); });
        });
        Host.RunFrames(1);
        bowl = bow;
        return mincer;
    }

    /// <summary>Presses below the crank's centre and turns the pointer round it by step degrees a frame (negative: clockwise).</summary>
    static void Crank(Vector3 press, float degrees, float step = -8)
    {
        // The press is directly below the centre at radius 1, so angle -90 in the loop starts
        // exactly at the press.
        Vector3 centre = press + Vector3.up;
        Host.PointerAt(press);
        Host.Press();
        Host.RunFrames(1);
        // Worked for 376 and step -8: a runs -8, -16 … -376, 47 frames of 8 degrees each, just
        // over one full clockwise turn. A positive step turns counterclockwise.
        for (float a = step; Mathf.Abs(a) <= Mathf.Abs(degrees); a += step)
        {
            // a is shifted by -90 degrees so a = 0 would be the press point; cos and sin then
            // place the pointer on the unit circle around centre.
            float r = (-90 + a) * Mathf.PI / 180;
            Host.PointerAt(centre + new Vector3(Mathf.Cos(r), Mathf.Sin(r), 0));
            Host.RunFrames(1);
        }
        Host.Release();
        Host.RunFrames(1);
    }

    [Fact]
    public void BowlPoursThenTheCrankTurnsUntilTheBlenderIdles()
    {
        MincerBow bowl;
        Mincer mincer = Blender(out bowl);
        // Before the bowl arrives the blender plays Idle2.
        Assert.Equal("Idle2", mincer.mincerBone.animation.lastAnimationName);
        Host.Drag(bowl.transform.position, new Vector3(3, 0, 0));
        // Dropping the bowl on the blender starts its Pour animation.
        Assert.Equal("Pour", bowl.bowBone.animation.lastAnimationName);
        Host.RunSeconds(0.5f);
        Assert.Equal(new Vector3(2, 2, 0), bowl.transform.position);
        Host.RunSeconds(0.6f);
        // The bowl is destroyed after pouring, and the lid goes on.
        Assert.False(bowl);
        Assert.Equal("LidOn", mincer.mincerBone.animation.lastAnimationName);
        Host.RunSeconds(1.1f);
        Assert.Equal("BlendHandleRotate", mincer.mincerBone.animation.lastAnimationName);
        Crank(new Vector3(0, -2, 0), 376); // the frames that cross the 0 and 180 lines count nothing
        // One full clockwise turn takes a round off the count.
        Assert.Equal(1, mincer.roundCount);
        Assert.Equal("BlendHandleRotate", mincer.mincerBone.animation.lastAnimationName);
        Crank(new Vector3(0, -2, 0), 376);
        Assert.Equal(0, mincer.roundCount);
        Assert.Equal("Idle", mincer.mincerBone.animation.lastAnimationName);
        // A further turn at 0 does not go below 0.
        Crank(new Vector3(0, -2, 0), 376);
        Assert.Equal(0, mincer.roundCount);
        // This stage loads no scene, so nothing is recorded as loaded.
        Assert.Empty(Host.LoadedScenes);
        NoErrors();
    }

    [Fact]
    public void BlenderTakesTheBowlOnlyOnItAndCountsOnlyClockwiseTurns()
    {
        MincerBow bowl;
        Mincer mincer = Blender(out bowl);
        Host.Drag(bowl.transform.position, new Vector3(-4, 3, 0));
        // Dropped off the blender the bowl returns to its start at (-4,-2).
        Assert.Equal(new Vector3(-4, -2, 0), bowl.transform.position);
        Host.Drag(bowl.transform.position, new Vector3(3, 0, 0));
        Host.RunSeconds(2.2f);
        // Step +8 turns counterclockwise, which must leave the count at 2 and the animation time
        // at 0.
        Crank(new Vector3(0, -2, 0), 376, 8);
        Assert.Equal(2, mincer.roundCount);
        Assert.Equal(0, mincer.mincerBone.animation.lastAnimationState.currentTime);
        NoErrors();
    }

    // ---- shared ----

    /// <summary>The timer and hints every stage scene holds.</summary>
    static void Common()
    {
        MainCamera();
        // Every stage scene gets the timer and its time text.
        Add<SushiMakeTimer>(Obj("Timer"), t => t.textTime = Add<Text>(Obj("Time")));
        GameObject finger = Obj("FingerBone"), tips = Obj("Tips"), bone = Obj("TipsBone", 0, 0, tips), arrow = Obj("TipsArrow", 0, 0, tips);
        // Finger() reads the hint through this armature's GameObject.
        Add<TipsFinger>(Obj("Finger"), f => f.boneFinger = Add<UnityArmatureComponent>(finger));
        Add<TipsDirection>(tips, t => { t.boneTips = Add<UnityArmatureComponent>(bone); t.animator = Add<Animator>(arrow); });
        // All hint objects start hidden; the tests read the finger's activeSelf to see whether a
        // hint is up.
        foreach (GameObject hint in new[] { finger, bone, arrow }) hint.SetActive(false);
    }

    /// <summary>Presses at the first point and moves the pointer held through the others in small steps, then releases.</summary>
    static void Stroke(params Vector3[] points)
    {
        // One frame is run after the press before the pointer moves, and one after the release.
        Host.PointerAt(points[0]);
        Host.Press();
        Host.RunFrames(1);
        for (int i = 1; i < points.Length; i++)
            for (float d = 0.25f; d < Vector3.Distance(points[i - 1], points[i]) + 0.25f; d += 0.25f)
            {
                // Worked: for a distance of 2, d runs 0.25 to 2.0 in 8 steps; for 2.1 it reaches
                // 2.25, and MoveTowards clamps that to the endpoint, so each leg ends exactly on
                // its point.
                Host.PointerAt(Vector3.MoveTowards(points[i - 1], points[i], d));
                Host.RunFrames(1);
            }
        Host.Release();
        Host.RunFrames(1);
    }

    /// <summary>
    /// The finger hint is reached through the TipsFinger singleton, not a field, so every stage
    /// test reads the hint the same way.
    /// </summary>
    static GameObject Finger() { return Singleton<TipsFinger>.Instance.boneFinger.gameObject; }

}
