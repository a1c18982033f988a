/*
 * An abstract test page whose first two buttons open the minigame page for a chosen minigame
 * prefab at Beginner difficulty and whose other two navigate to Page3 and Page4. All four buttons
 * are wired once in Awake.
 */
namespace Pages
{
    public abstract class TestPage : PagesSystem.PageContent
    {
        // Flags
        public override bool CanStayOnStack { get { return true; } }
        public override bool IsTitleBarVisible { get { return false; } }

        // Minigames
        public Minigames.Minigame Minigame1;
        public Minigames.Minigame Minigame2;

        // Navigation buttons
        public UnityEngine.UI.Button Page1Button;
        public UnityEngine.UI.Button Page2Button;
        public UnityEngine.UI.Button Page3Button;
        public UnityEngine.UI.Button Page4Button;

        private void Awake()
        {
            AddMinigameToPageButton(Minigame1, Page1Button);
            AddMinigameToPageButton(Minigame2, Page2Button);

            PagesSystem.PageUtilities.AddListenerToPageButton<Page3>(Page3Button, true);
            PagesSystem.PageUtilities.AddListenerToPageButton<Page4>(Page4Button, true);
        }

        private void AddMinigameToPageButton(Minigames.Minigame minigamePrefab, UnityEngine.UI.Button button)
        {
            // The lambda captures the prefab passed in, so each button keeps its own minigame even
            // though one helper wires both.
            button.onClick.AddListener(() =>
            {
                MinigamePageNavigationParameters parameters = new MinigamePageNavigationParameters()
                {
                    MinigamePrefab = minigamePrefab,
                    MinigameDifficulty = Minigames.MinigameDifficulty.Beginner,
                };

                Singleton<PagesSystem.PageStack>.Instance.Navigate<MinigamePage>(parameters, true, false, false);
            });
        }

        public override void OnNavigatedTo(PagesSystem.NavigationParameters parameters) { }

        public override void OnNavigatedFrom() { }
    }
}
