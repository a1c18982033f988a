/*
 * Shows the outcome of a minigame when navigated to with MinigameResultPageNavigationParameters.
 * It runs the score breakdown animation, adds experience, sends an analytics record and picks the
 * success or fail background. If the local user is not authenticated, it shows a login message;
 * otherwise it loads leaderboards and lists up to three entries: the rank above the player, the
 * player, and the rank below. Done stays disabled until ScoreCounter signals that the breakdown
 * has finished. Update spins the loading indicator and lets a touch or the S key skip the
 * animation, and OnGUI draws debug text when debug mode is on.
 */
using Audio;
using Pages.Minigames;
using Profile;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using PagesSystem;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.Linq;
using Leaderboard;
using System;
using DebugHelpers;
using Challenges;

namespace Pages
{
    public class MinigameResultPage : PageContent
    {
        public override string Title { get { return "INTEL COLLECTED"; } }

        [SerializeField]
        Image backgroundImage;

        // Fail/Complete message
        [SerializeField]
        private Text SuccessText;
        // Score
        [SerializeField]
        private Text ScoreText;
        // Slider
        [SerializeField]
        private ScoreCounter ScoreCounter;

        [SerializeField]
        private Button Done;

        // Your friends scores
        [SerializeField]
        private Transform LeaderboardRecordsPanel;

        [SerializeField]
        private GameObject LeaderboardRecordPrefab;

        [SerializeField]
        private Image LoadLeaderboardIndicator;

        [SerializeField]
        private Text LoadLeaderboardErrorMessage;

        [SerializeField]
        private Sprite backgroundSpriteSuccess;

        [SerializeField]
        private Sprite backgroundSpriteFail;



        /// <summary>
        /// Set in OnNavigatedTo; the leaderboard callbacks read it for the loader request, the
        /// leaderboard ID and the game name.
        /// </summary>
        Minigame _minigame;
        public override bool IsBackButtonVisible => false;
        public override bool IsProfileButtonVisibe => false;

        /// <summary>
        /// Assigned inside the leaderboard success callback and drawn by OnGUI.
        /// </summary>
        string debug_GUI = string.Empty;

        void Start()
        {
            // Done goes back one page on the PageStack.
            Done.onClick.AddListener(() =>
            {
                Singleton<PageStack>.Instance.GoBack(NavigationParameters.None, true, false);
            });
        }

        void ShowLeaderboards()
        {

        }

        /// <summary>
        /// The listener is added for each result and removed in ActivateDoneButton, so it fires
        /// once per result. Experience is added with the full total at once, whatever state the
        /// animation is in.
        /// </summary>
        void SetResult(MinigameResult result)
        {
            this.ScoreCounter.onFinishedBreakdownAnimation.AddListener(ActivateDoneButton);

            this.ScoreCounter.SetScoreBreakdown(result.ScoreBreakdown);
            this.ScoreCounter.RunBreakdownAnimation();
            

            Singleton<ProfileLevel>.Instance.AddExperience(result.ScoreBreakdown.GetTotalScore());
        }

        void ActivateDoneButton()
        {
            // Unsubscribing here keeps a later SetResult from stacking a second handler.
            this.ScoreCounter.onFinishedBreakdownAnimation.RemoveListener(ActivateDoneButton);
            
            Done.interactable = true;
        }

        void Update()
        {
            // Turns the indicator at 90 degrees per second while it is visible.
            if(LoadLeaderboardIndicator.gameObject.activeSelf)
            {
                LoadLeaderboardIndicator.transform.Rotate(Vector3.forward, Time.deltaTime * 90f);
            }


            //if you touch the screen, it will skip the score addition animation
            if (Input.touchCount > 0 && !ScoreCounter.m_SkipBreakdown)
            {
                ScoreCounter.SkipAnimation();
            }

            // The S key gives keyboard input the same skip as touch.
            if (Input.GetKeyDown(KeyCode.S) && !ScoreCounter.m_SkipBreakdown)
            {
                ScoreCounter.SkipAnimation();
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Any other parameter type is ignored, and the page is left as it was.
            if (parameters is MinigameResultPageNavigationParameters navigationParameters)
            {
                AudioMasterSystem.PlayBackgroundMusicAudio(Singleton<AudioLibrary>.Instance.MenuBackgroundMusic);

                // Stays disabled until ActivateDoneButton runs at the end of the breakdown
                // animation.
                Done.interactable = false;
                LoadLeaderboardErrorMessage.gameObject.SetActive(false);

                SetResult(navigationParameters.Result);
                _minigame = navigationParameters.MinigamePrefab;

                AnalyticsCommunication.SendRecord("Game completed", Singleton<ProfileLevel>.Instance.GetCurrentRank().displayName, _minigame.GameName, navigationParameters.MinigameDifficulty.ToString(), Singleton<ProfileLevel>.Instance.GetIntelSortLevel(), Singleton<ProfileLevel>.Instance.GetMapDecoderLevel(), Singleton<ProfileLevel>.Instance.GetCodebreakerLevel());


                if (navigationParameters.Result.Success)
                {
                    backgroundImage.sprite = backgroundSpriteSuccess;
                }
                else
                {
                    backgroundImage.sprite = backgroundSpriteFail;
                }

                // With no local user, or one who is not authenticated, no leaderboard request is
                // made, and the error text names the platform.
                if(Social.localUser == null || !Social.localUser.authenticated)
                {
                    LoadLeaderboardIndicator.gameObject.SetActive(false);
                    LoadLeaderboardErrorMessage.gameObject.SetActive(true);
                    LoadLeaderboardErrorMessage.text = string.Format("You are not Logged in to\n{0}", LeaderboardSelector.GetPlatformName()).ToUpper();
                    ScoreCounter.RunBreakdownAnimation();
                }
                else
                {
                    LoadLeaderboardIndicator.gameObject.SetActive(true);
                    // The first callback handles loaded leaderboards; the second handles a load
                    // failure.
                    LeaderboardLoader.LoadLeaderboard(_minigame,
                        (LeaderboardPageNavigationParameters leaderboardParameter) =>
                    {
                        LeaderboardPageNavigationParameters.Leaderboard leaderboard;
                        List<IScore> scores = new List<IScore>();
                        List<string> users = new List<string>(3);

                        // Three slots are pre-filled so they can be assigned by index: 0 for the
                        // rank above the player, 1 for the player, 2 for the rank below.
                        for (int i = 0; i < 3; i++)
                        {
                            users.Add(string.Empty);
                            scores.Add(null);
                        }

                        // Friends scores are used when there is at least one; otherwise global
                        // scores; if neither has any, the callback returns without building
                        // entries.
                        if (leaderboardParameter.FriendsLeaderboard.Scores.Length >= 1)
                            leaderboard = leaderboardParameter.FriendsLeaderboard;
                        else if (leaderboardParameter.GlobalLeaderboard.Scores.Length >= 1)
                            leaderboard = leaderboardParameter.GlobalLeaderboard;
                        else
                        {
                            leaderboard = null;
                            Debug.Log("Exited leaderboard early - not long enough.");
                            return;
                        }

                        var playerRank = leaderboard.PlayerScore.rank;

                        //Debug_GUI
                        StringBuilder debugBuild = new StringBuilder();


                        users[1] = leaderboard.PlayerScore.userID;
                        scores[1] = leaderboard.PlayerScore;
                        var IsPlayerPresent = false;

                        // Marks whether the player appears in the list and picks the neighbours by
                        // rank. For a player at rank 5, the score at rank 4 goes to slot 0 and the
                        // score at rank 6 to slot 2; if several scores share a rank, the last one
                        // found is kept.
                        for (int i = 0; i < leaderboard.Scores.Length; i++)
                        {
                            if (leaderboard.Scores[i].userID == leaderboard.PlayerScore.userID)
                            {
                                IsPlayerPresent = true;
                            }
                            if (leaderboard.Scores[i].rank == leaderboard.PlayerScore.rank - 1)
                            {
                                users[0] = leaderboard.Scores[i].userID;
                                scores[0] = leaderboard.Scores[i];
                            }
                            else if (leaderboard.Scores[i].rank == leaderboard.PlayerScore.rank + 1)
                            {
                                users[2] = leaderboard.Scores[i].userID;
                                scores[2] = leaderboard.Scores[i];
                            }
                        }

                        debug_GUI = debugBuild.ToString();

                        //removing score that are below friends list
                        for (int i = 2; i >= 0; i--)
                        {
                            if (string.IsNullOrEmpty(users[i]) || scores[i] == null)
                            {
                                users.RemoveAt(i);
                                scores.RemoveAt(i);
                            }
                        }

                        LoadLeaderboardIndicator.gameObject.SetActive(false);
                        // Entries are built only when the player's own score is among the loaded
                        // scores; otherwise one of the two messages below is shown.
                        if (users.Count > 0 && scores.Count > 0 && leaderboard.PlayerScore != null && IsPlayerPresent)
                        {
                            // For each returned profile, it first tries the score at the same
                            // index and falls back to a linear search by user ID, where the last
                            // match wins.
                            Social.LoadUsers(users.ToArray(), (IUserProfile[] usersProfiles) =>
                            {
                                for (int i = 0; i < usersProfiles.Length; i++)
                                {
                                    IScore score = leaderboard.Scores[i];

                                    if (score.userID != usersProfiles[i].id)
                                    {
                                        score = null;
                                        for (int j = 0; j < leaderboard.Scores.Length; j++)
                                        {
                                            if (leaderboard.Scores[j].userID == usersProfiles[i].id)
                                            {
                                                score = leaderboard.Scores[j];
                                            }
                                        }
                                    }

                                    if (score != null)
                                    {
                                        if (scores[i] != null)
                                        {
                                            // The record is parented to the panel, its scale is
                                            // reset and its local z is zeroed. SetUp receives the
                                            // profile, the matched score, the player's score
                                            // value, the leaderboard ID derived from the
                                            // minigame's type name, and the game name.
                                            var record = Instantiate(LeaderboardRecordPrefab);
                                            record.transform.SetParent(LeaderboardRecordsPanel);
                                            record.transform.localScale = Vector3.one;
                                            record.transform.localPosition = new Vector3(record.transform.localPosition.x, record.transform.localPosition.y, 0f);

                                            record.GetComponent<LeaderboardRecord>().SetUp(usersProfiles[i], 
                                                score, leaderboard.PlayerScore.value, 
                                                LeaderboardLoader.GetLeaderboardID(_minigame.GetType().ToString()), _minigame.GameName);
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogWarningFormat("We can not find a coresponding score for user {0}\n missmatch in scores and users we've recieved", usersProfiles[i].userName);
                                    }
                                }
                            });
                        }
                        else if (IsPlayerPresent)
                        {
                            LoadLeaderboardErrorMessage.gameObject.SetActive(true);
                            LoadLeaderboardErrorMessage.text = "CONNECTION ERROR";
                        }
                        else
                        {
                            LoadLeaderboardErrorMessage.gameObject.SetActive(true);
                            LoadLeaderboardErrorMessage.text = "YOU ARE NOT IN LEADERBOARDS";
                        }
                    },
                    () =>
                    {
                        // The == null check on a UnityEngine.Object is also true once the object
                        // has been destroyed, so a failure that arrives after the page's UI is
                        // gone does nothing.
                        if(LoadLeaderboardIndicator != null && LoadLeaderboardIndicator.gameObject != null)
                        {
                            LoadLeaderboardIndicator.gameObject.SetActive(false);
                            LoadLeaderboardErrorMessage.gameObject.SetActive(true);
                            LoadLeaderboardErrorMessage.text = "CONNECTION ERROR";
                        }
                    });
                }
            }
        }

        public override void OnNavigatedFrom()
        {

        }

        /// <summary>
        /// The label covers the lower-right quarter of the screen: it starts at the screen centre
        /// and is half the screen wide and high.
        /// </summary>
        void OnGUI()
        {
            if(DebugMode.DebugModeState)
                GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 2, Screen.height / 2), debug_GUI);
        }
    }
}
