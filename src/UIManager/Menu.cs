using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UIManager
{
    /// <summary>
    /// A screen or overlay menu shown by a MenuManager. Its Animator, when it has one, plays the
    /// open and close transitions through the "IsOpen" bool. A closed menu ends inactive, so the
    /// scripts on its children refresh through OnEnable when it opens again.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// The button that the Escape key clicks while this menu is shown; may be empty.
        /// </summary>
        public Button backButton;

        /// <summary>
        /// Seconds the close transition plays before the menu is deactivated.
        /// </summary>
        const float closeTime = 0.5f;

        private Animator animator;
        private bool isOpen;

        protected void Awake()
        {
            animator = GetComponent<Animator>();
            // A menu that wakes without being opened starts closed.
            if (!isOpen)
            {
                gameObject.SetActive(false);
            }
        }

        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
                if (value)
                {
                    gameObject.SetActive(true);
                }
                if (animator)
                {
                    animator.SetBool("IsOpen", value);
                }
                if (!value)
                {
                    if (gameObject.activeInHierarchy)
                    {
                        StartCoroutine(DeactivateWhenClosed());
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the menu opened at once, without a transition.
        /// </summary>
        public void OpenImmediate()
        {
            isOpen = true;
            gameObject.SetActive(true);
            if (animator)
            {
                animator.SetBool("IsOpen", true);
                animator.Play("Open");
            }
        }

        IEnumerator DeactivateWhenClosed()
        {
            // Real time, so menus also close while the game is paused.
            yield return new WaitForSecondsRealtime(closeTime);
            if (!isOpen)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
