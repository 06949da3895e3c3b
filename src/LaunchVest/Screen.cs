namespace LaunchVest
{
    /// <summary>
    /// One of this mini-game's screens (title, settings, info, pause, in game, game over), shown by
    /// LaunchVestUIManager.
    /// </summary>
    public class Screen : UIManager.Menu
    {
    }
}
