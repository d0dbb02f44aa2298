/// <summary>
/// Difficulty of a mission, from easiest to hardest.
/// </summary>
public enum Difficult
{
    EASY,
    MEDIUM,
    HARD,
    EXTREME
}
