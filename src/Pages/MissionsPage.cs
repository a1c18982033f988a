/*
 * Builds the mission selection page. On wake it binds buttons that open the difficulty page for
 * their minigame, the prize-drop page, an in-app browser, and navigation to this page itself. Each
 * enable refreshes those mission buttons, and each arrival reloads prize-drop times and starts a
 * countdown to the current drop's end or the next drop's start.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;
using Pages.Minigames;

namespace Pages
{
    public class MissionsPage : PageContent
    {
        public override string Title
        {
            get { return "MISSION SELECT"; }
        }

        public Minigame IntelSortMinigame, CodebreakerMinigame, RadioMinigame, SaperMinigame;

        public MissionButton IntelSortButton, CodebreakerButton, RadioButton, SaperButton;

        public Button PrizeDrop;
        public Text PrizeDropText;

        public Button DRARENIAChallangeButton;

        public Button NotificationImage;
        public Button ComingSoon;

        public void Awake()
        {
            Utilities.IsNotNull(IntelSortButton);
            Utilities.IsNotNull(CodebreakerButton);
            Utilities.IsNotNull(SaperButton);

            // Each button carries its minigame in the navigation parameters, so the difficulty
            // page knows which game it was opened for.
            PageUtilities.AddListenerToPageButton<MinigameChooseDifficultyPage>(
                IntelSortButton.Button,
                new MinigameChooseDifficultyNavigationParameters(IntelSortMinigame));

            PageUtilities.AddListenerToPageButton<MinigameChooseDifficultyPage>(
                CodebreakerButton.Button,
                new MinigameChooseDifficultyNavigationParameters(CodebreakerMinigame));

            PageUtilities.AddListenerToPageButton<MinigameChooseDifficultyPage>(
                SaperButton.Button,
                new MinigameChooseDifficultyNavigationParameters(SaperMinigame));

            DRARENIAChallangeButton.onClick.AddListener(OpenBrowser);

            PageUtilities.AddListenerToPageButton<PrizeDropPage>(
                PrizeDrop);

            // Navigates to this same page type.
            PageUtilities.AddListenerToPageButton<MissionsPage>(NotificationImage);
        }

        private void OnEnable()
        {
            // Repeated on each enable, not only once in Awake.
            IntelSortButton.SetUp(IntelSortMinigame);
            CodebreakerButton.SetUp(CodebreakerMinigame);
            SaperButton.SetUp(SaperMinigame);
        }
        

        void OnNavigatedHere()
        {
            PrizeDropSystem.PrizeDrops.LoadPrizeDropCurrentAndFuture();
            UpdateUI();
        }

        void UpdateUI()
        {
            PrizeDrop.interactable = true;
            if (PrizeDropSystem.PrizeDrops.CurrentPrizeDropTime.IsCurrent)
            {
                // OnNavigatedHere is handed to the timer as a callback; when invoked, it reloads
                // the prize-drop times and rebuilds this display.
                StartCoroutine(PrizeDropSystem.PrizeDrops.UpdateTimer(PrizeDropText, PrizeDropSystem.PrizeDrops.CurrentPrizeDropTime.EndDate, OnNavigatedHere));
            }
            else if (PrizeDropSystem.PrizeDrops.FuturePrizeDropTime.WillStartInFuture())
            {
                StartCoroutine(PrizeDropSystem.PrizeDrops.UpdateTimer(PrizeDropText, PrizeDropSystem.PrizeDrops.FuturePrizeDropTime.StartDate, OnNavigatedHere));
            }
            else
            {
                // With neither a running nor an upcoming drop, a blank countdown is shown.
                PrizeDropText.text = "-- : -- : -- : --";
            }


        }

        private void OpenBrowser()
        {
            // These options style the in-app browser: a fixed title instead of the URL, the
            // colors, the back label and pinch zoom.
            InAppBrowser.DisplayOptions options = new InAppBrowser.DisplayOptions();
            options.displayURLAsPageTitle = false;
            options.pageTitle = "DRARENIA CHALLENGES";
            options.textColor = "#AE9A3F";
            options.backButtonText = "BACK";
            options.barBackgroundColor = "#000000";
            options.pinchAndZoomEnabled = true;

            InAppBrowser.OpenURL("http://challenges.example/", options);
        }
        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The parameters are not used; every arrival reloads the prize drops.
            OnNavigatedHere();
        }
    }
}
