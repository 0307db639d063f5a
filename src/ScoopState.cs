/// <summary>
/// Seven scoop states from wait to disable, numbered 0 to 6 in order.
/// </summary>
public enum ScoopState
{
    wait,
    moving,
    moveToDest,
    moveToDefaultPos,
    moveToDest2,
    cucumber,
    disable
}
