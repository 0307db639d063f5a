using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class ResturantManager : Singleton<ResturantManager>
{
    public List<GameObject> listSeats = new List<GameObject>();
    public UnityArmatureComponent boneCatWaiter;
    public GameObject objMenu;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 随机获取一个位置来，获取后移除当前位置
    /// </summary>
    /// <returns></returns>
    public GameObject GetRandomSeat()
    {
        // Each seat is handed out once; calling this with no seats left throws on the empty list.
        int index = UnityEngine.Random.Range(0, listSeats.Count);
        GameObject obj = listSeats[index];
        listSeats.RemoveAt(index);
        return obj;
    }


    /// <summary>
    /// 显示菜单
    /// </summary>
    public void ShowMenu()
    {
        objMenu.SetActive(true);
    }

    public void CloseMenu()
    {
        objMenu.SetActive(false);
    }
    /// <summary>
    /// 猫经理欢迎
    /// </summary>
    public void PlayWelcome()
    {
        // Plays the welcome once.
        boneCatWaiter.animation.Play("Welcome", 1);
    }
}
