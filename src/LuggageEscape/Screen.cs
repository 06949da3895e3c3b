namespace LuggageEscape
{
    /// <summary>
    /// One of this mini-game's screens (title, pause, in game, game over), shown by LE_ManageUI.
    /// </summary>
    public class Screen : UIManager.Menu
    {
    }
}
