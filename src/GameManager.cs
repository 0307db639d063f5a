using UnityEngine;

/// <summary>
/// Moves the selected dish on to its next stage when a stage ends and returns to the restaurant.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// 当前阶段完成
    /// </summary>
    public void GameFinished()
    {
        DataManager dataManager = Singleton<DataManager>.Instance;
        Dish dish = dataManager.GetDishData(dataManager.GetGameData().selectDishName);
        dish.curPhase++;
        dataManager.UpdateDishData(dish);
        // 最后一个阶段完成后，回到餐馆直接开始吃
        if (dish.curPhase >= dish.maxPhase)
        {
            dataManager.SaveGameState(GameState.onGameFinished);
        }
        else
        {
            dataManager.SaveGameState(GameState.onResturant);
        }
        Singleton<SceneLoader>.Instance.LoadScene("餐馆内部", true, true);
    }
}
