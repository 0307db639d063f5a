/// <summary>
/// Three states, empty, fill and cucumber, with default values 0 to 2.
/// </summary>
public enum SuShiState
{
    empty,
    fill,
    cucumber
}
