namespace Pages
{
    using PagesSystem;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The specialist cipher page, opened from the cipher button once enough intel is collected.
    /// Its message is typed out once the page has finished animating in.
    /// </summary>
    public class CipherPage : PageContent
    {
        public Text cipherText;

        [TextArea]
        public string cipherMessage = "SPECIALIST CLEARANCE GRANTED";

        private Typewriter typewriter;

        public override string Title
        {
            get { return "CIPHER"; }
        }

        public override bool IsProfileButtonVisibe
        {
            get { return false; }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            cipherText.text = cipherMessage;

            // Without a Typewriter on the text the message simply shows at once.
            typewriter = cipherText.GetComponent<Typewriter>();
            if (typewriter != null)
            {
                typewriter.Reset();
            }
        }

        public override void OnNavigatedToAnimationComplete()
        {
            base.OnNavigatedToAnimationComplete();

            if (typewriter != null)
            {
                StartCoroutine(typewriter.RunTypewriter());
            }
        }

        public override void OnNavigatedFrom()
        {
            // Leaving mid-way shows the whole message rather than a half-typed one.
            StopAllCoroutines();
            cipherText.text = cipherMessage;
        }
    }
}
