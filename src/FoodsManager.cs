/*
 * Spawns food prefabs picked at random as children of this object and tracks the live Food list.
 * It passes roast-phase advances and collider shutdown on to every listed food. It also raises
 * eventForkFinished, which launched food listens to. Start spawns four foods and starts the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FoodsManager : Singleton<FoodsManager>
{
    public GameObject[] prefFoods;
    public event EventHandler eventForkFinished;

    int allFoodCount;
    List<Food> listFood = new List<Food>();
    // Use this for initialization
    void Start()
    {
        for(int i = 0;i < 4; ++i)
        {
            MakeFood();
        }
        Singleton<SushiMakeTimer>.Instance.StartTimer();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void MakeFood()
    {
        // The integer Random.Range excludes its maximum, so any prefab index can be chosen.
        int idx = UnityEngine.Random.Range(0, prefFoods.Length);
        GameObject obj = GameObject.Instantiate(prefFoods[idx]);
        obj.transform.SetParent(transform, false);
        listFood.Add(obj.GetComponent<Food>());

    }
    public void NextRoastPhase()
    {
        Debug.Log(listFood.Count);
        foreach(var v in listFood)
        {
            v.NextRoastPhase();
        }
    }
    public void RemoveFood(Food food)
    {
        listFood.Remove(food);
    }
    public void ForkFinished()
    {
        // An event with no subscribers is null, so this check keeps Invoke from running on
        // nothing.
        if (null != eventForkFinished)
            eventForkFinished.Invoke(this, EventArgs.Empty);
    }
    public void RemoveCollider()
    {
        foreach(var v in listFood)
        {
            v.transform.GetComponent<CircleCollider2D>().enabled = false;
        }
    }
}
