/*
 * Tests the pop-up panels that pass requests to the Android host. Each test builds a panel through
 * Panel<T>, calls its public methods the way its buttons would, and then checks three things: the
 * calls recorded in Host.AndroidCalls, Time.timeScale and whether the panel's "Main" window is
 * active. Every test ends with NoErrors. Panel<T> gives each panel a fresh scene with a hidden
 * window. Its optional setter (RewardParts or UnlockParts) wires the window's parts into the
 * component. LockedDish prepares a saved game whose selected dish is locked, so a reward can be
 * seen unlocking it.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void ShowAdAsksTheActivityForTheAd()
    {
        Panel<UI_ShowAd>().Show();
        // Show with no argument is expected to make exactly this one host call.
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void ShowAdHoldsBackDelayedAdsUntilTheSetDateAndAllAdsWhenTheyAreOff()
    {
        UI_ShowAd ad = Panel<UI_ShowAd>();
        // With the date the panel starts with, a delayed show still goes through.
        ad.Show(true);
        Assert.Equal(new[] { "ShowOppoAD()" }, Host.AndroidCalls);
        // Moves the private date one day into the future, in the same text format, so the next
        // delayed show falls before it.
        typeof(UI_ShowAd).GetField("strDateTime", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(ad, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
        ad.Show(true);
        // Assert.Single means the second delayed show added no call to the one already recorded.
        Assert.Single(Host.AndroidCalls);
        // Once isShowAd is false, even an undelayed show makes no call and only writes the log
        // line checked below.
        ad.isShowAd = false;
        ad.Show();
        Assert.Single(Host.AndroidCalls);
        Assert.Contains("已禁止广告", Host.Log);
        NoErrors();
    }

    [Fact]
    public void ShowAdCopyFromTheNextSceneRemovesItself()
    {
        UI_ShowAd ad = Panel<UI_ShowAd>(), copy = null;
        // Loading this scene builds a second UI_ShowAd, and the test keeps a reference to it in
        // copy.
        Host.RegisterScene("餐馆内部", () => copy = Add<UI_ShowAd>(Obj("UI_ShowAd")));
        SceneManager.LoadScene("餐馆内部");
        Host.RunFrames(2);
        Assert.NotNull(copy);
        // Unity's bool conversion is false for a destroyed object, so copy is a live reference to
        // a removed component while the first panel survives.
        Assert.False(copy);
        Assert.True(ad);
        Assert.Same(ad, Singleton<UI_ShowAd>.Instance);
        NoErrors();
    }

    [Fact]
    public void RewardVideoAsksForTheVideoAndTheRewardUnlocksTheRememberedDish()
    {
        Dish dish = LockedDish("鱿鱼寿司");
        UI_RewardVideo panel = Panel<UI_RewardVideo>(RewardParts);
        // Before any unlock has been asked for, ShowRemind leaves the window hidden, as the No
        // press below shows.
        panel.ShowRemind();
        panel.UI_RewardVideo_No();
        Assert.False(panel.objMain.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Records which dish the player wants; only after this does ShowRemind show the prompt and
        // pause time.
        panel.RewardVideoUnit_IWannaToUnlock();
        panel.ShowRemind();
        Assert.Equal("是否观看免费视频解锁鱿鱼寿司？", panel.textInfo.text);
        Assert.True(panel.objMain.activeSelf);
        Assert.Equal(0, Time.timeScale);
        panel.UI_RewardVideo_Yes();
        // Yes loads the video and then shows it, in that order, resumes time and closes the
        // window, but the dish stays locked.
        Assert.Equal(new[] { "LoadOppoRewardVideoAD()", "ShowOppoRewardVideoAD()" }, Host.AndroidCalls);
        Assert.Equal(1, Time.timeScale);
        Assert.False(panel.objMain.activeSelf);
        Assert.True(DataManager.Instance.GetDishData(dish.name).isLock);
        // The activity calls back once the video has been watched, after the panel closed.
        panel.RewardAndUnlock();
        Assert.False(DataManager.Instance.GetDishData(dish.name).isLock);
        Assert.False(panel.objMain.activeSelf);
        // The reward itself makes no host call, so the count stays at the two calls from Yes.
        Assert.Equal(2, Host.AndroidCalls.Count);
        NoErrors();
    }

    [Fact]
    public void UnlockDishConfirmAsksForTheVideoAndTheRewardUnlocksItsDish()
    {
        Dish dish = LockedDish("金枪鱼寿司");
        UI_UnlockDish panel = Panel<UI_UnlockDish>(UnlockParts);
        panel.Show(dish);
        Assert.Equal("是否观看免费视频解锁金枪鱼寿司？", panel.textInfo.text);
        Assert.True(panel.objMain.activeSelf);
        Assert.Equal(0, Time.timeScale);
        panel.Confirm();
        // Unlike the reward panel, Confirm only shows the video and does not ask for a load first.
        Assert.Equal(new[] { "ShowOppoRewardVideoAD()" }, Host.AndroidCalls);
        Assert.Equal(1, Time.timeScale);
        Assert.False(panel.objMain.activeSelf);
        Assert.True(DataManager.Instance.GetDishData(dish.name).isLock);
        panel.RewardAndUnlock();
        Assert.False(DataManager.Instance.GetDishData(dish.name).isLock);
        NoErrors();
    }

    [Fact]
    public void CancellingLoadFailOrUnlockResumesTime()
    {
        DataManager.Instance.InitDish();
        DataManager.Instance.SaveSelectDish("拉面");
        UI_RewardVideo reward = Panel<UI_RewardVideo>(RewardParts);
        // With the dish not locked, the load-fail view names it, disables play, leaves cancel
        // usable and pauses time.
        reward.ShowLoadFail();
        Assert.Equal("拉面尚未开放", reward.textInfo.text);
        Assert.False(reward.btnPlay.enabled);
        Assert.True(reward.btnCancle.enabled);
        Assert.Equal(0, Time.timeScale);
        reward.CancleAndContinue();
        Assert.False(reward.objMain.activeSelf);
        Assert.Equal(1, Time.timeScale);
        UI_UnlockDish unlock = Panel<UI_UnlockDish>(UnlockParts);
        unlock.Show(DataManager.Instance.GetDishData("拉面"));
        unlock.Cancle();
        Assert.False(unlock.objMain.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Neither cancel path talks to the host.
        Assert.Empty(Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void ContactUsMailsAndMessagesAndEveryButtonResumesTime()
    {
        UI_ContactUs panel = Panel<UI_ContactUs>();
        // Time is set to 0 before each press, so every button is checked on its own for resuming
        // time.
        foreach (Action press in new Action[] { panel.SendEmail, panel.SendQQ, panel.Back })
        {
            Time.timeScale = 0;
            press();
            Assert.Equal(1, Time.timeScale);
        }
        // Calls come in press order; Back adds none.
        Assert.Equal(new[] { "SendEmail(support@contact.example)", "SendQQMsg(10000000)" }, Host.AndroidCalls);
        NoErrors();
    }

    [Fact]
    public void MoreOpensTheStorePageOfThePackageAndBackResumesTime()
    {
        UI_More panel = Panel<UI_More>();
        Time.timeScale = 0;
        panel.GoToApp("com.example.puzzle");
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0;
        panel.Back();
        Assert.Equal(1, Time.timeScale);
        // The recorded store call has an empty first argument followed by the package that was
        // passed.
        Assert.Equal(new[] { "RateUs(,com.example.puzzle)" }, Host.AndroidCalls);
        NoErrors();
    }

    /// <summary>The panel's object with a hidden child "Main" (its window) in a fresh scene, started.</summary>
    static T Panel<T>(Action<T, GameObject> set = null) where T : MonoBehaviour
    {
        T panel = null;
        Host.BuildScene(() =>
        {
            // The object is named after the panel type.
            GameObject go = Obj(typeof(T).Name);
            GameObject main = Obj("Main", 0, 0, go);
            // The window starts hidden so tests can see Show turn it on.
            main.SetActive(false);
            // The setter receives the panel and its hidden window through Add's callback.
            panel = Add<T>(go, p => set?.Invoke(p, main));
        });
        // One frame runs before the panel is returned, so its start-up has happened before the
        // test drives it.
        Host.RunFrames(1);
        return panel;
    }

    /// <summary>
    /// Play, cancel and info text are made children of Main, so hiding the window hides them too.
    /// </summary>
    static void RewardParts(UI_RewardVideo p, GameObject main)
    {
        p.objMain = main;
        p.btnPlay = Add<Button>(Obj("Play", 0, 0, main));
        p.btnCancle = Add<Button>(Obj("Cancle", 0, 0, main));
        p.textInfo = Add<Text>(Obj("Info", 0, 0, main));
    }

    /// <summary>
    /// The unlock panel only needs its window and its info text.
    /// </summary>
    static void UnlockParts(UI_UnlockDish p, GameObject main)
    {
        p.objMain = main;
        p.textInfo = Add<Text>(Obj("Info", 0, 0, main));
    }

    /// <summary>A saved game whose selected dish is locked.</summary>
    static Dish LockedDish(string name)
    {
        // InitDish runs first so the dish list exists before a dish is selected and looked up.
        DataManager.Instance.InitDish();
        DataManager.Instance.SaveSelectDish(name);
        Dish dish = DataManager.Instance.GetDishData(name);
        dish.isLock = true;
        // The changed dish is written back through UpdateDishData; the test does not count on the
        // returned object being the stored one.
        DataManager.Instance.UpdateDishData(dish);
        return dish;
    }
}
