/*
 * A Codebreaker debug page with a fixed title and the profile button hidden; it does nothing when
 * navigated to or from.
 */
using PagesSystem;
using UnityEngine;

namespace Pages.Minigames.Codebreaker
{
    public class CodebreakerDebugPage : PageContent
    {
        public override bool IsProfileButtonVisibe => false;

        public override string Title => "Codebreaker DEBUG";

        public override void OnNavigatedFrom()
        {
           
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }
    }
}
