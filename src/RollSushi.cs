/*
 * Drives one food piece from the moment it is spawned until it is cleared. It follows the pointer
 * while held. Touching a container-tagged trigger makes it slide onto that slot and report to
 * RollSushiManager, while releasing it before that destroys it. Once the piece is placed, touching
 * the handle trigger crops its sprite from the bottom as the handle rises. Remove clears the
 * sprite entirely, and RollSushiManager also calls Remove on every placed piece.
 */
using UnityEngine;

public class RollSushi : MonoBehaviour
{
    private enum RollSushiState
    {
        wait,               //可以点击
        move,               //移动
        waitForSomething,   //等碰撞检查
        setting,            //设置
        setup,              //设置完成
        removing,           //在删除内容
        remove,             //已经删除内容
    }

    public Animator animator;
    private RollSushiState rollSushiState;
    private GameObject objSet;
    private GameObject objBambooHandle;
    private Vector2 originPos = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        switch (rollSushiState)
        {
            case RollSushiState.wait:
                UpdateWait();
                break;
            case RollSushiState.move:
                UpdateMove();
                break;
            case RollSushiState.setting:
                UpdateSetting();
                break;
            case RollSushiState.removing:
                UpdateRemoving();
                break;
        }
    }

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + gameObject.name);
                rollSushiState = RollSushiState.move;
            }
        }
    }

    public void UpdateRemoving()
    {
        if (rollSushiState != RollSushiState.removing)
            return;

        var brushPos = objBambooHandle.transform.position;
        var thisPos = transform.position;
        var boxCollider2D = objBambooHandle.GetComponent<BoxCollider2D>();

        // bamBorder is the world y of the top edge of the handle's collider: the handle position
        // plus half the collider's scaled height, lowered by 0.05 units.
        var bamBorder = brushPos.y + boxCollider2D.size.y * objBambooHandle.transform.localScale.y / 2-0.05f;
        var tex = GetComponent<SpriteRenderer>().sprite.texture;
        float width = tex.width;
        float height = tex.height;
        // Sprite size in world units, taking 100 pixels per unit, which is the default that
        // Sprite.Create below also uses.
        Vector2 size = new Vector2(width, height) / 100;
        
        if (bamBorder >= thisPos.y - size.y)
        {
            // value is the number of texture pixels still above the handle edge; e.g. a piece at y
            // 3 with the edge at 2.5 keeps 50 pixels.
            float value = (thisPos.y - bamBorder) * 100;
            Debug.Log(value);
            if (value <= 5)
            {
                Remove();
            }
            else
            {
                // Texture rects start at the bottom, so this keeps the top value rows; with height
                // 200 and value 50 that is rows 150 to 200. The pivot sits at the top edge, so the
                // top of the cropped sprite stays at the object's position.
                var sprite = Sprite.Create(tex, new Rect(0, height - value, width, value), new Vector2(0.5f, 1));
                GetComponent<SpriteRenderer>().sprite = sprite;
            }
        }
    }

    public void Remove()
    {
        GetComponent<SpriteRenderer>().sprite = null;
        rollSushiState = RollSushiState.remove;
    }

    public void Move()
    {
        if(Singleton<RollSushiManager>.Instance.IsAddFood())
        {
            Singleton<RollSushiManager>.Instance.SetContainerVisible(true);
        }
        rollSushiState = RollSushiState.move;
    }

    void UpdateMove()
    {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonUp(0))
        {
            // A piece dropped anywhere but on a container ends here: the container is hidden and
            // the spawned copy is destroyed.
            Singleton<RollSushiManager>.Instance.SetContainerVisible(false);
            transform.position = originPos;
            rollSushiState = RollSushiState.wait;
            DestroyObject(gameObject);
        }
    }

    void UpdateSetting()
    {
        Vector2 currentPos = transform.position;
        var destPos = objSet.transform.position;
        Vector2 pos = Vector2.MoveTowards(currentPos, destPos, Time.deltaTime * 10);
        transform.position = pos;
        var dis = (Vector2)destPos - currentPos;
        // The distance is measured from the position before this frame's step, so arrival is
        // detected one frame after the piece lands.
        if (dis.magnitude <= 0.01f)
        {
            // Disabling the slot's collider stops another piece from claiming the same slot.
            objSet.GetComponent<BoxCollider2D>().enabled = false;
            // AddFoodCount must run before the container is hidden: on the last piece it moves the
            // manager out of addFood, so SetContainerVisible(false) then leaves the roll-up tip in
            // place.
            Singleton<RollSushiManager>.Instance.AddFoodCount(this);
            Singleton<RollSushiManager>.Instance.SetContainerVisible(false);
            rollSushiState = RollSushiState.setup;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "容器":
                if (rollSushiState == RollSushiState.move)
                {
                    objSet = collision.gameObject;
                    rollSushiState = RollSushiState.setting;
                }
                break;
            case "竹帘托柄":
                if (rollSushiState == RollSushiState.setup)
                {
                    objBambooHandle = collision.gameObject;
                    rollSushiState = RollSushiState.removing;
                }
                break;
        }

    }

}
