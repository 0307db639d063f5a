/*
 * Controls the diner in the restaurant: a tap sends it walking to a random seat, a second tap
 * opens the menu, and after cooking it eats the dish, is scored on cooking time and leaves gold
 * behind. Update runs a state machine for the tap steps, while eating and scoring are driven by
 * DragonBones complete events through FinishedLoopAnimation. roleBone is shown while waiting and
 * walking, and roleEat while seated and eating. When the saved state is onGameFinished, Start
 * restores the saved transform and goes straight to eating; RemoveGold moves on once every coin is
 * gone.
 */
using DragonBones;
using UnityEngine;

public class ResturantRole : Singleton<ResturantRole>
{
    public GameObject objTipSitDown;
    public GameObject objTipDish;
    public GameObject prefGold;
    public UnityArmatureComponent roleEat;
    public UnityArmatureComponent roleBone;
    public string animationEatNoodle;
    /// <summary>
    /// Counts completed Eat animations and is compared against the number of sushi containers.
    /// </summary>
    int eatFoodCount;
    /// <summary>
    /// Coins left to collect; Score sets it and RemoveGold counts it down.
    /// </summary>
    int gold;


    enum RoleState
    {
        waitToSitDown, walk, sitdown, waitToOrder,order,eatting
    }

    public Vector3 offset = Vector3.zero;
    float moveSpeed = 10;
    GameObject objSeat;
    RoleState roleState;
    // Use this for initialization
    void Start()
    {
        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        // Returning after the game finished: restores the transform saved before the scene change,
        // shows the eating armature and moves the camera's x onto the role.
        if (gameData.gameState == GameState.onGameFinished)//如果已经通关了
        {
            transform.localRotation = Quaternion.Euler(new Vector3(gameData.roleRotate.x, gameData.roleRotate.y, gameData.roleRotate.z));
            transform.localScale = new Vector3(gameData.roleScale.x, gameData.roleScale.y, gameData.roleScale.z);//转化为v3需要scale的
            transform.position = new Vector3(gameData.rolePos.x, gameData.rolePos.y, gameData.rolePos.z);
            roleBone.gameObject.SetActive(false);
            roleEat.gameObject.SetActive(true);
            roleEat.animation.Play("Idle");
            // order has no case in Update, so no taps are handled while eating.
            roleState = RoleState.order;
            Vector3 pos = Singleton<ResturantCamera>.Instance.transform.position;
            pos.x = transform.position.x;
            Singleton<ResturantCamera>.Instance.transform.position = pos;


            Debug.Log("全部阶段完成");
            Dish dish=  Singleton<DataManager>.Instance.GetDishData(gameData.selectDishName);
            // Runs the same completion steps as ResturantDish.Show when all phases are done.
            foreach (string fishName in dish.listFishes)
            {
                Singleton<DataManager>.Instance.RequireFish(fishName, -1);
            }
            if (gameData.selectDishName == "拉面")
            {
                StartEatNoodle();
            }
            else
            {
                Singleton<SushiContainers>.Instance.MoveFoodToRole();
                StartEat();
            }
            GetComponent<BoxCollider2D>().enabled = false;
            objTipSitDown.SetActive(false);
            objTipDish.SetActive(false);
            Singleton<GameUI>.Instance.gameObject.SetActive(false);
            Singleton<UI_ShowAd>.Instance.Show();
        }
        else
        {
            // First visit: waits for a tap on the role, with the sit-down tip shown and the
            // manager's welcome played.
            roleBone.animation.Play("Saliva");
            roleState = RoleState.waitToSitDown;
            objTipSitDown.SetActive(true);
            objTipDish.SetActive(false);
            Singleton<ResturantManager>.Instance.PlayWelcome();
        }

    }

    // Update is called once per frame
    void Update()
    {
        switch (roleState)
        {
            case RoleState.waitToSitDown:
                UpdateWaitToSitDown();
                break;
            case RoleState.walk:
                UpdateWalk();
                break;
            case RoleState.waitToOrder:
                UpdateWaitToOrder();
                break;
        }
    }
    /// <summary>
    /// 等待选择座位的状态
    /// </summary>
    void UpdateWaitToSitDown()
    {
        // Acts on a button release over this object's own collider; other taps are ignored.
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            //如果鼠标点中了自己
            if (hit2D && hit2D.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + name);
                // GetRandomSeat removes the seat from the manager's list, so it is not handed out
                // again.
                objSeat = Singleton<ResturantManager>.Instance.GetRandomSeat();
                UpdateDirection();
                Singleton<AudioManager>.Instance.PlayEffect("通用动作1");
                objTipSitDown.SetActive(false);
                objTipDish.SetActive(false);
                float distance = objSeat.transform.position.x - transform.position.x;
                // Speed is set so that the horizontal distance takes about 5 seconds: a seat 10
                // units away gives 2 units per second, and any vertical offset adds to the time.
                moveSpeed = Mathf.Abs(distance) / 5.0f;
                roleBone.animation.Play("Walk", 0);
                roleState = RoleState.walk;
            }
        }
    }


    /// <summary>
    /// 行走状态更新
    /// </summary>
    void UpdateWalk()
    {
        Vector2 rolePos = transform.position;
        Vector2 seatPos = objSeat.transform.position;
        Vector2 result= Vector2.MoveTowards(rolePos, seatPos, moveSpeed * Time.deltaTime);
        transform.position = result;
        // The distance is measured from the position before this frame's move, so arrival is
        // registered on the frame after the role lands on the seat.
        Vector2 difference = rolePos - seatPos;
        if (difference.magnitude <= 0.01f)//已经到达位置
        {
            // The seat's y is replaced by a fixed 0.28 when the role snaps into place.
            seatPos.y = 0.28f;
            transform.position = seatPos;
            objTipSitDown.SetActive(false);
            objTipDish.SetActive(true);
            roleBone.gameObject.SetActive(false);
            roleEat.gameObject.SetActive(true);
            roleEat.animation.Play("Idle");
            roleState = RoleState.waitToOrder;
        }
    }
    /// <summary>
    /// 等待点菜更新
    /// </summary>
    void UpdateWaitToOrder()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            //如果鼠标点中了自己
            if (hit2D && hit2D.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + name);
                objTipSitDown.SetActive(false);
                objTipDish.SetActive(false);
                Singleton<AudioManager>.Instance.PlayEffect("通用动作1");
                // Second tap: opens the ad panel and the menu, and the order state stops further
                // tap handling.
                Singleton<UI_ShowAd>.Instance.Show();
                Singleton<ResturantManager>.Instance.ShowMenu();
                roleState = RoleState.order;
            }
        }
    }
    /// <summary>
    /// 进入吃饭阶段
    /// </summary>
    public void StartEat()
    {
        roleBone.gameObject.SetActive(false);
        roleEat.gameObject.SetActive(true);
        roleEat.animation.Play("Eat", 1);
        roleState = RoleState.eatting;
        // A listener is added on each call; FinishedLoopAnimation dispatches on the animation
        // name.
        roleEat.AddEventListener("complete", FinishedLoopAnimation);
        // The first food moves now; each later one moves when the previous Eat completes.
        Singleton<SushiContainers>.Instance.MoveFoodToMouth();
    }


    /// <summary>
    /// 吃拉面
    /// </summary>
    public void StartEatNoodle()
    {
        roleBone.gameObject.SetActive(false);
        roleEat.gameObject.SetActive(true);
        // Played 3 times; its complete event after the last loop reaches the default branch of
        // FinishedLoopAnimation, which scores.
        roleEat.animation.Play(animationEatNoodle, 3);
        roleState = RoleState.eatting;
        roleEat.AddEventListener("complete", FinishedLoopAnimation);
    }

    /// <summary>
    /// 生成金币
    /// </summary>
    /// <param name="num"></param>
    void CreateGold(int num)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject obj = Instantiate(prefGold);
            // Coins start one unit left of the eating armature and step right, all 0.28 lower: 3
            // coins sit at -1, 0 and +1, and 2 coins at -1 and 0.
            obj.transform.position = roleEat.transform.position + (i - 1) * Vector3.right + Vector3.down * 0.28f;
        }
    }
    /// <summary>
    /// 移除金币
    /// </summary>
    public void RemoveGold()
    {
        // Called once per coin collected. At zero a play is recorded, and after
        // WaitToDoSomething's delay of 1 a scene loads: the first one when playGameTimes equals 2,
        // otherwise the other.
        gold--;
        if (gold <= 0)
        {
            Debug.Log("保存游玩次数");
            Singleton<DataManager>.Instance.AddPlayTimes(1);
            GameData gameData = Singleton<DataManager>.Instance.GetGameData();
            if (gameData.playGameTimes == 2)
            {
                Debug.Log("游玩次数达到2");
                Singleton<WaitToDoSomething>.Instance.DoThis(1, () =>
                {
                    Singleton<SceneLoader>.Instance.LoadScene("小游戏华容道",true,false);
                       
                });

            }
            else
            {
                Singleton<WaitToDoSomething>.Instance.DoThis(1, () =>
                {

                    Singleton<SceneLoader>.Instance.LoadScene("寿司游戏入口",true,false);
                });
            }
        }
    }
    /// <summary>
    /// 吃饭的位置的方向
    /// </summary>
    void UpdateDirection()
    {
        Vector2 _rolePos = roleBone.transform.position;
        Vector2 _seatPos = objSeat.transform.position;
        Vector2 vecDistance = _seatPos - _rolePos;
        // A seat to the right gives scale 1, and the x scale becomes its magnitude times -scale,
        // so with an x scale of 1 a seat to the right yields -1 and a seat to the left yields +1.
        int scale = (vecDistance.x > 0 ? 1 : -1);
        Vector3 objScale = roleBone.transform.localScale;
        objScale.x = Mathf.Abs(objScale.x) * -scale;
        roleBone.transform.localScale = objScale;
    }
    /// <summary>
    /// 评分
    /// </summary>
    void Score()
    {
        Debug.Log("吃完,开始评价");
        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        // Cooking time as a share of the allowed time: up to 0.8 earns 3 coins, up to 1 earns 2,
        // and anything slower earns 1 with the Terrible reaction; for example, 0.9 gives 2.
        float proportion = gameData.makeTime / gameData.allTime;
        if (proportion <= 0.8f)//做菜时间小于时间的0.8
        {
            gold = 3;
            roleEat.animation.Play("Delicious",1);
        }
        else if (proportion <= 1)
        {

            gold = 2;
            roleEat.animation.Play("Delicious",1);
        }
        else
        {

            gold = 1;
            roleEat.animation.Play("Terrible",1);
        }
        // Resets the timing and the dish's phase for the next round, and removes the sushi
        // containers.
        Singleton<DataManager>.Instance.InitMakeTimeAndAllTime();
        Singleton<DataManager>.Instance.InitDishPhase(gameData.selectDishName);
        DestroyObject(Singleton<SushiContainers>.Instance.gameObject);
    }

    void FinishedLoopAnimation(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                switch (eventObject.animationState.name)
                {
                    case "Eat":
                        eatFoodCount++;
                        // With 3 containers, Eat plays three times: the count reaches 1 and 2 and
                        // the animation replays, then 3 triggers Score.
                        if (eatFoodCount >= Singleton<SushiContainers>.Instance.objContainers.Length)//如果吃完了
                        {
                            Score();
                        }
                        else
                        {
                        roleEat.animation.Play("Eat", 1);
                        Singleton<SushiContainers>.Instance.MoveFoodToMouth();
                        }

                        break;
                    case "Delicious":
                    case "Terrible":
                        // After the one-shot reaction, the role idles and the coins appear.
                        roleEat.animation.Play("Idle");
                        CreateGold(gold);
                        break;
                    default:
                        if (eventObject.animationState.name == animationEatNoodle)
                        {
                            Score();
                        }
                        break;
                }
                break;

        }
    }


}
