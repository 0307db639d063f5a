using UnityEngine;

/// <summary>
/// The player's gold, saved in PlayerPrefs.
/// </summary>
public class GoldManager : Singleton<GoldManager>
{
    /// <summary>
    /// 增加金币并保存
    /// </summary>
    public void AddGold(int num)
    {
        PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold", 0) + num);
    }
}
