/*
 * Moves the gun along a circle of radius ShowCircleRadius. While the button is held after pressing
 * on it, the gun follows the pointer's direction from bornPos and rotates to match; otherwise it
 * sits at the bottom and game time is frozen. A wait/moving/disable state machine runs each frame
 * unless the manager reports the level finished or SetAble(false) was called. The first grab
 * starts the fruit waves.
 */
using UnityEngine;

public class GunFollow : MonoBehaviour
{
    enum GunState
    {
        wait,
        moving,
        disable
    }
    GunState gunState;
    public Transform bornPos;
    public Camera mainCamera;
    float rotateSpeed = 3f;
    private Vector3 mousePosWorld;
    public CircleAttribute circleAttribute;
    private int rememberY;
    private bool isFire;
    private bool isAble = true;
    void Start()
    {
        transform.position = new Vector3(0, -circleAttribute.ShowCircleRadius(), 0);
    }
    void Update()
    {
        if(KillFoodGameManager.Instance().isFinished)
        {
            return;
        }
        if(!isAble)
        {
            return;
        }
        switch (gunState)
        {
            case GunState.wait:
                UpdateWait();
                break;
            case GunState.moving:
                UpdateMoving();
                break;
            case GunState.disable:
                break;
        }
    }
    public void SetAble(bool val)
    {
        isAble = val;
    }
    void UpdateWait()
    {
        transform.position = new Vector3(0, -circleAttribute.ShowCircleRadius(), 0);
        // Freezing time on every waiting frame also stalls the fruit and fire coroutines, which
        // wait on scaled time.
        Time.timeScale = 0;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Hits whichever collider lies under the pointer; only the gun itself starts a drag.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                //kill food 开始游戏
                if (Singleton<KillFruitsTips>.Instance != null && Singleton<KillFruitsTips>.Instance.firstRun)
                {
                    Debug.Log("这里播放语音开始吧");
                    Singleton<KillFruitsTips>.Instance.CloseTips();

                }
                gunState = GunState.moving;
                KillFoodGameManager.Instance().gunIsMoving = true;
                // The fruit waves start on the first press only; later presses resume them.
                if (!KillFoodGameManager.Instance().isStartGame)
                {
                    KillFoodGameManager.Instance().isStartGame = true;
                    FruitsManager.Instance().ShowFruits();
                }
            // Runs on every grab, restarting the fire chain with its 0.25 s delay.
            KillFoodGameManager.Instance().DoFire();

            }
        }
    }
    void UpdateMoving()
    {
        Time.timeScale = 1;
        if (Input.GetMouseButton(0))
        {
            var touch = Input.mousePosition;
            this.mousePosWorld = mainCamera.ScreenToWorldPoint(touch);
            Vector2 dt = (Vector2)this.mousePosWorld - (Vector2)this.bornPos.position;
            // Pointer at (4,0), bornPos at (0,0), radius 3: direction (1,0), position (3,0).
            var toPos = dt.normalized * circleAttribute.ShowCircleRadius();
            Vector3 pos = toPos + new Vector2(bornPos.position.x, bornPos.position.y);
            pos.z = 0;
            this.transform.position = pos;
            float atanAngle;
            atanAngle = Mathf.Atan((this.transform.localPosition.y / this.transform.localPosition.x));
            // Atan covers only -90 to 90, so the left half is shifted by 180: local (3,0) gives
            // 90, (-3,0) gives -90, and (0,-3) divides by zero to -infinity, giving 0.
            float rotateZ = (atanAngle * 180) / Mathf.PI + 90f;
            if (this.transform.localPosition.x < 0)
                rotateZ -= 180;
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotateZ));
        }
        if (Input.GetMouseButtonUp(0))
        {
            gunState = GunState.wait;
            KillFoodGameManager.Instance().gunIsMoving = false;
        }
        if (KillFoodGameManager.Instance().isDead)
        {
            // Disable does nothing per frame, so after death the gun stops responding.
            gunState = GunState.disable;
            KillFoodGameManager.Instance().gunIsMoving = false;
        }
    }
}
