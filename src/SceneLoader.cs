using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen while a scene loads; the loaded scene's first script uncovers it. Kept across
/// scene loads.
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
    //遮住屏幕的界面
    public GameObject objCover;
    //加载动画
    public GameObject objLoading;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 遮住屏幕并加载场景
    /// </summary>
    public void LoadScene(string sceneName, bool isCover, bool isShowLoading)
    {
        SetShow(objCover, isCover);
        SetShow(objLoading, isShowLoading);
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// 场景准备好了，显示出来
    /// </summary>
    public void ShowScene()
    {
        SetShow(objCover, false);
        SetShow(objLoading, false);
    }

    void SetShow(GameObject obj, bool isShow)
    {
        if (obj != null)
        {
            obj.SetActive(isShow);
        }
    }
}
