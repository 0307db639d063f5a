using UnityEngine;

/// <summary>
/// The tutorials' spotlight.
/// </summary>
public class LightPos : Singleton<LightPos>
{
    public GameObject objLight;

    /// <summary>
    /// 在这个位置显示聚光
    /// </summary>
    public void Show(Vector3 position)
    {
        transform.position = position;
        if (objLight != null)
        {
            objLight.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭聚光
    /// </summary>
    public void Close()
    {
        if (objLight != null)
        {
            objLight.SetActive(false);
        }
    }
}
