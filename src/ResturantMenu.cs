/*
 * Controls the recipe book, where DragonBones page-turn animations flip between dish pages. Each
 * turn is a page animation followed by its _Finish animation, after which the matching dish page
 * object is shown. curPage is 1-based, and menuState blocks NextPage and PreviousPage until a turn
 * has finished. TurnLeft and TurnRight instead swap objPages directly, without animation, using
 * the same curPage counter. GetDishByName jumps to the page that holds a given dish.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResturantMenu : Singleton<ResturantMenu>
{
    enum MenuState
    {
        wait, turningPrevious, turningNext, turnOver, showing, showOver
    }
    //界面所有菜介绍的物体
    public GameObject[] objDishPages;
    public UnityArmatureComponent book;
    public Button btnNextPage;
    public Button btnPreviousPage;
    public Button btnOpenPage;
    public string[] nextPageName;
    public string[] previousPageName;
    public ResturantDish[] dishes;
    public GameObject[] objPages;
    /// <summary>
    /// This is 1-based once Start has called NextPage: page n uses nextPageName[n-1],
    /// previousPageName[n-1], objDishPages[n-1] and objPages[n-1].
    /// </summary>
    int curPage;
    public GameObject objCurPage;
    /// <summary>
    /// Starts at showOver so that the NextPage call in Start is accepted.
    /// </summary>
    MenuState menuState = MenuState.showOver;
    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        book.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
        // Opens the book on page 1, moving curPage from 0 to 1 and hiding the open button.
        NextPage();
        // Each named slot gets a display controller that no animation uses, so page animations
        // stop switching its display; a display index of -1 then hides it.
        book.armature.GetSlot("寿司暗").displayController = "不和动画重名";
        book.armature.GetSlot("寿司暗").displayIndex = -1;
        book.armature.GetSlot("三文鱼牛油果暗").displayController = "不和动画重名";
        book.armature.GetSlot("三文鱼牛油果暗").displayIndex = -1;

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 通过菜品名字获取菜单
    /// </summary>
    /// <param name="dishName"></param>
    /// <returns></returns>
    public ResturantDish GetDishByName(string dishName)
    {
        foreach (ResturantDish dish in dishes)
        {
            if (dish.dishName == dishName)
            {
                // objCurPage must already be set, because it is deactivated before the dish's
                // parent page becomes current; when nothing matches, null is returned and the
                // pages are left as they were.
                objCurPage.SetActive(false);
                dish.transform.parent.gameObject.SetActive(true);
                objCurPage = dish.transform.parent.gameObject;

                return dish;
            }
        }
        return null;
    }
    /// <summary>
    /// 向左
    /// </summary>
    public void TurnLeft()
    {
        // Pages run from 1 to objPages.Length; at either end only a log line is written.
        if (curPage <= 1)
        {
            Debug.Log("已经是第一页");
        }
        else
        {
            curPage--;
            objCurPage.SetActive(false);
            objPages[curPage - 1].SetActive(true);
            objCurPage = objPages[curPage - 1];
        }
    }
    /// <summary>
    /// 向右
    /// </summary>
    public void TurnRight()
    {
        if (curPage >= objPages.Length)
        {
            Debug.Log("已经是最后一页");
        }
        else
        {
            curPage++;
            objCurPage.SetActive(false);
            objPages[curPage - 1].SetActive(true);
            objCurPage = objPages[curPage - 1];
        }
    }
    /// <summary>
    /// 刷上一页
    /// </summary>
    public void PreviousPage()
    {
        if (menuState != MenuState.showOver)
        {
            return;
        }
        // Decrements first and undoes it below 1; from page 3 it moves to 2 and plays
        // previousPageName[1], so each entry is the animation that lands on that page.
        curPage--;
        if (curPage < 1)
        {
            curPage = 1;
            Debug.Log("已经是第一页了");
            return;
        }
        book.animation.Play(previousPageName[curPage - 1], 1);
        Debug.Log(curPage);
        // Hides every dish page during the turn; FinishedAnimation shows the new one.
        foreach (GameObject objDishPage in objDishPages)
        {
            objDishPage.SetActive(false);
        }
        menuState = MenuState.turningPrevious;
    }
    /// <summary>
    /// 刷下一页
    /// </summary>
    public void NextPage()
    {
        if (menuState != MenuState.showOver)
        {
            return;
        }
        // The sound plays even when the turn is refused at the last page.
        Singleton<AudioManager>.Instance.PlayEffect("菜单");
        curPage++;
        // Undoes the increment past the last page, so curPage never exceeds nextPageName.Length.
        if (curPage > nextPageName.Length)
        {
            curPage = nextPageName.Length;
            Debug.Log("已经是最后一页了");
            return;
        }
        book.animation.Play(nextPageName[curPage - 1], 1);
        Debug.Log(curPage);
        //从碗翻开那一刻
        if (curPage == 1)
        {
            btnOpenPage.gameObject.SetActive(false);
        }
        foreach (GameObject objDishPage in objDishPages)
        {
            objDishPage.SetActive(false);
        }
        menuState = MenuState.turningNext;
    }
    /// <summary>
    /// 通过名字选择菜品
    /// </summary>
    /// <param name="dishName"></param>
    public void SelectDish(string dishName)
    {
        GameObject objRole = Singleton<ResturantRole>.Instance.gameObject;
        Singleton<DataManager>.Instance.SaveRoleTransform(objRole.transform.position, objRole.transform.localScale, objRole.transform.localRotation);
        Singleton<DataManager>.Instance.SaveSelectDish(dishName);
    }


    void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                switch (menuState)
                {
                    case MenuState.turningNext:
                        // Completion of the turn animation chains its _Finish variant, and
                        // completion of that shows the dish page for curPage and allows turning
                        // again; completions of other animations are ignored.
                        if (eventObj.animationState.name == nextPageName[curPage - 1])
                        {
                            book.animation.Play(nextPageName[curPage - 1] + "_Finish", 1);
                        }
                        else if (eventObj.animationState.name == nextPageName[curPage - 1] + "_Finish")
                        {
                            objDishPages[curPage - 1].SetActive(true);
                            menuState = MenuState.showOver;
                        }
                        break;
                    case MenuState.turningPrevious:
                        if (eventObj.animationState.name == previousPageName[curPage - 1])
                        {
                            book.animation.Play(previousPageName[curPage - 1] + "_Finish", 1);
                        }
                        else if (eventObj.animationState.name == previousPageName[curPage - 1] + "_Finish")
                        {
                            objDishPages[curPage - 1].SetActive(true);
                            menuState = MenuState.showOver;
                        }
                        break;
                }
                break;
        }
    }
}
