/*
 * Holds four leaderboard buttons but adds no listeners to them, and Start and both navigation
 * hooks are empty; the page only supplies the LEADERBOARDS title and hides the profile button.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

using Pages.Minigames;
namespace Pages
{
    public class LeaderboardsPage : PageContent
    {
        public Button IntelSortLeaderboard;
        public Button CodebreakerLeaderboard;
        public Button MapDecoderLeaderboard;
        public Button TransmissionLeaderboard;

        void Start()
        {
        }

        public override bool IsProfileButtonVisibe
        {
            get
            {
                return false;
            }
        }

         public override string Title
        {
            get
            {
                return "LEADERBOARDS";
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedFrom()
        {
        }
    }
}
