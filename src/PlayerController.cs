/*
 * Turns pointer input on the fishing screen into charge, shoot and hookup actions. Pointer down,
 * up and click events are routed by the current state: down in wait starts charging the Arrow, up
 * in charge shoots it, and a click in hookup is passed to Fishing. Hookup, Fail and Success are
 * set from outside, and Init resets Arrow and Fishing and returns to wait.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerController : Singleton<PlayerController>, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    enum PlayerState
    {
        wait,
        charge,
        shoot,
        hookup,
        fail,
        success,
    }

    /// <summary>
    /// Defaults to wait, so a press works even before Init is called.
    /// </summary>
    PlayerState playerState;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Any press during the first-run tutorial closes it before the input is handled.
        if (Singleton<FishTips>.Instance != null && Singleton<FishTips>.Instance.firstRun == true)
        {
            Debug.Log("这里播放语音开始吧");
            Singleton<FishTips>.Instance.CloseTips();
        }

        OnClickDown();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        OnClickUp();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClickClick();
    }

    /// <summary>
    /// Only the wait state reacts to a press; every other state ignores it.
    /// </summary>
    public void OnClickDown()
    {
        switch (playerState)
        {
            case PlayerState.wait:
                OnWaitDown();
                break;

            case PlayerState.charge:
                break;

            case PlayerState.shoot:
                break;

            case PlayerState.hookup:
                break;

            case PlayerState.fail:
                break;
            case PlayerState.success:
                break;            
        }
    }
    /// <summary>
    /// Only charge reacts to a release, so a release without a prior press in wait does nothing.
    /// </summary>
    public void OnClickUp()
    {
        switch (playerState)
        {
            case PlayerState.wait:
                break;

            case PlayerState.charge:                
                OnChargeUp();
                break;

            case PlayerState.shoot:
                break;

            case PlayerState.hookup:
                break;

            case PlayerState.fail:
                break;
            case PlayerState.success:
                break;            
        }
    }
    /// <summary>
    /// Clicks matter only in hookup, where they go to Fishing.
    /// </summary>
    public void OnClickClick()
    {
        switch (playerState)
        {
            case PlayerState.wait:
                break;

            case PlayerState.charge:
                break;

            case PlayerState.shoot:
                break;

            case PlayerState.hookup:
                Singleton<Fishing>.Instance.OnHookupClick();
                break;

            case PlayerState.fail:
                break;
            case PlayerState.success:
                break;            
        }
    }

    public void Init()
    {
        Singleton<Arrow>.Instance.Init();
        Singleton<Fishing>.Instance.Init();

        playerState = PlayerState.wait;
    }

    /// <summary>
    /// None of the three switches handles fail or success, so input is ignored until Init runs.
    /// </summary>
    public void Fail()
    {
        playerState = PlayerState.fail;
    }

    public void Success()
    {
        playerState = PlayerState.success;
    }

    void OnWaitDown()
    {
        Singleton<Arrow>.Instance.OnCharge();
        // The tip finger closes when charging starts.
        Singleton<TipsFinger>.Instance.Close();
        playerState = PlayerState.charge;
    }

    void OnChargeUp()
    {
        Singleton<Arrow>.Instance.OnShoot();
        playerState = PlayerState.shoot;
    }

    public void Hookup()
    {       
        playerState = PlayerState.hookup;
    }
}
