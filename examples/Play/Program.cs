/*
 * Drives one run of the game from outside. Main resets the host, hands Restaurant to
 * Host.RegisterScene under the scene name 餐馆内部, which is also the name GameManager loads, and
 * builds the title scene with Title. Obj and Bone are the shared builders, and Customer and Role
 * attach the components and child objects that each game script reads from its public fields. Main
 * then advances frames until a title customer is near the middle, taps it, waits for the
 * restaurant scene and taps the ResturantRole twice with pauses between. It prints Host.Log and
 * returns 0 only when the menu object is active and Host.Errors is empty.
 */
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part on the engine stand-in: builds the title scene, registers the restaurant scene, picks the first
/// customer who walks in, follows it inside, seats it and orders; then prints the game's own log.
/// </summary>
static class Program
{
    /// <summary>
    /// Parents first with worldPositionStays false and only then sets position, so x and y end up
    /// as world coordinates even under a parent that has moved.
    /// </summary>
    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static UnityArmatureComponent Bone(string name, GameObject parent)
    {
        // The armature is placed at its parent's own world position, so it sits exactly on the
        // object it animates.
        return Obj(name, parent.transform.position.x, parent.transform.position.y, parent).AddComponent<UnityArmatureComponent>();
    }

    static void MainCamera()
    {
        GameObject cam = Obj("Main Camera", 0, 0);
        // Camera.main finds the camera by the MainCamera tag, and Gold's tap raycast goes through
        // Camera.main; z of -10 keeps the camera in front of the scene at z = 0.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
    }

    /// <summary>A passer-by of the title: touch area, walking body and walk-back armature.</summary>
    static GameObject Customer(string roleName)
    {
        GameObject prefab = Host.Prefab(roleName);
        GameObject touch = Obj("Touch", 0, 0, prefab);
        touch.AddComponent<PolygonCollider2D>().isTrigger = true;
        touch.AddComponent<EnterRoleCollider>();
        CustumerAnimation customer = prefab.AddComponent<CustumerAnimation>();
        customer.roleName = roleName;
        customer.objTouch = touch;
        customer.animation = Bone("Body", prefab);
        customer.roleWalkBack = Bone("WalkBack", prefab);
        return prefab;
    }

    /// <summary>The customer inside the restaurant.</summary>
    static GameObject Role(string roleName)
    {
        GameObject prefab = Host.Prefab(roleName);
        prefab.transform.position = new Vector3(0, -3, 0);
        // A 2 x 3 box centred on the role, so the taps Main sends to role.transform.position land
        // inside it.
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
        ResturantRole role = prefab.AddComponent<ResturantRole>();
        role.objTipSitDown = Obj("TipSitDown", 0, -1, prefab);
        role.objTipDish = Obj("TipDish", 0, -1, prefab);
        role.roleBone = Bone("Bone", prefab);
        role.roleEat = Bone("Eat", prefab);
        role.roleEat.gameObject.SetActive(false);
        return prefab;
    }

    static void Title()
    {
        MainCamera();
        StartSuShi title = Obj("StartSuShi", 0, 0).AddComponent<StartSuShi>();
        title.animationOfCustumers = new[] { Customer("小狗"), Customer("小猴") };
        title.leftBornPos = Obj("LeftBorn", -12, -3).transform;
        title.rightBornPos = Obj("RightBorn", 12, -3).transform;
        title.objs = new GameObject[0];
        title.repeatTimeSpan = 1;
        Obj("WallLeft", -15, -3).AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        Obj("WallRight", 15, -3).AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        // Both walls get the Wall tag; they stand at x = ±15, just outside the born points at ±12.
        GameObject.Find("WallLeft").tag = GameObject.Find("WallRight").tag = "Wall";
    }

    static void Restaurant()
    {
        MainCamera();
        GameObject.Find("Main Camera").AddComponent<ResturantCamera>().maxX = 40;
        ResturantData data = Obj("ResturantData", 0, 0).AddComponent<ResturantData>();
        data.prefDog = Role("小狗");
        data.prefMonkey = Role("小猴");
        ResturantManager manager = Obj("ResturantManager", 0, 0).AddComponent<ResturantManager>();
        manager.listSeats.Add(Obj("Seat1", 10, -3));
        manager.listSeats.Add(Obj("Seat2", 20, -3));
        manager.boneCatWaiter = Bone("CatWaiter", Obj("Waiter", -4, -2));
        manager.objMenu = Obj("Menu", 0, 0);
        ResturantMenu menu = manager.objMenu.AddComponent<ResturantMenu>();
        menu.book = Bone("Book", manager.objMenu);
        menu.btnOpenPage = Obj("BtnOpen", 0, 0, manager.objMenu).AddComponent<Button>();
        menu.nextPageName = new[] { "翻页1" };
        menu.previousPageName = new[] { "回翻1" };
        menu.objDishPages = new[] { Obj("DishPage1", 0, 0, manager.objMenu) };
        // The page and the menu both start inactive, and Main's exit code needs the menu active,
        // so the game's own flow has to open it.
        menu.objDishPages[0].SetActive(false);
        manager.objMenu.SetActive(false);
    }

    static void RunUntil(Func<bool> done, string what)
    {
        // done is checked before each frame and once more after the loop, so a condition met on
        // frame 3000 still passes; otherwise this throws with the waited-for text.
        for (int i = 0; i < 3000 && !done(); i++) Host.RunFrames(1);
        if (!done()) throw new Exception("timed out waiting for " + what);
    }

    static int Main()
    {
        Host.Reset();
        Host.RegisterScene("餐馆内部", Restaurant);
        Host.BuildScene(Title);

        CustumerAnimation walker = null;
        // walker is assigned inside the test; customers are born at x = ±12, so |x| < 8 holds once
        // one has walked more than 4 units in from either side.
        RunUntil(() => (walker = UnityEngine.Object.FindObjectOfType<CustumerAnimation>()) != null
            && Mathf.Abs(walker.transform.position.x) < 8, "a customer to walk in");
        Host.Tap(walker.objTouch.transform.position);
        RunUntil(() => Host.CurrentScene == "餐馆内部", "the restaurant");
        Host.RunFrames(1);

        ResturantRole role = Singleton<ResturantRole>.Instance;
        Host.Tap(role.transform.position);
        Host.RunSeconds(5.2f);
        Host.Tap(role.transform.position);
        Host.RunSeconds(2.2f);

        GameObject menu = Singleton<ResturantManager>.Instance.objMenu;
        Console.WriteLine("---- the game's log ----");
        foreach (string line in Host.Log) Console.WriteLine(line);
        Console.WriteLine("customer: " + Singleton<DataManager>.Instance.GetGameData().roleName
            + ", menu open: " + menu.activeSelf + ", page 1 shown: " + GameObject.Find("DishPage1") + ", Android calls: " + string.Join(" ", Host.AndroidCalls));
        return menu.activeSelf && Host.Errors.Count == 0 ? 0 : 1;
    }
}
