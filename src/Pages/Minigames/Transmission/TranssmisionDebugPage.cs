/*
 * Describes a debug page with a fixed title that hides the profile button and takes no action when
 * navigated to or from.
 */
using UnityEngine;
using PagesSystem;

namespace Pages.Minigames.Transmission
{
    public class TranssmisionDebugPage : PageContent
    {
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
                return "Transsmision DEBUG";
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
