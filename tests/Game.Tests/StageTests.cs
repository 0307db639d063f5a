using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrabTests : GameTest
{
    [Fact]
    public void PeelingSixCrabsFinishesTheStage()
    {
        Singleton<DataManager>.Instance.InitDish();
        Singleton<DataManager>.Instance.SaveSelectDish("虾生寿司");
        Crab[] crabs = new Crab[6];
        Host.BuildScene(() =>
        {
            MainCamera();
            Add<SushiMakeTimer>(Obj("Timer"), t => t.textTime = Add<Text>(Obj("Time")));
            Add<TipsFinger>(Obj("Finger"), f => f.boneFinger = Add<UnityArmatureComponent>(Obj("Bone")));
            Add<CrabManager>(Obj("CrabManager"));
            for (int i = 0; i < 6; i++)
            {
                GameObject go = Box("Crab" + i, -5 + 2 * i, 0);
                go.tag = "Crab";
                crabs[i] = Add<Crab>(go, c => c.crabAnimation = Add<UnityArmatureComponent>(go));
            }
        });
        Host.RunFrames(2);
        foreach (Crab crab in crabs)
            for (int n = 1; n <= 3; n++)
            {
                Host.Tap(crab.transform.position);
                Assert.Equal("PeelOffCrab_Step" + n, crab.crabAnimation.animation.lastAnimationName);
            }
        Host.RunSeconds(1.9f);
        Assert.Empty(Host.LoadedScenes);
        Host.RunSeconds(0.2f);
        Assert.Equal(new[] { "餐馆内部" }, Host.LoadedScenes);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDishData("虾生寿司").curPhase);
        Assert.True(Singleton<DataManager>.Instance.GetGameData().makeTime > 0);
        NoErrors();
    }
}
