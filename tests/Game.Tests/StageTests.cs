/*
 * Stage tests for the sushi-making steps: peeling crabs, filling gunkan with a scoop, plating,
 * pinching nigiri, a topping puzzle with pouring bottles, and cutting food. Each class's Build
 * calls Order with the dish name, builds the scene inside Host.BuildScene with a SushiMakeTimer
 * from StageScene.Timer, and runs a frame or two. Its tests then tap, drag or stroke with the host
 * pointer and either check the stage-finished outcome for that dish or check that wrong moves
 * change nothing. StageScene.Stroke is the shared press, move and release gesture, used where a
 * test needs the pointer held across frames or left down.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Three taps peel a crab; the stage ends 2 s after the last crab.</summary>
public class CrabTests : GameTest
{
    /// <summary>
    /// The array is filled inside Build's scene callback, one entry per crab box.
    /// </summary>
    Crab[] crabs = new Crab[6];

    void Build()
    {
        // Order is given the dish name, which StageFinished later checks.
        Order("虾生寿司");
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            Add<TipsFinger>(Obj("Finger"), f => f.boneFinger = Add<UnityArmatureComponent>(Obj("Bone")));
            Add<CrabManager>(Obj("CrabManager"));
            for (int i = 0; i < 6; i++)
            {
                // The crabs are spaced 2 units apart, from x -5 to 5, so each tap hits only one of
                // them.
                GameObject go = Box("Crab" + i, -5 + 2 * i, 0);
                go.tag = "Crab";
                // The armature sits on the crab itself; its last animation name records which peel
                // step was played.
                crabs[i] = Add<Crab>(go, c => c.crabAnimation = Add<UnityArmatureComponent>(go));
            }
        });
        Host.RunFrames(2);
    }

    [Fact]
    public void PeelingSixCrabsFinishesTheStage()
    {
        Build();
        foreach (Crab crab in crabs)
            for (int n = 1; n <= 3; n++)
            {
                // Each tap is expected to play the next step, "PeelOffCrab_Step1" to
                // "PeelOffCrab_Step3".
                Host.Tap(crab.transform.position);
                Assert.Equal("PeelOffCrab_Step" + n, crab.crabAnimation.animation.lastAnimationName);
            }
        // No scene is loaded 1.9 s after the last peel; by 2.1 s the stage has finished.
        Host.RunSeconds(1.9f);
        Assert.Empty(Host.LoadedScenes);
        Host.RunSeconds(0.2f);
        StageFinished("虾生寿司");
    }

    [Fact]
    public void APeeledCrabTakesNoMoreTapsAndCountsOnce()
    {
        Build();
        // Six taps on one crab still leave it at step 3, so the extra taps neither replay nor
        // count.
        for (int n = 0; n < 6; n++) Host.Tap(crabs[0].transform.position);
        Assert.Equal("PeelOffCrab_Step3", crabs[0].crabAnimation.animation.lastAnimationName);
        // Only crabs 0 to 4 are peeled, so after 2.1 s the stage must still be open, which shows
        // that crab 0 was counted once.
        for (int i = 1; i < 5; i++)
            for (int n = 0; n < 3; n++) Host.Tap(crabs[i].transform.position);
        Host.RunSeconds(2.1f);
        Assert.Empty(Host.LoadedScenes);
        NoErrors();
    }
}

/// <summary>The scoop fills and unfills each gunkan twice, two cucumbers top it, it slides into its box.</summary>
public class GunkanTests : GameTest
{
    /// <summary>
    /// Home is where the tests expect the scoop to rest and to return after a drop is refused.
    /// Sauce and Gunkan are the two drop places.
    /// </summary>
    static readonly Vector3 Home = new Vector3(2, 0), Sauce = new Vector3(-2, 1), Gunkan = new Vector3(6.5f, 2);
    Manager manager;

    void Build()
    {
        Order("虾生寿司");
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            GameObject cucumber = Host.Prefab("黄瓜");
            SpriteOn(cucumber);
            Add<BoxCollider2D>(cucumber, b => { b.size = new Vector2(0.4f, 0.4f); b.isTrigger = true; });
            cucumber.AddComponent<Cucumber>();
            // There are three sauce and gunkan sets, and only the first of each starts active.
            GameObject[] sauce = new GameObject[3], sushi = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                sauce[i] = Box("Sauce" + i, Sauce.x, Sauce.y);
                // The sauce is tagged 目的地 and the gunkan 目的地2.
                sauce[i].tag = "目的地";
                sauce[i].AddComponent<UnityArmatureComponent>();
                sushi[i] = Obj("Sushi" + i, Gunkan.x, Gunkan.y);
                sushi[i].tag = "目的地2";
                sushi[i].AddComponent<PolygonCollider2D>().isTrigger = true;
                sushi[i].AddComponent<UnityArmatureComponent>();
                sauce[i].SetActive(i == 0);
                sushi[i].SetActive(i == 0);
            }
            GameObject scoop = Box("Scoop", 0, 0);
            scoop.AddComponent<UnityArmatureComponent>();
            // The scoop plays FillUrchin and UnfillUrchin, and its own object is the touch area.
            Add<Scoop>(scoop, s => { s.animation1 = "FillUrchin"; s.animation2 = "UnfillUrchin"; s.objTouch = scoop; });
            manager = Add<Manager>(Obj("Manager"), m =>
            {
                m.sauce = sauce;
                m.sushi = sushi;
                m.box = new[] { Obj("Box0", -6, -3), Obj("Box1", -4, -3), Obj("Box2", -2, -3) };
                m.scoop = scoop;
                // The same cucumber prefab fills both slots, giving two toppings per gunkan.
                m.cucumbers = new[] { cucumber, cucumber };
                m.cucumbersPos = Obj("CucumbersPos", 3, -3).transform;
            });
        });
        Host.RunFrames(1);
    }

    /// <summary>The scoop to one place and back once its animation is over.</summary>
    static void Scoop(Vector3 to)
    {
        Host.Drag(Home, to);
        Host.RunSeconds(1.5f);
    }

    [Fact]
    public void FillingThreeGunkanFinishesTheStage()
    {
        Build();
        for (int i = 0; i < 3; i++)
        {
            UnityArmatureComponent sushi = manager.sushi[i].GetComponent<UnityArmatureComponent>();
            // After the first scoop at the sauce, the gunkan is expected to report Fill1; after
            // two full rounds trips it reports Fill2.
            Scoop(Sauce);
            Assert.Equal("Fill1", sushi.animation.lastAnimationName);
            Scoop(Gunkan);
            Scoop(Sauce);
            Scoop(Gunkan);
            Assert.Equal("Fill2", sushi.animation.lastAnimationName);
            Host.RunSeconds(1);
            // One second after the second fill, this sauce is hidden and two cucumbers appear
            // under cucumbersPos.
            Assert.False(manager.sauce[i].activeSelf);
            Assert.Equal(2, manager.cucumbersPos.childCount);
            foreach (Transform cucumber in manager.cucumbersPos)
                Host.Drag(cucumber.position, Gunkan);
            Assert.Equal("Fill4", sushi.animation.lastAnimationName);
            Host.RunSeconds(1.5f);
            // After 1.5 s the gunkan is in box i at a local scale of about 0.3. No scene loads
            // until the third gunkan.
            Assert.Equal(manager.box[i].transform, sushi.transform.parent);
            Assert.Equal(0.3f, sushi.transform.localScale.x, 2);
            if (i < 2) Assert.Empty(Host.LoadedScenes);
        }
        StageFinished("虾生寿司");
    }

    [Fact]
    public void DropsOffTheNextPlaceGoBackAndCountNothing()
    {
        Build();
        // Going to the gunkan first is out of turn, so the scoop snaps back to Home.
        Host.Drag(Home, Gunkan);
        Assert.Equal(Home, manager.scoop.transform.position);
        Scoop(Sauce);
        // A second trip to the sauce, when the gunkan is due, is also refused. toDest is then 2.
        Host.Drag(Home, Sauce);
        Assert.Equal(Home, manager.scoop.transform.position);
        Assert.Equal(2, manager.toDest);
        Scoop(Gunkan); Scoop(Sauce); Scoop(Gunkan);
        Host.RunSeconds(1);
        Transform cucumber = manager.cucumbersPos.GetChild(0);
        Vector3 start = cucumber.position;
        // A cucumber dropped at the origin returns to its start, is not counted, and leaves
        // nowPlayShouldPlayAnim false.
        Host.Drag(start, Vector3.zero);
        Assert.Equal(start, cucumber.position);
        Assert.Equal(0, manager.doCucumberNum);
        Assert.False(manager.nowShouldPlayAnim);
        NoErrors();
    }
}

/// <summary>Three sushi onto "Circle" slots and two garnishes onto their named spots.</summary>
public class PlatingTests : GameTest
{
    SuShiManager manager;
    GameObject[] sushi, slots, garnishes, spots;

    void Build()
    {
        Order("虾生寿司");
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            sushi = new GameObject[3]; slots = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The sushi sit in a row at y -3, and their Circle slots are directly above them
                // at y 2.
                sushi[i] = Box("Sushi" + i, -6 + 1.5f * i, -3);
                sushi[i].AddComponent<SushiAttribute>();
                slots[i] = Box("Circle" + i, -6 + 1.5f * i, 2, 0.5f, 0.5f);
                slots[i].tag = "Circle";
            }
            string[] names = { "柠檬", "花" };
            garnishes = new GameObject[2]; spots = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // Each garnish's spot is named with the garnish's name plus 位置, and the garnish's
                // collider field points at that spot, so each garnish has one target.
                spots[i] = Box(names[i] + "位置", 3 + 2 * i, 2, 0.5f, 0.5f);
                garnishes[i] = Box(names[i], 3 + 2 * i, -3);
                SpriteOn(garnishes[i]);
                GameObject spot = spots[i];
                Add<SuShiDecorationAttribute>(garnishes[i], d => d.collider = spot);
            }
            manager = Add<SuShiManager>(Obj("SuShiManager"), m =>
            {
                m.tipsFinger1 = Tips("Tips1");
                m.tipsFinger2 = Tips("Tips2");
                // The manager gets only the first sushi and garnish with their targets, plus the
                // two tips.
                m.objSushi = sushi[0]; m.objSushiDest = slots[0];
                m.objFlower = garnishes[0]; m.objFlowerDest = spots[0];
            });
        });
        Host.RunFrames(1);
    }

    /// <summary>
    /// Builds a TipsDirection with bone and arrow children. The tests track the arrow object's
    /// active flag as the hint being shown.
    /// </summary>
    static TipsDirection Tips(string name)
    {
        GameObject go = Obj(name);
        return Add<TipsDirection>(go, t =>
        {
            t.boneTips = Add<UnityArmatureComponent>(Obj("Bone", 0, 0, go));
            t.animator = Add<Animator>(Obj("Arrow", 0, 0, go));
        });
    }

    /// <summary>Drags each object onto its target and lets it glide in.</summary>
    static void Place(GameObject[] objs, GameObject[] targets)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            // Every drop is given 0.5 s to glide in and must end exactly on its target.
            Host.Drag(objs[i].transform.position, targets[i].transform.position);
            Host.RunSeconds(0.5f);
            Assert.Equal(targets[i].transform.position, objs[i].transform.position);
        }
    }

    [Fact]
    public void PlatingThreeSushiAndTwoGarnishesFinishesTheStage()
    {
        Build();
        // The sushi hint shows first. It switches to the garnish hint once all three sushi are
        // placed.
        Assert.True(manager.tipsFinger1.animator.gameObject.activeSelf);
        Place(sushi, slots);
        Assert.False(manager.tipsFinger1.animator.gameObject.activeSelf);
        Assert.True(manager.tipsFinger2.animator.gameObject.activeSelf);
        Assert.Empty(Host.LoadedScenes);
        Place(garnishes, spots);
        Assert.False(manager.tipsFinger2.animator.gameObject.activeSelf);
        // The last garnish loads 餐馆内部.
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        NoErrors();
    }

    [Fact]
    public void GarnishesFirstThenSushiFinishAndMissedDropsGoBack()
    {
        Build();
        // A garnish dropped on the other garnish's spot is refused: it goes back to (3, -3) and
        // the spot stays active.
        Host.Drag(garnishes[0].transform.position, spots[1].transform.position);
        Assert.True(spots[1].activeSelf);
        Assert.Equal(new Vector3(3, -3), garnishes[0].transform.position);
        Place(garnishes, spots);
        // Doing the garnishes first hides their hint and leaves the sushi hint on.
        Assert.False(manager.tipsFinger2.animator.gameObject.activeSelf);
        Assert.True(manager.tipsFinger1.animator.gameObject.activeSelf);
        Place(new[] { sushi[0] }, new[] { slots[0] });
        Vector3 start = sushi[1].transform.position;
        // An occupied slot turns away a second sushi, and so does a drop on empty space; either
        // way the sushi returns to its start.
        Host.Drag(start, slots[0].transform.position);
        Assert.Equal(start, sushi[1].transform.position);
        Host.Drag(start, Vector3.zero);
        Assert.Equal(start, sushi[1].transform.position);
        Assert.Empty(Host.LoadedScenes);
        Place(new[] { sushi[1], sushi[2] }, new[] { slots[1], slots[2] });
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        NoErrors();
    }
}

/// <summary>Each phase's ingredient is tapped and pinched; every two phases the tray flies to a container.</summary>
public class NigiriTests : GameTest
{
    SushiManager manager;
    SushiController hands;

    void Build()
    {
        Order("鱿鱼寿司");
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            // bigSmallTimes 1 is set so the camera's zoom can be checked at orthographic size 4.
            Add<SushiCamera>(Camera.main.gameObject, c => c.bigSmallTimes = 1);
            Add<TipsFinger>(Obj("Finger"), f => f.boneFinger = Add<UnityArmatureComponent>(Obj("Bone")));
            hands = Add<SushiController>(Obj("Hands"), h =>
            {
                h.boneLeftHand = Add<UnityArmatureComponent>(Obj("Left", -2, 0));
                h.boneRightHand = Add<UnityArmatureComponent>(Obj("Right", 6, -4));
                // The right hand waits at (6, -4) and moves to (2, 0) when a pinch is due.
                h.rightHandWaitPos = new Vector2(6, -4);
                h.rightHandReadyPos = new Vector2(2, 0);
            });
            GameObject piece = Host.Prefab("Rice");
            // The two pinch names are played in order, one per tap.
            Add<Sushi>(piece, s => { s.boneSushi = Add<UnityArmatureComponent>(piece); s.animationsName = new[] { "Pinch1", "Pinch2" }; });
            GameObject group = Host.Prefab("SushiGroup");
            group.AddComponent<SushiGroup>();
            GameObject[] phases = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // The four phases sit in the four corners, (-6, 3), (6, 3), (-6, -3) and (6, -3),
                // and all start hidden.
                phases[i] = Box("Phase" + i, i % 2 == 0 ? -6 : 6, i < 2 ? 3 : -3);
                Add<SushiMaker>(phases[i], m => m.prefSushi = piece);
                phases[i].SetActive(false);
            }
            manager = Add<SushiManager>(Obj("SushiManager"), m =>
            {
                m.objPhases = phases;
                m.prefSushiGroup = group;
                m.objSushiContainers = new[] { Obj("Container0", -7, -4), Obj("Container1", -5, -4) };
                // For the dish 鱿鱼寿司, only the squid object is expected to show.
                m.objShrimp = Obj("虾"); m.objSquid = Obj("鱿鱼"); m.objTunas = Obj("金枪鱼");
                m.objShrimp.SetActive(false); m.objSquid.SetActive(false); m.objTunas.SetActive(false);
            });
        });
        Host.RunFrames(1);
    }

    [Fact]
    public void PinchingFourPhasesFinishesTheStage()
    {
        Build();
        Assert.True(manager.objSquid.activeSelf);
        Assert.False(manager.objShrimp.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            GameObject phase = manager.objPhases[i];
            // Each phase appears 2.5 s after the previous one, with the camera zoomed to size 4 on
            // that phase's side.
            Host.RunSeconds(2.5f);
            Assert.True(phase.activeSelf);
            Assert.Equal(4f, Camera.main.orthographicSize, 2);
            Assert.Equal(phase.transform.position.x > 0, Camera.main.transform.position.x > 0);
            // Tapping a phase hides it. A second later the right hand is at its ready spot and the
            // newest piece of the current group is at the origin.
            Host.Tap(phase.transform.position);
            Assert.False(phase.activeSelf);
            Host.RunSeconds(1);
            Assert.Equal(new Vector3(2, 0), hands.boneRightHand.transform.position);
            Transform group = manager.GetCurSushiGroup().transform;
            Sushi piece = group.GetChild(group.childCount - 1).GetComponent<Sushi>();
            Assert.Equal(Vector3.zero, piece.transform.position);
            foreach (string pinch in piece.animationsName)
            {
                // Each tap at the origin plays the next pinch name, with 1 s between taps.
                Host.Tap(Vector3.zero);
                Assert.Equal(pinch, piece.boneSushi.animation.lastAnimationName);
                Host.RunSeconds(1);
            }
            Host.RunSeconds(1.5f);
            // After the second phase, the finished group sits in the first container at a world
            // scale of about 0.2.
            if (i == 1)
            {
                Assert.Equal(manager.objSushiContainers[0].transform, group.parent);
                Assert.Equal(0.2f, group.lossyScale.x, 1);
            }
        }
        StageFinished("鱿鱼寿司");
    }

    [Fact]
    public void APinchWaitsForTheHandAndForThePinchBeforeIt()
    {
        Build();
        Host.RunSeconds(2.5f);
        Host.Tap(manager.objPhases[0].transform.position);
        Sushi piece = manager.GetCurSushiGroup().GetComponentInChildren<Sushi>();
        // Waits up to 100 frames for the piece to reach the origin, then taps at once, before the
        // hand is ready, so no pinch plays.
        for (int f = 0; f < 100 && piece.transform.position != Vector3.zero; f++) Host.RunFrames(1);
        Host.Tap(Vector3.zero);
        Assert.Null(piece.boneSushi.animation.lastAnimationName);
        Host.RunSeconds(0.5f);
        Host.Tap(Vector3.zero);
        Host.RunSeconds(0.5f);
        // A tap while Pinch1 is still playing does not restart it; its time stays past 0.5 s.
        Host.Tap(Vector3.zero);
        Assert.Equal("Pinch1", piece.boneSushi.animation.lastAnimationName);
        Assert.True(piece.boneSushi.animation.lastAnimationState.currentTime > 0.5f);
        Host.RunSeconds(0.5f);
        Host.Tap(Vector3.zero);
        Assert.Equal("Pinch2", piece.boneSushi.animation.lastAnimationName);
        NoErrors();
    }
}

/// <summary>Six pieces onto their shadows, then each bottle held over the bowl until it is used up.</summary>
public class ToppingPuzzleTests : GameTest
{
    /// <summary>
    /// The bowl is placed before the bottles are built, because each bottle finds it by name.
    /// </summary>
    static readonly Vector3 BowlAt = new Vector3(0, -2);
    JigsawPuzzleManager manager;
    GameObject[] pieces, shadows;

    void Build()
    {
        Order("金枪鱼寿司");
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            GameObject bowl = Obj("Bowl", BowlAt.x, BowlAt.y);
            bowl.tag = "Bowl";
            Add<CircleCollider2D>(bowl, c => { c.radius = 1; c.isTrigger = true; });
            pieces = new GameObject[6]; shadows = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Shadows run left to right at y 3 and pieces right to left at y 0.5, so piece i
                // and shadow i start at mirrored x.
                shadows[i] = Box("Shadow" + i, -5 + 2 * i, 3, 0.5f, 0.5f);
                // A shadow's tag is its piece's tag plus 阴影; the tests expect a piece to be taken
                // only by the shadow with the matching tag.
                shadows[i].tag = "Piece" + i + "阴影";
                pieces[i] = Box("Piece" + i, 5 - 2 * i, 0.5f, 0.5f, 0.5f);
                pieces[i].tag = "Piece" + i;
                SpriteOn(pieces[i]);
                pieces[i].AddComponent<Animator>();
                pieces[i].AddComponent<JigsawPuzzle_Food>();
            }
            manager = Add<JigsawPuzzleManager>(Obj("Manager"), m => { m.congHuaBottle = Bottle("葱花", -6); m.yuMiBottle = Bottle("玉米", 6); });
            // The puzzle is given the first bottle, which the tests expect to stay inactive until
            // all six pieces are in place.
            Add<JigsawPuzzle>(Obj("Puzzle"), p => { p.bottle = manager.congHuaBottle; p.foods = pieces; });
        });
        Host.RunFrames(1);
    }

    GameObject Bottle(string name, float x)
    {
        GameObject bottle = Box(name, x, -4);
        SpriteOn(bottle);
        // A bottle spawns copies of the two bit prefabs, named with the bottle name plus 0 and 1,
        // into its holder.
        GameObject[] bits = { Host.Prefab(name + "0"), Host.Prefab(name + "1") };
        foreach (GameObject bit in bits) SpriteOn(bit);
        Add<JigsawPuzzle_Bottle>(bottle, b =>
        {
            b.needObjPrefabs = bits;
            b.holder = Obj(name + "Holder").transform;
            b.ps = Add<ParticleSystem>(Obj("Particles", 0, 0, bottle));
            // The mouth is a child at the bottle's own start spot.
            b.accordingPos = Obj("Mouth", x, -4, bottle).transform;
            b.bowl = GameObject.Find("Bowl");
        });
        return bottle;
    }

    [Fact]
    public void MatchingSixPiecesAndPouringTwoBottlesFinishesTheStage()
    {
        Build();
        // The first bottle stays hidden until the pieces are done.
        Assert.False(manager.congHuaBottle.activeSelf);
        for (int i = 0; i < 6; i++)
        {
            Host.Drag(pieces[i].transform.position, shadows[i].transform.position);
            Host.RunSeconds(0.5f);
            Assert.Equal(shadows[i].transform.position, pieces[i].transform.position);
            Assert.False(shadows[i].activeSelf);
        }
        foreach (GameObject bottle in new[] { manager.congHuaBottle, manager.yuMiBottle })
        {
            Transform holder = bottle.GetComponent<JigsawPuzzle_Bottle>().holder;
            Assert.True(bottle.activeSelf);
            // The bottle is dragged over the bowl without letting go, and its particles play while
            // it is held there.
            StageScene.Stroke(bottle.transform.position, BowlAt, false);
            Assert.True(bottle.GetComponent<JigsawPuzzle_Bottle>().ps.isPlaying);
            // The test waits up to 200 frames for the bottle to hide itself. By then its holder
            // has 12 bits, and the first one lies within 0.5 of the bowl's height.
            for (int f = 0; f < 200 && bottle.activeSelf; f++) Host.RunFrames(1);
            Assert.Equal(12, holder.childCount);
            Assert.InRange(holder.GetChild(0).position.y, BowlAt.y - 0.5f, BowlAt.y + 0.5f);
            Host.Release(); Host.RunFrames(1);
        }
        // The stage finishes 2 s after the second bottle, not sooner.
        Host.RunSeconds(1.9f);
        Assert.Empty(Host.LoadedScenes);
        Host.RunSeconds(0.2f);
        StageFinished("金枪鱼寿司");
    }

    [Fact]
    public void AWrongShadowTakesNoPieceAndALetGoBottleStopsPouring()
    {
        Build();
        Vector3 start = pieces[0].transform.position;
        // A piece dropped on another piece's shadow goes back to its start, and that shadow stays.
        Host.Drag(start, shadows[1].transform.position);
        Assert.Equal(start, pieces[0].transform.position);
        Assert.True(shadows[1].activeSelf);
        for (int i = 0; i < 6; i++)
        {
            Assert.False(manager.congHuaBottle.activeSelf);
            Host.Drag(pieces[i].transform.position, shadows[i].transform.position);
            Host.RunSeconds(0.5f);
        }
        JigsawPuzzle_Bottle bottle = manager.congHuaBottle.GetComponent<JigsawPuzzle_Bottle>();
        start = bottle.transform.position;
        StageScene.Stroke(start, BowlAt, false);
        // This bottle is held over the bowl for only 1 s before release. Its holder keeps 8 bits,
        // wholeTime is 1, the particles stop, the bottle returns to its start and no bottle is
        // counted as finished.
        Host.RunSeconds(1);
        Host.Release(); Host.RunFrames(1);
        Host.RunSeconds(2);
        Assert.Equal(8, bottle.holder.childCount);
        Assert.Equal(1, bottle.wholeTime);
        Assert.False(bottle.ps.isPlaying);
        Assert.Equal(start, bottle.transform.position);
        Assert.Equal(0, manager.finishBottle);
        NoErrors();
    }
}

/// <summary>Each prefab of the dish is cut phase by phase along its direction, with the knife or, to peel, the food.</summary>
public class CutFoodTests : GameTest
{
    CutFoodCharge charge;
    CutFoodTips tips;

    void Build()
    {
        Order("金枪鱼芒果青瓜卷寿司");
        // The fish has two one-way phases that start with the knife at (2, 0): up-down over length
        // 3, then left over length 2.
        GameObject fish = CutPrefab("金枪鱼",
            Phase(CutType.fromTo, CutDirection.upDown, new Vector2(2, 0), 3, "Cut1", "CutOver1"),
            Phase(CutType.fromTo, CutDirection.left, new Vector2(2, 0), 2, "Cut2", "CutOver2"));
        // The mango has one peel phase to the right. The earlier dish's entry also lists the
        // mango, but the test expects the fish first, which shows that the prefabs are chosen by
        // the ordered dish.
        GameObject mango = CutPrefab("芒果", Phase(CutType.peel, CutDirection.right, new Vector2(0, -2), 2, "Peel", "PeelOver"));
        Host.BuildScene(() =>
        {
            StageScene.Timer(MainCamera());
            charge = Add<CutFoodCharge>(Obj("Charge"), c => c.sr = SpriteOn(Obj("Bar")));
            Add<TipsDirection>(Obj("Tips"), t =>
            {
                t.boneTips = Add<UnityArmatureComponent>(Obj("TipsBone"));
                t.animator = Add<Animator>(Obj("TipsArrow"));
            });
            tips = Add<CutFoodTips>(Obj("CutFoodTips"), t => { t.textTips = Add<Text>(Obj("Text")); t.objTips = Obj("Hints"); });
            Add<CutFoodData>(Obj("CutFoodData"), d => d.cutFoodPhaseData = new[]
            {
                new CutFoodPhaseData { dishName = "虾生寿司", prefObject = new[] { mango } },
                new CutFoodPhaseData { dishName = "金枪鱼芒果青瓜卷寿司", prefObject = new[] { fish, mango } },
            });
        });
        Host.RunFrames(1);
    }

    static CutPhaseData Phase(CutType type, CutDirection direction, Vector2 knifePos, float length, string cut, string cutOver)
    {
        // Every phase uses a cutRange of 2.
        return new CutPhaseData { cutType = type, cutDirection = direction, knifePos = knifePos, cutLength = length, cutRange = 2, cutAnimationName = cut, cutOverAnimationName = cutOver };
    }

    /// <summary>A food to cut: the armature with its collider, the knife, and the child whose Animator sends Appear/Disappear.</summary>
    static GameObject CutPrefab(string name, params CutPhaseData[] phases)
    {
        GameObject prefab = Host.Prefab(name);
        // The food armature and its 2 by 2 box share a child. The knife starts hidden and draws on
        // top.
        GameObject food = Box("Food", 0, 0, 2, 2, true, prefab);
        GameObject knife = Box("Knife", 0, 0, 0.5f, 0.5f, true, prefab);
        knife.SetActive(false);
        SpriteOn(knife).sortingOrder = 1;
        GameObject anim = Obj("Anim", 0, 0, prefab);
        anim.AddComponent<CutFoodAnimatorControl>();
        // All phases share the one knife, so KnifeAt can read it from phase 0 whatever the current
        // phase is.
        foreach (CutPhaseData phase in phases) phase.objWith = knife;
        Add<CutFood>(prefab, c => { c.animator = Add<Animator>(anim); c.food = Add<UnityArmatureComponent>(food); c.cutPhaseData = phases; });
        return prefab;
    }

    /// <summary>
    /// Each stage test assumes that only one CutFood is alive at a time.
    /// </summary>
    static CutFood Current() { return Object.FindObjectOfType<CutFood>(); }

    static Vector3 KnifeAt() { return Current().cutPhaseData[0].objWith.transform.position; }

    [Fact]
    public void CuttingEachPrefabOfTheDishFinishesTheStage()
    {
        Build();
        CutFood fish = Current();
        Assert.Equal("金枪鱼(Clone)", fish.name);
        Assert.True(tips.objTips.activeSelf);
        // Appear is sent by hand to the child Animator to start cutting.
        fish.animator.SendMessage("Appear");
        Vector3 knife = KnifeAt();
        Assert.Equal(new Vector3(2, 0), knife);
        // Moving up 1.5 of the length 3 fills the charge bar to 50 and puts the cut animation at
        // 0.5.
        StageScene.Stroke(knife, knife + Vector3.up * 1.5f);
        Assert.Equal(50f, charge.sr.sprite.rect.width, 0);
        Assert.Equal(0.5f, fish.food.animation.lastAnimationState.currentTime, 2);
        // Going back down finishes the up-down phase, which plays CutOver1 and fills the bar to
        // 100.
        StageScene.Stroke(knife + Vector3.up * 1.5f, knife);
        Assert.Equal("CutOver1", fish.food.animation.lastAnimationName);
        Assert.Equal(100f, charge.sr.sprite.rect.width, 0);
        Host.RunSeconds(1);
        Assert.Equal(new Vector3(2, 0), KnifeAt());
        // A 2.5 move to the left exceeds the length 2 of the second phase.
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.left * 2.5f);
        Assert.Equal("CutOver2", fish.food.animation.lastAnimationName);
        Host.RunSeconds(1);
        Assert.False(tips.objTips.activeSelf);
        // After the last phase the hints close and state is 1. Disappear then replaces the fish
        // with the mango.
        Assert.Equal(1, fish.animator.GetInteger("state"));
        fish.animator.SendMessage("Disappear");
        Host.RunFrames(1);
        CutFood mango = Current();
        Assert.Equal("芒果(Clone)", mango.name);
        mango.animator.SendMessage("Appear");
        // A peel stroke to the right finishes the mango, with the knife ending at (2.5, 0).
        StageScene.Stroke(new Vector3(-0.5f, 0.5f), new Vector3(2, 0.5f));
        Assert.Equal(new Vector3(2.5f, 0), KnifeAt());
        Assert.Equal("PeelOver", mango.food.animation.lastAnimationName);
        Assert.Empty(Host.LoadedScenes);
        Host.RunSeconds(1);
        StageFinished("金枪鱼芒果青瓜卷寿司");
    }

    [Fact]
    public void AOneWayCutIgnoresTheWrongWayAndALaterRunSkipsTheHints()
    {
        // A later run hides the cutting hints from the start.
        PlayerPrefs.SetString("runCutFood", "true");
        Build();
        Assert.False(tips.objTips.activeSelf);
        CutFood fish = Current();
        fish.animator.SendMessage("Appear");
        // A stroke up 3 on the up-down phase leaves the bar at 60, and the stroke back down
        // finishes that phase.
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.up * 3);
        Assert.Equal(60f, charge.sr.sprite.rect.width, 0);
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.down * 3);
        Host.RunSeconds(1);
        // On the left-only phase, a stroke to the right moves nothing, leaves the bar at 1 and
        // leaves the animation at time 0.
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.right * 1.5f);
        Assert.Equal(new Vector3(2, 0), KnifeAt());
        Assert.Equal(1f, charge.sr.sprite.rect.width, 0);
        Assert.Equal(0f, fish.food.animation.lastAnimationState.currentTime);
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.left);
        Assert.Equal(50f, charge.sr.sprite.rect.width, 0);
        // The pointer is held after a left stroke, moved 3 to the right for one frame and
        // released. The next left stroke still finishes the phase, playing CutOver2 with a full
        // bar.
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.left, false);
        Host.PointerAt(KnifeAt() + Vector3.right * 3);
        Host.RunFrames(1);
        Host.Release();
        StageScene.Stroke(KnifeAt(), KnifeAt() + Vector3.left);
        Assert.Equal("CutOver2", fish.food.animation.lastAnimationName);
        Assert.Equal(100f, charge.sr.sprite.rect.width, 0);
        NoErrors();
    }
}

/// <summary>What these stage tests share: the stage timer and a held stroke of the pointer.</summary>
static class StageScene
{
    /// <summary>The stage's timer, on the main camera.</summary>
    public static void Timer(Camera cam)
    {
        // The timer is put on the camera, with a fresh Text for the time display.
        cam.gameObject.AddComponent<SushiMakeTimer>().textTime = new GameObject("Time").AddComponent<Text>();
    }

    /// <summary>Presses at from, holds a frame, moves to to over 10 frames and, unless told not to, lets go.</summary>
    public static void Stroke(Vector3 from, Vector3 to, bool release = true)
    {
        // Two frames pass after the press so that it registers before the pointer starts to move.
        Host.PointerAt(from); Host.Press(); Host.RunFrames(2);
        for (int i = 1; i <= 10; i++) { Host.PointerAt(Vector3.Lerp(from, to, i / 10f)); Host.RunFrames(1); }
        // Leaving the pointer down lets a caller keep holding, as the bottle pour does, and
        // release it later.
        if (release) { Host.Release(); Host.RunFrames(1); }
    }
}
