/*
 * Plain data that DataManager writes to PlayerPrefs as JSON; Vector3Data holds a vector as three
 * floats.
 */
using System.Collections.Generic;

/// <summary>
/// 可以存成JSON的三维坐标
/// </summary>
[System.Serializable]
public struct Vector3Data
{
    public float x;
    public float y;
    public float z;
}

/// <summary>
/// 存档数据
/// </summary>
[System.Serializable]
public class GameData
{
    public string roleName;
    public string selectDishName;
    public string mainFish;
    public GameState gameState;
    public Vector3Data rolePos;
    public Vector3Data roleScale;
    /// <summary>
    /// 欧拉角
    /// </summary>
    public Vector3Data roleRotate;
    public float makeTime;
    public float allTime;
    public int playGameTimes;
    /// <summary>
    /// These lists start empty, so a new GameData, and JSON that leaves them out, both give empty
    /// lists rather than null.
    /// </summary>
    public List<Dish> listDishes = new List<Dish>();
    public List<FishData> listFishData = new List<FishData>();
}
