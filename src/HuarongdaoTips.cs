/*
 * Runs a one-time drag tutorial stored under runHuarongdao. On first run it highlights a
 * destination and shows direction arrows across it; otherwise CloseTips runs at once, hiding the
 * highlight, finger, arrow helpers and text, clearing firstRun and saving the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class HuarongdaoTips : Singleton<HuarongdaoTips>
{
    public Text textTips;
    public bool firstRun;
    public GameObject[] objDests;
    /// <summary>
    /// Never assigned, so objDests[0] is always used.
    /// </summary>
    int curIndex;

    void Start()
    {
        Debug.Log("检测是否第一次运行华容道");
        if (PlayerPrefs.HasKey("runHuarongdao"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runHuarongdao") == "true" ? false : true;

            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("拖动寿司上下左右移动");
            firstRun = true;
            Singleton<LightPos>.Instance.Show(objDests[curIndex].transform.position);
            var offsetDir = new Vector2(-5.4f, 0);

            var offsetDir2 = new Vector2(5.4f, 0);
            // The arrows span 5.4 units on each side: a target at (1,2) gives (-4.4,2) to (6.4,2).
            Singleton<TipsDirection>.Instance.Show(objDests[curIndex].transform.position + (Vector3)offsetDir, objDests[curIndex].transform.position + (Vector3)offsetDir2);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void CloseTips()
    {
        Singleton<LightPos>.Instance.Close();
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Close();
        textTips.enabled = false;
        firstRun = false;
        PlayerPrefs.SetString("runHuarongdao", "true");
    }


}
