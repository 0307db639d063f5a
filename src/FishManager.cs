/*
 * Runs a timed fishing round. Start picks the stored main fish, spawns one fish per entry of
 * prefFishes and registers a countdown of maxTime that calls TimeOut. Update mirrors the remaining
 * time on screen, and IsMainFish counts catches of any listed main fish. MakeFish spawns a fish at
 * a random birth point and favours the main fish when one was chosen. TimeOut persists the play
 * count in PlayerPrefs and picks the ad layout from whether that count is odd or even.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishManager :Singleton<FishManager>
{
    public GameObject[] prefFishes;
    public GameObject[] bornPoses;
    public MainFishData[] mainFishData;
    public Text textTime;
    public Text textGrade;
    public Image fishImg;

    public GameObject objResult;
    public GameObject objTip;
    public float maxTime = 60;

    GameObject prefMainFish;

    float curTime;
    /// <summary>
    /// Catches counted by IsMainFish, shown as X followed by this number.
    /// </summary>
    int curFishCount;
    /// <summary>
    /// Running total of spawned fish, used to give each instance a unique name suffix.
    /// </summary>
    int allFishCount;

    int curPlayTimes;


    // Use this for initialization
    void Start()
    {

        prefMainFish = null;
        fishImg.GetComponent<Animator>().enabled = false;
        fishImg.enabled = false;
        textGrade.gameObject.SetActive(false);
        string mainFish = Singleton<DataManager>.Instance.GetGameData().mainFish;
        // Only the first entry whose name equals the stored main fish is used. With no match,
        // prefMainFish stays null and the image and grade text stay hidden.
        foreach (var data in mainFishData)
        {
            if (data.mainFishName == mainFish)
            {
                prefMainFish = data.prefObj;
                fishImg.enabled = true;
                textGrade.gameObject.SetActive(true);
                fishImg.sprite = data.sprite;
                fishImg.SetNativeSize();
                fishImg.GetComponent<Animator>().enabled = true;
                Singleton<SmallGameUI>.Instance.objNext.SetActive(false);
                break;
            }
        }

        curTime = maxTime;
        textGrade.text = "X" + curFishCount;
        textTime.text = "00:00";

        // As many fish spawn as there are prefabs, each drawn at random: 5 prefabs give 5 fish.
        for (int i = 0; i < prefFishes.Length; i++)
        {
            MakeFish();
        }

        Singleton<CountTimer>.Instance.AddTimer("总时间", maxTime, TimeOut);

        objResult.SetActive(false);

        // A missing key is written as 0, so this round and later ones start counting from zero.
        if (PlayerPrefs.HasKey("playFishingTimes") == false)
        {
            PlayerPrefs.SetInt("playFishingTimes", 0);
            curPlayTimes = 0;
        }
        else
        {
            curPlayTimes = PlayerPrefs.GetInt("playFishingTimes");
        }
        Debug.Log("钓鱼游玩次数为" + curPlayTimes);


        Singleton<AudioManager>.Instance.PlayBGM("小游戏BGM");
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {
        curTime -= Time.deltaTime;
        if (curTime <= 0) curTime = 0;

        // Splits the remaining time into digits. For 75.4 seconds, minutes is 1 and seconds is 15,
        // giving minutes1 0, minutes 1, seconds1 1 and seconds 5, shown as 01:15.
        int minutes = (int)curTime / 60;
        int minutes1 = minutes / 10;

        int seconds = (int)curTime - minutes * 60;
        int seconds1 = seconds / 10;

        minutes -= minutes1 * 10;
        seconds -= seconds1 * 10;
        textTime.text = minutes1 + "" + minutes + ":" + seconds1 + "" + seconds;
    }

    public void TimeOut()
    {   
        curPlayTimes++;
        PlayerPrefs.SetInt("playFishingTimes", curPlayTimes);

        if (Singleton<FishTips>.Instance != null && Singleton<FishTips>.Instance.firstRun == true)
        {
            Debug.Log("这里播放语音开始吧");
            Singleton<FishTips>.Instance.CloseTips();
        }
        // The check uses the count after the increment. The first timeout (count 1) hides the
        // new-game button, and the second shows it.
        if (curPlayTimes % 2 == 0)
        {
            Singleton<UI_ShowAd>.Instance.Show(hideNewGame: false);
        }
        else
        {
            Singleton<UI_ShowAd>.Instance.Show(hideNewGame: true);
        }
            Singleton<SmallGameUI>.Instance.Success();
    }

    public bool IsMainFish(string fishName)
    {
        // Matches against every entry, not only the chosen main fish, and raises the on-screen
        // count on a match.
        foreach (var data in mainFishData)
        {
            if (data.mainFishName == fishName)
            {
                curFishCount++;
                textGrade.text = "X" + curFishCount;
                return true;
            }
        }
        return false;
    }

    public void AddFish(GameObject obj)
    {
    }

    public void MakeFish()
    {
        allFishCount++;
        GameObject prefFish = null;

        if (prefMainFish != null)
        {
            // Integer Random.Range excludes the top value, so rate runs from 0 to 9. Values 4 to 9
            // pick the main fish, six chances in ten.
            int rate = Random.Range(0, 10);
            if (rate > 3)
            {
                prefFish = prefMainFish;
            }
            else
            {
                int index = Random.Range(0, prefFishes.Length);
                prefFish = prefFishes[index];
            }            
        }
        else
        {
            int index = Random.Range(0, prefFishes.Length);
            prefFish = prefFishes[index];
        }

        GameObject item = Instantiate(prefFish);
        item.transform.SetParent(transform, false);
        item.name = prefFish.name + allFishCount;

        // The AIFish gets the prefab's plain name, without the counter suffix, before Init runs.
        item.GetComponent<AIFish>().fishName = prefFish.name;
        item.GetComponent<AIFish>().Init();

        int index1 = Random.Range(0, bornPoses.Length);
        Vector3 pos = bornPoses[index1].transform.position;
        // Integer Random.Range(-1, 1) yields -1 or 0, so a fish starts at its birth point or one
        // unit below it.
        Vector3 offset = new Vector3(0, Random.Range(-1, 1), 0);
        item.transform.position = pos + offset;
    }
}
