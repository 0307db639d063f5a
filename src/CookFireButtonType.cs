/// <summary>
/// Three button kinds, none, add and reduce, numbered 0 to 2.
/// </summary>
public enum CookFireButtonType
{
    none,
    add,
    reduce
}
