/*
 * Runs one street customer: it walks sideways until tapped, then moves to a fixed middle point,
 * swaps to a back-view armature, and loads the restaurant scene when that armature's one-shot walk
 * completes. Update dispatches on a state that the tap, the arrival check and the DragonBones
 * complete callback advance in turn. The first customer tapped sets the shared hasCustumer flag,
 * and the chosen roleName is saved through DataManager.
 */
using DragonBones;
using UnityEngine;

public class CustumerAnimation : MonoBehaviour
{
    public GameObject objTouch;
    public string roleName;
    public UnityArmatureComponent animation;
    public UnityArmatureComponent roleWalkBack;
    enum CustumerState
    {
        walk, goTOMiddle, wait
    };
    CustumerState custumerState;
    public float speed = 3.0f;
    Vector3 middlePos = new Vector3(0, -5, 0);
    public float step = 1.0f;
    // Use this for initialization
    void Start()
    {
        animation.gameObject.SetActive(true);
        animation.animation.Play("Walk");
        roleWalkBack.gameObject.SetActive(false);
        // FinishedAnimation reacts only to the completion of Walk.
        roleWalkBack.AddEventListener("complete", FinishedAnimation);
    }

    // Update is called once per frame
    void Update()
    {
        // Every customer checks this each frame, so once one is tapped the rest lose their touch
        // collider and cannot be chosen.
        if (StartSuShi.Instance().hasCustumer)
        {
            objTouch.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }
        switch (custumerState)
        {
            case CustumerState.walk:
                UpdateWalk();
                break;
            case CustumerState.goTOMiddle:
                UpdateGotoMiddle();
                break;
            case CustumerState.wait:

                break;
        }
    }
    void UpdateWalk()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit2D && hit2D.collider.gameObject == objTouch.gameObject)
            {
                Debug.Log("点中" + name);
                Singleton<AudioManager>.Instance.PlayEffect("按钮");
                StartSuShi.Instance().hasCustumer = true;
                custumerState = CustumerState.goTOMiddle;
            }
        }
        else
        {
            // A positive x scale walks left; a flipped sprite walks right.
            if (transform.localScale.x>0)
            {
                transform.Translate(Vector3.left * speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector3.right * speed * Time.deltaTime);
            }

        }
    }

    void UpdateGotoMiddle()
    {
        Vector2 _rolePos = transform.position;
        // Right of the middle forces scale 1, which faces left toward it; left of the middle
        // forces -1.
        if (_rolePos.x >= middlePos.x)
        {

            if (transform.localScale.x<0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
        if (_rolePos.x <= middlePos.x)
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        Vector2 _middlePos = middlePos;
        // Moves at a fixed 6 units per second regardless of speed, which at 60 fps is about 0.1
        // units per frame.
        Vector2 result = Vector2.MoveTowards(_rolePos, _middlePos, Time.deltaTime * 6);
        transform.position = result;
        // This is the distance covered this frame; once it is 0.01 or less, the customer has
        // reached the middle and is snapped onto it.
        Vector2 tempResult = _rolePos - result;
        if (tempResult.magnitude <= 0.01f)//已经到达位置
        {
            transform.position = middlePos;
            custumerState = CustumerState.wait;
            Debug.Log("播放进入动画");
            animation.gameObject.SetActive(false);
            roleWalkBack.gameObject.SetActive(true);
            // Played once, so its complete event fires a single time and FinishedAnimation loads
            // the scene.
            roleWalkBack.animation.Play("Walk", 1);
            roleWalkBack.transform.position += Vector3.up * 2;
            Singleton<DataManager>.Instance.SaveSelectRole(roleName);
        }
    }
    void FinishedAnimation(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                if (eventObject.animationState.name == "Walk")
                {
                    roleWalkBack.gameObject.SetActive(false);
                    Singleton<SceneLoader>.Instance.LoadScene("餐馆内部", true, true);
                }
                break;
        }
    }
}
