/// <summary>
/// Eight hint direction kinds, from axis pairs to rotate and free, numbered 0 to 7.
/// </summary>
public enum TipsDirectionType
{
    upDown,
    leftRight,
    up,
    down,
    left,
    right,
    rotate,
    free
}
