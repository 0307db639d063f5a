/*
 * Shows the first-run fishing tutorial and records that it has been seen. Start checks the
 * runFishing key in PlayerPrefs: if the key is present the tips close at once, otherwise the
 * highlight and finger point at the first target. CloseTips hides every tip element, clears
 * firstRun and writes the key, so later runs skip the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishTips : Singleton<FishTips>
{
    public Text textTips;
    public bool firstRun = false;
    public GameObject objFinger;

    public GameObject[] objDests;
    int curIndex;

    // Use this for initialization
    void Start()
    {
        Debug.Log("检测是否第一次运行钓鱼");

        if (PlayerPrefs.HasKey("runFishing"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runFishing") ==  "true"? false : true;
            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("点击屏幕不放的时间控制鱼线的长度");

            firstRun = true;
            Singleton<LightPos>.Instance.Show(objDests[curIndex].transform.position);
            objFinger.SetActive(true);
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
        objFinger.SetActive(false);
        firstRun = false;

        PlayerPrefs.SetString("runFishing", "true");
    }
}
