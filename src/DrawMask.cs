using UnityEngine;

/// <summary>
/// Draws the brushed rice: while enabled, leaves a mark where the brush is each frame.
/// </summary>
public class DrawMask : Singleton<DrawMask>
{
    public GameObject prefMask;
    bool isAble;

    void Update()
    {
        if (!isAble || prefMask == null)
        {
            return;
        }
        GameObject obj = Instantiate(prefMask);
        obj.transform.SetParent(transform);
        obj.transform.position = Singleton<BrushColliderManager>.Instance.objBrush.transform.position;
    }

    /// <summary>
    /// 开关绘制
    /// </summary>
    public void SetAble(bool able)
    {
        isAble = able;
    }
}
