/// <summary>
/// Save state shared between scenes.
/// </summary>
public static class SaveLoadManager
{
    /// <summary>
    /// Set to true by the menu when it opens and by the end of the prologue before the game scene
    /// loads.
    /// </summary>
    public static bool IsNewGame;
}
