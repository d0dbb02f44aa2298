/// <summary>
/// Holds the callback type that choice windows (such as InAdWindow) run when the player has chosen.
/// </summary>
public static class ChooseController
{
    public delegate void Callback();
}
