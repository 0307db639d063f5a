/*
 * Shows a cutting hint on first run and schedules CloseTips through WaitToDoSomething with a delay
 * of 2. On later runs it hides the hint at once. CloseTips disables textTips and objTips and saves
 * runCutFood, so later starts skip the hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutFoodTips : MonoBehaviour
{
    public Text textTips;
    public GameObject objTips;
    public bool firstRun;

    void Start()
    {
        Debug.Log("检测是否第一次运行切食物");
        if (PlayerPrefs.HasKey("runCutFood"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runCutFood") == "true" ? false : true;
            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("按住刀不放开上下拖动来切东西");
            firstRun = true;
            Singleton<WaitToDoSomething>.Instance.DoThis(2f, CloseTips);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CloseTips()
    {
        textTips.enabled = false;
        objTips.SetActive(false);
        // firstRun ends up true on both paths.
        firstRun = true;
        PlayerPrefs.SetString("runCutFood", "true");
    }
}
