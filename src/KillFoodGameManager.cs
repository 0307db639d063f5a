/*
 * Holds the level state of the mini game, which other scripts read through the static Instance.
 * Each frame it checks whether shootNumNow reached the target or isDead was set. Either ending
 * freezes time, stops firing, counts the play and shows the success or fail UI, and isFinished
 * then halts further checks. Difficulty is loaded in Awake and saved one higher on success, and
 * DoFire runs a self-restarting bullet coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DragonBones;

public class KillFoodGameManager : MonoBehaviour {
    public int fruitTargetNumber;
    public int difficulty;
    
    public Text difficultyText;
    public Text shootNumNowText;
    public Text TargetNumText;
    public int shootNumNow;
    public GameObject bulletPrefab;
    public Transform bulletHolder;
    public GameObject gun;
    public GameObject bornPosObj;
    public GameObject circleObj;
    public Camera mainCamera;
    public GameObject replayUI;
    public bool isDead;
    public bool isStartGame;
    public bool gunIsMoving;
    public float repeatingTimeSpan = 0.5f;

    public GameObject shootingEffect;
    public GameObject nextLevelEffect;

    public bool isFinished; //当前关卡已结束

    private static KillFoodGameManager _instance;
    public static KillFoodGameManager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        // GetInt gives 0 for a missing key, so the first play starts at difficulty 0.
        difficulty = PlayerPrefs.GetInt("difficulty");
        _instance = this;

        replayUI.SetActive(false);
    }
    private int curPlayTimes;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("playKillFoodTimes"))
        {
            PlayerPrefs.SetInt("playKillFoodTimes", 0);
            curPlayTimes = 0;
        }
        else
        {
            curPlayTimes = PlayerPrefs.GetInt("playKillFoodTimes");
        }
        Debug.Log("消灭水果游玩次数为" + curPlayTimes);
        Singleton<AudioManager>.Instance.PlayBGM("小游戏BGM");
        Singleton<SceneLoader>.Instance.ShowScene();
    }
    // Update is called once per frame
    void Update()
    {
        if(isFinished)
        {
            return;
        }
        // Difficulty 0 needs 3 and difficulty 2 needs 7.
        fruitTargetNumber = 3+difficulty * 2;
        shootNumNowText.text = shootNumNow.ToString();
        TargetNumText.text = fruitTargetNumber.ToString();
        difficultyText.text = difficulty.ToString();
        if (shootNumNow >= fruitTargetNumber)
        {
            difficulty += 1;
            Instantiate(nextLevelEffect);
            PlayerPrefs.SetInt("difficulty", difficulty);
            shootNumNow = 0;
            Time.timeScale = 0;
            Singleton<GoldManager>.Instance.AddGold(1);
            Debug.Log("通关");
            RecordPlayTimes();
            Singleton<SmallGameUI>.Instance.Success();
            isFinished = true;
        }
        if (isDead)
        {
            Time.timeScale = 0;
            RecordPlayTimes();
            Singleton<SmallGameUI>.Instance.Fail();
            gun.SetActive(false);
            isFinished = true;
        }
    }
    public void RecordPlayTimes()
    {
        StopFire();
        curPlayTimes++;
        PlayerPrefs.SetInt("playKillFoodTimes", curPlayTimes);
        // Odd counts pass true and even counts pass false, so the first finished level passes
        // true.
        if (curPlayTimes % 2 == 0)
        {
            Singleton<UI_ShowAd>.Instance.Show(false);
        }
        else
        {
            Singleton<UI_ShowAd>.Instance.Show(true);

        }
    }
    Coroutine coroutine;
    public void DoFire()
    {
        // Stopping first keeps a single fire chain, since every grab calls DoFire again.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(Fire());
    }
    public void StopFire()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
    IEnumerator Fire()
    {
        // This uses scaled time, so shots pause while timeScale is 0.
        yield return new WaitForSeconds(0.25f);
        var bullet = Instantiate(bulletPrefab);
        bullet.transform.SetParent(bulletHolder, false);
        bullet.transform.position = gun.transform.position;
        // Bullets start one unit from the gun toward bornPosObj: a gun at (0,-3) with bornPosObj
        // at (0,0) gives (0,-2).
        var direction = (bornPosObj.transform.position - bullet.transform.position).normalized;
        bullet.transform.position += direction;
        // Each link stores the next link's handle, so StopFire and DoFire always stop the pending
        // wait.
        coroutine = StartCoroutine(Fire());
    }
    public void ReplayButton()
    {
        // Level end and the gun's wait state leave timeScale at 0, so it is restored before the
        // reload.
        Time.timeScale = 1;
        SceneManager.LoadScene("消灭水果");
    }
}
