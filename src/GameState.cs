/// <summary>
/// Four phases, onTitle, onResturant, onGame and onGameFinished, valued 0 to 3.
/// </summary>
public enum GameState
{
    onTitle,
    onResturant,
    onGame,
    onGameFinished
}
