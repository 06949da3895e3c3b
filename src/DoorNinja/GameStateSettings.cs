/*
 * Attached to Animator states, it makes entering a state set GameManager's state and
 * DN_UIManager's menu, and optionally the time scale and music volume; the -1 defaults leave those
 * unchanged, since only values of zero or more are applied.
 */
using UnityEngine;

namespace DoorNinja
{
    public class GameStateSettings : StateMachineBehaviour
    {
        public GameManager.State gameState;
        public DN_Menu screen;

        public float timeScale = -1;
        [Tooltip("Background music volume for this state, normalized in the [0, 1] range")]
        public float bgmVolume = -1;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameManager.instance.currentState = gameState;

            DN_UIManager.instance.ShowMenu(screen);

            if(timeScale >= 0)
                Time.timeScale = timeScale;

            if(bgmVolume >= 0)
                DoorNinjaBGMManager.instance.music.volume = bgmVolume;
        }
    }
}
