using UnityEngine;

/// <summary>
/// Draws the brushed rice: while enabled, leaves a mark wherever the brush moves to.
/// </summary>
public class DrawMask : Singleton<DrawMask>
{
    public GameObject prefMask;
    bool isAble;
    Vector3 lastPos;

    void Update()
    {
        if (!isAble || prefMask == null)
        {
            return;
        }
        Vector3 brushPos = Singleton<BrushColliderManager>.Instance.objBrush.transform.position;
        if (brushPos == lastPos)
        {
            return;
        }
        lastPos = brushPos;
        GameObject obj = Instantiate(prefMask);
        obj.transform.SetParent(transform);
        obj.transform.position = brushPos;
    }

    /// <summary>
    /// 开关绘制
    /// </summary>
    public void SetAble(bool able)
    {
        isAble = able;
    }
}
