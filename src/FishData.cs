[System.Serializable]
public class FishData
{
    public string name;
    /// <summary>
    /// 库存数量
    /// </summary>
    public int number;
}
