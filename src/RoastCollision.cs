/*
 * Sits on a fork's roast collider. When a trigger with the brush tag enters and roast progress is
 * above 1, it applies the current brush to every food on the fork.
 */
using UnityEngine;

public class RoastCollision : MonoBehaviour
{

    public Fork fork;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("碰到" + collision.gameObject.name);
        switch (collision.tag)
        {
            case "调味刷":
                int index = Singleton<ForkManager>.Instance.GetCurRoastProgress();
                // Progress 1 is handled by Food's own trigger instead, one food at a time.
                if (index == 1)
                    return;
                SeasonBrush brush = Singleton<SeasonBrushManager>.Instance.GetBrush((SeasonBrushType)(index - 1));
                foreach(var v in fork.listFood)
                {
                    brush.DoSomething(v.gameObject, fork);
                }
                break;
        }
    }
}
