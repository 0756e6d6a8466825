/// <summary>
/// Three values, no1 to no3, with implicit ordinals 0, 1 and 2.
/// </summary>
public enum AggressionBot
{
    no1,
    no2,
    no3
}
