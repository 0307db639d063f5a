/*
 * Spawns random fruit prefabs on bornPos in waves that keep scheduling themselves. ShowFruits
 * starts a chain with no delay, and each wave reads the difficulty from KillFoodGameManager to
 * pick the next count and wait. Awake stores a static instance for other scripts.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class FruitsManager : MonoBehaviour {
    enum FruitsState
    {
        wait,
        create
    }
    FruitsState fruitsState;
    public GameObject[] fruitPrefabs;
    public GameObject player;
    public GameObject circle;
    private int minCreateNum;
    private int maxCreateNum; 
    public Vector3 circleScale;
    public Transform bornPos;
    private static FruitsManager _instance;

    public static FruitsManager Instance()
    {
        return _instance;
    }
    private void Awake()
    {
        _instance = this;
    }

    public void ShowFruits()
    {
        // Integer Random.Range excludes its maximum, so this gives 1 or 2; every call starts a
        // separate chain.
        int createFruitsNum = Random.Range(1, 3);
        StartCoroutine(CreateFruits(createFruitsNum, 0));
    }
    
    IEnumerator CreateFruits(int createNum,float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i<createNum; i++)
        {
            var index = Random.Range(0, fruitPrefabs.Length);
            var go = Instantiate(fruitPrefabs[index]);
            go.transform.SetParent(bornPos, false);
            go.transform.localScale = new Vector3(0.8f, 0.8f, 0);
            // Overrides the prefab's local offset under bornPos.
            go.transform.position = bornPos.position;
            go.transform.Rotate(0, 0, Random.Range(0, 360));
        }
        if (KillFoodGameManager.Instance().difficulty <= 4)
        {
            minCreateNum = 1;
            maxCreateNum = KillFoodGameManager.Instance().difficulty;
            waitTime = Random.Range(2f, 4f);
        }
        else
        {
            minCreateNum = 1;
            maxCreateNum = 4;
            waitTime = Random.Range(1.3f, 2f);
        }
        // The maximum is exclusive: difficulty 3 gives 1 or 2 fruits, and above 4 gives 1 to 3.
        var createNumber = Random.Range(minCreateNum, maxCreateNum); 
        StartCoroutine(CreateFruits(createNumber, waitTime));

    }
}
