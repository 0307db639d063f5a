using System.Collections.Generic;

[System.Serializable]
public class Dish
{
    public string name;
    public bool isLock;
    /// <summary>
    /// 需要的鱼的名字
    /// </summary>
    public List<string> listFishes = new List<string>();
    /// <summary>
    /// 当前阶段
    /// </summary>
    public int curPhase;
    /// <summary>
    /// 阶段总数，和菜单上这道菜的flowNames一样多
    /// </summary>
    public int maxPhase;
}
