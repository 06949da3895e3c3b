namespace DoorNinja
{
    /// <summary>
    /// A screen of the door game's UI, shown by DN_UIManager.
    /// </summary>
    public class DN_Menu : UIManager.Menu
    {
    }
}
