namespace DoorNinja
{
    /// <summary>
    /// Music manager for the door game, exposed as a scene-wide instance.
    /// </summary>
    public class DoorNinjaBGMManager : UIManager.BGMManager
    {
        public static DoorNinjaBGMManager instance;

        void Awake()
        {
            instance = this;
        }
    }
}
