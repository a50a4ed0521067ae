/// <summary>
/// Two sides, Blue and Purple, with default values 0 and 1.
/// </summary>
public enum Team
{
    Blue,
    Purple
}
