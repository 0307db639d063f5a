/*
 * Holds one GameData in memory, which GetGameData loads lazily from the PlayerPrefs string under
 * the key GameData and Save writes back whole as Newtonsoft JSON. Every public setter goes through
 * GetGameData, changes a field or a list, and saves at once, so callers never have to load first.
 * Dishes and fish are looked up by name, and InitDish seeds its six dishes only into an empty
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Keeps the saved game as JSON in PlayerPrefs; read back on first use and written on every change.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    const string saveKey = "GameData";
    GameData gameData;

    /// <summary>
    /// 获取存档
    /// </summary>
    public GameData GetGameData()
    {
        if (gameData == null)
        {
            // A missing key gives the empty string, which starts a fresh GameData instead of being
            // parsed.
            string json = PlayerPrefs.GetString(saveKey, "");
            gameData = json == "" ? new GameData() : JsonConvert.DeserializeObject<GameData>(json);
        }
        return gameData;
    }

    void Save()
    {
        PlayerPrefs.SetString(saveKey, JsonConvert.SerializeObject(GetGameData()));
    }

    public void SaveSelectRole(string roleName)
    {
        GetGameData().roleName = roleName;
        Save();
    }

    public void SaveSelectDish(string dishName)
    {
        GetGameData().selectDishName = dishName;
        Save();
    }

    public void SaveMainFish(string fishName)
    {
        GetGameData().mainFish = fishName;
        Save();
    }

    public void SaveGameState(GameState gameState)
    {
        GetGameData().gameState = gameState;
        Save();
    }

    /// <summary>
    /// 保存角色位置，旋转存为欧拉角
    /// </summary>
    public void SaveRoleTransform(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        GameData data = GetGameData();
        data.rolePos = ToData(position);
        data.roleScale = ToData(scale);
        // Stored as Euler angles, so a quarter turn about y saves as (0, 90, 0) and
        // Quaternion.Euler turns it back.
        data.roleRotate = ToData(rotation.eulerAngles);
        Save();
    }

    Vector3Data ToData(Vector3 v)
    {
        return new Vector3Data { x = v.x, y = v.y, z = v.z };
    }

    public void AddPlayTimes(int times)
    {
        GetGameData().playGameTimes += times;
        Save();
    }

    /// <summary>
    /// 累加这份菜的制作时间和限定时间
    /// </summary>
    public void SaveMakeTimeAndAllTime(float makeTime, float allTime)
    {
        GameData data = GetGameData();
        // These values add up rather than replace: dishes of 20 and 30 seconds leave makeTime at
        // 50 until InitMakeTimeAndAllTime sets both to zero.
        data.makeTime += makeTime;
        data.allTime += allTime;
        Save();
    }

    public void InitMakeTimeAndAllTime()
    {
        GameData data = GetGameData();
        data.makeTime = 0;
        data.allTime = 0;
        Save();
    }

    /// <summary>
    /// 没有菜品数据时创建
    /// </summary>
    public void InitDish()
    {
        if (GetGameData().listDishes.Count > 0)
        {
            return;
        }
        // AddDish does not save, so all six entries are written by the single Save below; 拉面
        // passes no fish, so its listFishes stays empty.
        AddDish("虾生寿司", 3, "虾");
        AddDish("鱿鱼寿司", 3, "鱿鱼");
        AddDish("金枪鱼寿司", 3, "金枪鱼");
        AddDish("拉面", 3);
        AddDish("金枪鱼芒果青瓜卷寿司", 3, "金枪鱼");
        AddDish("三文鱼牛油果青瓜卷寿司", 3, "三文鱼");
        Save();
    }

    void AddDish(string dishName, int maxPhase, params string[] fishes)
    {
        Dish dish = new Dish();
        dish.name = dishName;
        dish.maxPhase = maxPhase;
        dish.listFishes.AddRange(fishes);
        GetGameData().listDishes.Add(dish);
    }

    public Dish GetDishData(string dishName)
    {
        return GetGameData().listDishes.Find(d => d.name == dishName);
    }

    public void UpdateDishData(Dish dish)
    {
        List<Dish> listDishes = GetGameData().listDishes;
        // The dish must already be in the list: FindIndex gives -1 for an unknown name and the
        // indexer then throws.
        listDishes[listDishes.FindIndex(d => d.name == dish.name)] = dish;
        Save();
    }

    /// <summary>
    /// 菜品回到第一个阶段
    /// </summary>
    public void InitDishPhase(string dishName)
    {
        GetDishData(dishName).curPhase = 0;
        Save();
    }

    /// <summary>
    /// 获取鱼的库存，没抓到过为0
    /// </summary>
    public FishData GetFishData(string fishName)
    {
        List<FishData> listFishData = GetGameData().listFishData;
        FishData fishData = listFishData.Find(f => f.name == fishName);
        // A fish not seen before is added with number 0 but not saved here; it reaches PlayerPrefs
        // with the next Save.
        if (fishData == null)
        {
            fishData = new FishData();
            fishData.name = fishName;
            listFishData.Add(fishData);
        }
        return fishData;
    }

    /// <summary>
    /// 增减鱼的库存
    /// </summary>
    public void RequireFish(string fishName, int num)
    {
        // A negative num takes stock away with no lower bound, so a stock of 1 with num -2 leaves
        // -1.
        GetFishData(fishName).number += num;
        Save();
    }
}
