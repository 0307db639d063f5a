/*
 * On scene start, spawns the role prefab that matches the role name saved in the game data, hands
 * it to the restaurant camera to follow, then asks SceneLoader to show the scene.
 */
using UnityEngine;

public class ResturantData : MonoBehaviour
{
    public GameObject prefDog;
    public GameObject prefMonkey;
    public GameObject prefDeer;
    public GameObject prefRaccoon;
    public GameObject prefRabbit;
    // Use this for initialization
    void Start()
    {
        // Each case instantiates one prefab at its default position. A name that matches no case
        // spawns nothing and leaves the camera waiting, but ShowScene still runs.
        switch (Singleton<DataManager>.Instance.GetGameData().roleName)
        {
            case "小狗":
                GameObject objDog = Instantiate(prefDog);
                Singleton<ResturantCamera>.Instance.Follow(objDog);
                break;
            case "小猴":
                GameObject objMonkey = Instantiate(prefMonkey);
                Singleton<ResturantCamera>.Instance.Follow(objMonkey);
                break;
            case "小鹿":
                GameObject objDeer = Instantiate(prefDeer);
                Singleton<ResturantCamera>.Instance.Follow(objDeer);
                break;
            case "浣熊":
                GameObject objRaccoon = Instantiate(prefRaccoon);
                Singleton<ResturantCamera>.Instance.Follow(objRaccoon);
                break;
            case "小兔":
                GameObject objRabbit = Instantiate(prefRabbit);
                Singleton<ResturantCamera>.Instance.Follow(objRabbit);
                break;
        }
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
