/*
 * Runs a one-time tutorial for the gun. On first run it highlights objGun and shows a finger one
 * unit to its right, and GunFollow calls CloseTips on the first grab; otherwise CloseTips runs at
 * once. CloseTips hides the helpers and text, clears firstRun and saves runKillFruits so later
 * starts skip it.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillFruitsTips : Singleton<KillFruitsTips>
{
    public GameObject objGun;
    public Text textTips;
    public bool firstRun;

    void Start()
    {
        Debug.Log("检测是否第一次运行消灭水果");
        if (PlayerPrefs.HasKey("runKillFruits"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runKillFruits") == "true" ? false : true;

            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("拖动炮台对准水果射击");
            firstRun = true;
            Singleton<LightPos>.Instance.Show(objGun.transform.position);
            Singleton<TipsFinger>.Instance.Show(objGun.transform.position + Vector3.right);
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
        textTips.enabled = false;
        firstRun = false;
        PlayerPrefs.SetString("runKillFruits", "true");
    }


}
