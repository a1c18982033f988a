/*
 * Base for a settings panel that one button opens and another closes; opening hides the open
 * button and closing shows it again. Subclasses that override Awake must call the base to keep the
 * buttons wired and the menu open at start.
 */
namespace Pages.Minigames
{
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class GameModifier : MonoBehaviour
    {
        public Button ShowModificationWindowButton;
        public Button HideModificationWindowButton;
        public CanvasGroup GameModificationMenu;

        public void OpenGameModificationMenu()
        {
            this.GameModificationMenu.gameObject.SetActive(true);
            this.GameModificationMenu.alpha = 1f;
            this.ShowModificationWindowButton.gameObject.SetActive(false);
        }

        public void HideGameModificationMenu()
        {
            this.GameModificationMenu.gameObject.SetActive(false);
            this.ShowModificationWindowButton.gameObject.SetActive(true);
        }

        protected virtual void Awake()
        {
            this.ShowModificationWindowButton.onClick.AddListener(this.OpenGameModificationMenu);
            this.HideModificationWindowButton.onClick.AddListener(this.HideGameModificationMenu);
            // The menu starts open at full opacity whenever the component wakes.
            this.OpenGameModificationMenu();
            this.GameModificationMenu.alpha = 1f;
        }
    }
}
