using UnityEngine;

/// <summary>
/// Result panels of the small games.
/// </summary>
public class SmallGameUI : Singleton<SmallGameUI>
{
    public GameObject objSuccess;
    public GameObject objFail;
    //结果面板上的下一步按钮
    public GameObject objNext;

    void Awake()
    {
        // 没有摆在场景里时用空物体代替
        if (objNext == null)
        {
            objNext = new GameObject("Next");
        }
    }

    /// <summary>
    /// 显示成功面板
    /// </summary>
    public void Success()
    {
        if (objSuccess != null)
        {
            objSuccess.SetActive(true);
        }
    }

    /// <summary>
    /// 显示失败面板
    /// </summary>
    public void Fail()
    {
        if (objFail != null)
        {
            objFail.SetActive(true);
        }
    }
}
