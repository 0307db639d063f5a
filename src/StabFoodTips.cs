/*
 * Runs a one-time tutorial stored under runRoast. On first run it highlights objDests[0] and shows
 * a finger one unit to its right, then closes on the next mouse press anywhere. On later runs it
 * destroys that object and closes at once. CloseTips hides the helpers and text, clears firstRun
 * and saves the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class StabFoodTips : MonoBehaviour
{
    public Text textTips;
    public bool firstRun;
    public GameObject[] objDests;
    int curIndex;

    void Start()
    {
        Debug.Log("检测是否第一次运行串烧烤");
        if (PlayerPrefs.HasKey("runRoast"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runRoast") == "true" ? false : true;
            Object.DestroyObject(objDests[curIndex]);
            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("点击屏幕用木棍刺中你喜欢的食物");
            firstRun = true;
            Singleton<LightPos>.Instance.Show(objDests[curIndex].transform.position);
            Singleton<TipsFinger>.Instance.Show(objDests[curIndex].transform.position + Vector3.right);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the tips are closed, firstRun is false and clicks are ignored.
        if (!firstRun)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            CloseTips();
        }
    }

    public void CloseTips()
    {
        Singleton<LightPos>.Instance.Close();
        Singleton<TipsFinger>.Instance.Close();
        textTips.enabled = false;
        firstRun = false;
        PlayerPrefs.SetString("runRoast", "true");
    }
}
