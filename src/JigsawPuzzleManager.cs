/*
 * Tracks progress of the food-matching puzzle and drives its ending. Food pieces raise matchedNum
 * and bottles raise finishBottle, and Update polls both each frame. After six matches it shows the
 * first bottle, after one finished bottle it swaps to the second, and after two it hides both,
 * stops the timer and calls GameFinished two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JigsawPuzzleManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance() returns the most recently awakened manager and is null before
    /// that.
    /// </summary>
    private static JigsawPuzzleManager _instance;

    public GameObject congHuaBottle;
    public GameObject yuMiBottle;
    public int matchedNum;
    public int finishBottle;
    private int needToMatchedNum = 6;

    /// <summary>
    /// Shared top sorting order. Dragged pieces and spawned decorations each take this value plus
    /// one and store the result back.
    /// </summary>
    public int orderInLayer = 2;

    bool finished = false;


    // Update is called once per frame
    void Update()
    {
        if (finished == true)
        {
            return;
        }
        if (matchedNum >= needToMatchedNum)
        {
            congHuaBottle.SetActive(true);
        }

        if (finishBottle == 1)
        {
            congHuaBottle.SetActive(false);
            yuMiBottle.SetActive(true);
        }

        if (finishBottle == 2)
        {
            congHuaBottle.SetActive(false);
            yuMiBottle.SetActive(false);
            // finished is set first, so Update returns early on later frames and never starts a
            // second coroutine.
            finished = true;
            Debug.Log("完成");
            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();
            StartCoroutine(WaitForAnimation(2));

        }

    }

    public static JigsawPuzzleManager Instance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        congHuaBottle.SetActive(false);
        yuMiBottle.SetActive(false);
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    IEnumerator WaitForAnimation(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Singleton<GameManager>.Instance.GameFinished();
    }


}
