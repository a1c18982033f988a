/*
 * A titled page with no profile button whose three public methods each open a fixed external web
 * page through Application.OpenURL.
 */
using UnityEngine;

namespace Pages
{
    /// <summary>
    /// Controller for the Partners page.
    /// </summary>
    public class PartnersPage : PagesSystem.PageContent
    { 
        // UI Properties
        public override bool IsTitleBarVisible { get { return true; } }
        public override string Title { get { return "PARTNERS"; } }
        public override bool IsProfileButtonVisibe { get { return false; } }
        
        // Navigation
        public override void OnNavigatedFrom() { }
        public override void OnNavigatedTo(PagesSystem.NavigationParameters parameters) { }

        /// <summary>
        /// The Open methods change nothing on the page; each only hands its address to the
        /// platform.
        /// </summary>
        public void OpenBletchley()
        {
            Application.OpenURL("https://bletchleypark.org.uk/");

        }

        public void OpenTNMOC()
        {
            Application.OpenURL("http://www.tnmoc.org/");
        }

        public void OpenCSC()
        {
            Application.OpenURL("https://www.cybersecuritychallenge.org.uk/");

        }


    }
}
