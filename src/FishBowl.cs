using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The restaurant's fish bowl; highlights the fish a dish lacks and makes the first of them the
/// next fishing round's goal.
/// </summary>
public class FishBowl : Singleton<FishBowl>
{
    public GameObject objBowl;
    //高亮物体，名字和鱼的名字相同
    public GameObject[] objHighlights = new GameObject[0];

    /// <summary>
    /// 显示鱼缸
    /// </summary>
    public void Show()
    {
        if (objBowl != null)
        {
            objBowl.SetActive(true);
        }
    }

    /// <summary>
    /// 高亮缺少的鱼，第一条作为下次钓鱼的目标
    /// </summary>
    public void HighlightFish(List<FishData> listFishes)
    {
        foreach (GameObject objHighlight in objHighlights)
        {
            objHighlight.SetActive(listFishes.Exists(f => f.name == objHighlight.name));
        }
        Singleton<DataManager>.Instance.SaveMainFish(listFishes[0].name);
    }
}
