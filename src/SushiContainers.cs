/*
 * Holds food in an ordered set of slot objects. PushSushi parents food into the first empty slot,
 * MoveFoodToRole moves the whole tray to the ResturantRole singleton, and MoveFoodToMouth takes
 * food out of the first filled slot.
 */
using UnityEngine;

/// <summary>
/// The tray carrying a stage's finished food to the customer's table. Kept across scene loads.
/// </summary>
public class SushiContainers : Singleton<SushiContainers>
{
    public GameObject[] objContainers = new GameObject[0];

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 放进下一个空位
    /// </summary>
    public void PushSushi(GameObject obj)
    {
        foreach (GameObject objContainer in objContainers)
        {
            if (objContainer.transform.childCount == 0)
            {
                obj.transform.SetParent(objContainer.transform);
                obj.transform.localPosition = Vector3.zero;
                // When every slot already has a child, obj is left where it is.
                return;
            }
        }
    }

    /// <summary>
    /// 把食物端到客人面前
    /// </summary>
    public void MoveFoodToRole()
    {
        ResturantRole role = Singleton<ResturantRole>.Instance;
        transform.position = role.transform.position + role.offset;
    }

    /// <summary>
    /// 把下一块食物送到客人嘴里
    /// </summary>
    public void MoveFoodToMouth()
    {
        foreach (GameObject objContainer in objContainers)
        {
            if (objContainer.transform.childCount > 0)
            {
                GameObject objFood = objContainer.transform.GetChild(0).gameObject;
                // Unparenting first lowers the slot's childCount at once, so a second call in the
                // same frame takes the next food even though Destroy only acts at the end of the
                // frame.
                objFood.transform.SetParent(null);
                objFood.transform.position = Singleton<ResturantRole>.Instance.roleEat.transform.position;
                Destroy(objFood);
                return;
            }
        }
    }
}
