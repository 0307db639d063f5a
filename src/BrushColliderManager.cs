/*
 * Runs a brushing step as a state machine: the player clicks the brush and drags it over trigger
 * points, and each point hit during the move state lowers colliderCount. When the count reaches
 * zero, the brush is hidden and the alpha of imgDraw's material fades from 0 to 1. The step then
 * ends and RollSushiManager.StartAddFood starts the next step. BrushCollider calls HiddenCollider,
 * and RollSushiManager later disables this object when rolling begins.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrushColliderManager : Singleton<BrushColliderManager>
{
    private enum BCMState
    {
        wait,       //等待
        move,       //可以移动
        showing,    //显示图片
        showOver,   //显示完毕
    }

    public GameObject objBrush;
    public GameObject objUnshow;

    public Image imgDraw;   //可变的图片
    /// <summary>
    /// Point hits still needed, set in the inspector; a value of 0 or less ends brushing on the
    /// first counted hit.
    /// </summary>
    public int colliderCount = 0;

    private BCMState bcmState;

    // Use this for initialization
    void Start()
    {
        var c = imgDraw.material.GetColor("_Color");
        c.a = 0;
        imgDraw.material.SetColor("_Color", c);

        Singleton<TipsFinger>.Instance.Show(objBrush.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        switch (bcmState)
        {
            case BCMState.wait:
                UpdateWait();
                break;
            case BCMState.move:
                UpdateMove();
                break;
            case BCMState.showing:
                UpdateShowing();
                break;
            default:
                break;
        }
    }

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            // Only a press on the brush's own 2D collider starts dragging; a press anywhere else
            // stays in wait.
            if (hit && hit.collider.gameObject == objBrush.gameObject)
            {
                Debug.Log("点中" + gameObject.name);
                Singleton<DrawMask>.Instance.SetAble(true);
                Singleton<TipsFinger>.Instance.Close();
                Singleton<TipsDirection>.Instance.Show(imgDraw.transform.position, TipsDirectionType.rotate);
                bcmState = BCMState.move;
            }
        }
    }

    void UpdateMove()
    {
        // The brush sits one unit right of and one unit above the pointer every frame until
        // release.
        objBrush.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector2(1, 1);

        if (Input.GetMouseButtonUp(0))
        {
            Singleton<DrawMask>.Instance.SetAble(false);
            Singleton<TipsFinger>.Instance.Show(objBrush.transform.position);
            Singleton<TipsDirection>.Instance.Close();
            // Releasing returns to wait, so the brush must be clicked again; hits already counted
            // are kept.
            bcmState = BCMState.wait;
        }
    }

    void UpdateShowing()
    {
        var c = imgDraw.material.GetColor("_Color");
        // Alpha grows by frame time, so the fade takes about one second, e.g. 60 frames at 60 fps.
        c.a += Time.deltaTime;
        c.a = c.a >= 1 ? 1 : c.a;
        imgDraw.material.SetColor("_Color", c);

        if (c.a >= 1)
        {
            Debug.Log("显示完毕");
            bcmState = BCMState.showOver;
            Singleton<TipsFinger>.Instance.Close();
            Singleton<TipsDirection>.Instance.Close();
            objUnshow.SetActive(false);

            Singleton<RollSushiManager>.Instance.StartAddFood();
        }
    }

    public bool IsShowOver()
    {
        if (bcmState == BCMState.showOver)
            return true;
        else
            return false;
    }

    public void HiddenCollider()
    {
        // Hits outside the move state are ignored and not counted.
        if (bcmState != BCMState.move)
            return;

        colliderCount--;
        AudioManager.Instance.PlayEffect("刷1");
        if (colliderCount <= 0)
        {
            Debug.Log("开始显示");
            objBrush.SetActive(false);
            bcmState = BCMState.showing;
        }
    }
}
