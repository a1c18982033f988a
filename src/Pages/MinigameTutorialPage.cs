/*
 * A pre-game page for a minigame. OnNavigatedTo takes the minigame and difficulty from
 * MinigamePageNavigationParameters, swaps the background photos, and shows one of three things: an
 * instructional tutorial message, a "did you know" message, or a non-instructional message or
 * recruitment poster. It also advances the counter in DidYouKnowMessages. The start button is
 * ignored until the navigation animation completes; after that it fades the screen and navigates
 * to MinigamePage on the next frame. A tutorial sprite loaded from Resources is unloaded when the
 * page is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Pages.Minigames;
using PagesSystem;
using Profile;
using UnityEngine;
using UnityEngine.UI;
using Pages.Minigames.TutorialMessages;
using Pages.Minigames.TutorialMessages.TutHelperClasses;

namespace Pages
{
    public class MinigameTutorialPage : PageContent
    {
        [SerializeField]
        private Evrefen.OldFilmBackground Background;
        [SerializeField]
        private Image TutorialImage;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text TutorialText;
        [SerializeField]
        private Image poster;
        [SerializeField]
        private Button StartMinigame;
        [SerializeField]
        private DidYouKnowMessages dykMessages;

        MinigameDifficulty _difficulty;
        Minigame _minigame;
        /// <summary>
        /// Set only after SetupTutMessage loads a sprite through Resources.Load, so that OnDestroy
        /// unloads only that sprite.
        /// </summary>
        bool _unloadOnDestroy;

        /// <summary>
        /// Stays false until OnNavigatedToAnimationComplete, so presses during the entry transition
        /// are ignored.
        /// </summary>
        bool _canUseButton;

        public override bool CanStayOnStack => false;

        public override bool IsProfileButtonVisibe => false;

        public override string Title
        {
            get
            {
                // Reads _minigame, so it is only valid after OnNavigatedTo has set it.
                return _minigame.GameName;
            }
        }

        void Awake()
        {
            this.StartMinigame.onClick.AddListener(OnStartButtonPressed);                    
        }

        void OnDestroy()
        {
            if (_unloadOnDestroy)
                Resources.UnloadAsset(TutorialImage.sprite);
        }

        void OnStartButtonPressed()
        {
            if(_canUseButton)
            {
                Singleton<ScreenFade>.Instance.SetFade(1f);

                StartCoroutine(LoadMinigame());
                
            }
        }

        /// <summary>
        /// Navigation happens one frame after the fade is set to 1, not in the same frame as the
        /// press.
        /// </summary>
        IEnumerator LoadMinigame()
        {
            
            yield return null;

            Singleton<PageStack>.Instance.Navigate<MinigamePage>(new MinigamePageNavigationParameters(_minigame, _difficulty), false, false, false);
        }

        public override void OnNavigatedFrom()
        {

        }

        public override void OnNavigatedToAnimationComplete()
        {
            base.OnNavigatedToAnimationComplete();

            _canUseButton = true;
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            
            // Make sure the parameters are correct
            if (!(parameters is MinigamePageNavigationParameters navigationParameters))
            {
                Debug.LogError("Wrong navigation parameter");
                return;
            }
    
            _difficulty = navigationParameters.MinigameDifficulty;
            _minigame = navigationParameters.MinigamePrefab;
            Background.SwapToNewPhotoCollection(navigationParameters.MinigamePrefab.BackgroundPhotos);




            // Both lookups use the minigame's type name, the difficulty and the player's current
            // level in that minigame.
            TutorialMessage tutorialMessage = MinigamePreGameTexts.GetTutMessageForMinigame(_minigame.GetType().ToString(),
                navigationParameters.MinigameDifficulty,
                Singleton<ProfileLevel>.Instance.GetMinigameLevel(_minigame).Level.Value);


            bool isMinigameTutorial = MinigamePreGameTexts.IsCurrentMessageInstructional(_minigame.GetType().ToString(),
                navigationParameters.MinigameDifficulty,
                Singleton<ProfileLevel>.Instance.GetMinigameLevel(_minigame).Level.Value);

            bool showDidYouKnow = this.dykMessages.CanShowMessage();



            // An instructional message is always shown, and the counter goes up only when no "did
            // you know" message is due. Otherwise a due "did you know" message is shown and
            // marked; if none is due, the counter goes up and the tutorial message is shown.
            if (isMinigameTutorial)
            {
                SetupTutMessage(tutorialMessage);

                if (!showDidYouKnow)
                {
                    this.dykMessages.IncremenetMessageCounter();
                }
            }
            else if (showDidYouKnow)
            {
                // Hides the poster, since SetupDYKMessage does not change it.
                this.poster.enabled = false;
                SetupDYKMessage(this.dykMessages.GetMessage());
                this.dykMessages.MarkCurrentMessage();
            }
            else
            {
                this.dykMessages.IncremenetMessageCounter();
                SetupTutMessage(tutorialMessage);
            }
        }

        void SetupTutMessage(TutorialMessage tutorialMessage)
        {
            // A missing message logs an error and leaves the texts and images as they were.
            if (tutorialMessage == null)
            {
                Debug.LogError("Can not set tutorial page, Could not find MinigamePreGameText, check if JSON file have correct minigame ID set up");
                return;
            }

            // The poster variant uses a fixed title and shows only the poster, hiding the tutorial
            // image and text.
            if (tutorialMessage.IsPoster())
            {
                this.titleText.text = "JOIN THE RAIDERS";
                this.TutorialImage.enabled = false;
                this.TutorialText.enabled = false;
                this.poster.enabled = true;
            }
            else
            {
                this.titleText.text = tutorialMessage.Title.ToUpper();
                this.TutorialText.text = string.Format("{0}", tutorialMessage.TutorialString);
                this.TutorialImage.enabled = true;
                this.TutorialText.enabled = true;
                this.poster.enabled = false;

                // When the path is empty, the image stays enabled with whatever sprite it already
                // had.
                if (!string.IsNullOrEmpty(tutorialMessage.PathToImage))
                {
                    TutorialImage.sprite = Resources.Load<Sprite>(tutorialMessage.PathToImage);
                    _unloadOnDestroy = true;
                }
                else
                {
                    Debug.LogErrorFormat("MinigameTutorialPage Error: {0} does not have image for difficulty", _minigame.GameName);
                }
            }
        }

        /// <summary>
        /// Sets the texts and the sprite straight from the message and does not change the enabled
        /// state of the tutorial image or text. The sprite does not come from Resources.Load, so
        /// _unloadOnDestroy stays unchanged.
        /// </summary>
        void SetupDYKMessage(DidYouKnowMessages.Message message)
        {
            this.titleText.text = "DID YOU KNOW?";
            this.TutorialText.text = message.message;
            this.TutorialImage.sprite = message.image;
            
        }
    }
}
