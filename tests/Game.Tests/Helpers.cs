using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What every scene a test builds shares: a fresh engine, the main camera, and plain objects.</summary>
public abstract class GameTest
{
    protected GameTest() { Host.Reset(); }

    protected static Camera MainCamera()
    {
        GameObject go = Obj("Main Camera", 0, 0);
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>A plain object at (x, y); a child of parent when given (a prefab's child is part of the prefab).</summary>
    protected static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = new Vector3(x, y, go.transform.position.z);
        return go;
    }

    /// <summary>An object with a box collider of that size, a trigger unless told otherwise.</summary>
    protected static GameObject Box(string name, float x, float y, float w = 1, float h = 1, bool trigger = true, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return go;
    }

    protected static Sprite NewSprite(int width = 100, int height = 100)
    {
        return Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    protected static SpriteRenderer SpriteOn(GameObject go, int width = 100, int height = 100)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = NewSprite(width, height);
        return sr;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    protected static GameObject[] Objs(string prefix, int count, float x0 = 0, float dx = 2, float y = 0)
    {
        return Enumerable.Range(0, count).Select(i => Obj(prefix + i, x0 + i * dx, y)).ToArray();
    }

    /// <summary>The dish table made and that dish ordered, as the restaurant leaves them before a stage loads.</summary>
    protected static void Order(string dish)
    {
        Singleton<DataManager>.Instance.InitDish();
        Singleton<DataManager>.Instance.SaveSelectDish(dish);
    }

    /// <summary>The stage's time is recorded, the dish moves on a stage and the restaurant loads.</summary>
    protected static void StageFinished(string dish)
    {
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDishData(dish).curPhase);
        Assert.True(Singleton<DataManager>.Instance.GetGameData().makeTime > 0);
        NoErrors();
    }

    protected static void NoErrors() { Assert.Equal(new string[0], Host.Errors.ToArray()); }
}
