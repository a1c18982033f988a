/*
 * Shows the global and friends leaderboards of one minigame as two tabs that share a label and a
 * status text. OnNavigatedTo captures a blurred background, waits 0.1 s and switches to the global
 * tab. For an authenticated platform user it then checks the connection and asks LeaderboardLoader
 * for both boards; any failure ends on the error panel. BuildingLeaderboards clears old rows,
 * stores the score counts and builds global rows and then friends rows, chained through
 * CreateLeaderboard's nextAction, so the last board hides the wait screen. OnPageAnimateTransition
 * fades content and background in step with the page transition.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

using Pages.Minigames;

using PopUp;
using Leaderboard;

namespace Pages
{
    public class LeaderboardForMinigamePage : PageContent, IPageAnimationDelegate
    {
        private string _pageTitle = string.Empty;
        [SerializeField]
        GameObject RecordPrefab;

        [SerializeField]
        Transform ParentGlobal;
        [SerializeField]
        Transform ParentFriend;

        [SerializeField]
        GameObject ContentGlobal;

        [SerializeField]
        GameObject ContentFriends;
        [SerializeField]
        Text Label;
        [SerializeField]
        Button GoToFriends;
        [SerializeField]
        Button GoToGlobal;

        [SerializeField]
        Text Error;
        [SerializeField]
        private GameObject ErrorMessageParent;

        [SerializeField]
        private Text ErrorMessageText;
        public Image background;
        public CanvasGroup contentGroup;


        /// <summary>
        /// Score counts received for each board, set in BuildingLeaderboards and read by the tab
        /// buttons; zero shows the no-scores text.
        /// </summary>
        int numberOfFriends = 0;
        int numberOfGlobal = 0;
        void Awake()
        {
            // Each tab button hides itself and shows the other, so only one is visible; invoking
            // its onClick in code switches tabs and rewrites the status text.
            GoToFriends.onClick.AddListener(
                () =>
                {
                    GoToGlobal.gameObject.SetActive(true);
                    GoToFriends.gameObject.SetActive(false);
                    ContentFriends.SetActive(true);
                    ContentGlobal.SetActive(false);
                    Label.text = "FRIENDS";
                    Error.text = string.Format("{0}", numberOfFriends > 0 ? "number of scores: " + numberOfFriends : "there are no scores F");
                }
            );

            GoToGlobal.onClick.AddListener(
                () =>
                {

                    GoToGlobal.gameObject.SetActive(false);
                    GoToFriends.gameObject.SetActive(true);

                    ContentFriends.SetActive(false);
    

                    ContentGlobal.SetActive(true);
                    Label.text = "GLOBAL";

                    Error.text = string.Format("{0}", numberOfGlobal > 0 ? "number of scores: " + numberOfGlobal : "there are no scores G");

                }
            );

        }

        void BuildingLeaderboards(LeaderboardPageNavigationParameters leaderboardParameters)
        {
            _pageTitle = leaderboardParameters.MinigameName;

            // Rows from an earlier visit are removed before any new ones are built.
            ExtensionMethods.DestroyAllChildren(ParentGlobal);
            ExtensionMethods.DestroyAllChildren(ParentFriend);

            // Rows are built only when both boards have results and succeeded; if either fails,
            // neither board is shown.
            if (leaderboardParameters.GlobalLeaderboard.RecivedResults && leaderboardParameters.GlobalLeaderboard.Result && leaderboardParameters.FriendsLeaderboard.RecivedResults && leaderboardParameters.FriendsLeaderboard.Result)
            {
                // The wait screen reopens for the row-building phase; cancelling it goes back a
                // page, and the last CreateLeaderboard in the chain hides it.
                PleaseWait.Show("GETTING SCORES", true, () => { PageStack.Instance.GoBack(true); });
                numberOfGlobal = leaderboardParameters.GlobalLeaderboard.Scores.Length;
                numberOfFriends = leaderboardParameters.FriendsLeaderboard.Scores.Length;
                // Refresh the visible tab's status text with the new counts.
                (ContentFriends.activeSelf ? GoToFriends : GoToGlobal).onClick.Invoke();

                // The friends board is built only once the global one finishes; its nextAction is
                // null, which marks it as the end of the chain.
                CreateLeaderboard(leaderboardParameters.GlobalLeaderboard, ParentGlobal, leaderboardParameters.Minigame, () => { CreateLeaderboard(leaderboardParameters.FriendsLeaderboard, ParentFriend, leaderboardParameters.Minigame, null); });


            }
            else
            {
                ShowErrorPage("COULD NOT CONNECT");
            }
        }


        void CreateLeaderboard(LeaderboardPageNavigationParameters.Leaderboard leaderboard, Transform parentForRecords, Minigames.Minigame minigame, System.Action nextAction)
        {

            // A board with no player score or no scores skips LoadUsers and builds no rows.
            if (leaderboard.PlayerScore != null && leaderboard.Scores.Length > 0)
            {
                string[] userIds = new string[leaderboard.Scores.Length];
                for (int i = 0; i < leaderboard.Scores.Length; i++)
                {
                    userIds[i] = leaderboard.Scores[i].userID;
                }

                // Social.LoadUsers answers asynchronously, so the rows are cleared again inside
                // the callback, right before they are built.
                Social.LoadUsers(userIds, (usersProfiles) => {
                    ExtensionMethods.DestroyAllChildren(parentForRecords);

                    // Profiles are matched to scores by position first; on a mismatch all scores
                    // are searched for the profile's id and the last match wins. With scores [A,
                    // B] and profiles [B, A], each position mismatches and the search finds the
                    // right score.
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

                            // Only scores above zero get a row.
                            if (parentForRecords != null && score.value > 0) // MUST HAVE RESULTS!
                            {
                                // SetParent keeps the world transform by default, so scale and
                                // local z are reset afterwards to fit the row into the list.
                                GameObject record = Instantiate(RecordPrefab);
                                record.transform.SetParent(parentForRecords);
                                record.transform.localScale = Vector3.one;
                                record.transform.localPosition = new Vector3(record.transform.localPosition.x, record.transform.localPosition.y, 0);

                                // The leaderboard id is looked up from the minigame's runtime type
                                // name, so renaming that class changes the lookup.
                                record.GetComponent<LeaderboardRecord>().SetUp(usersProfiles[i], score, leaderboard.PlayerScore.value, LeaderboardLoader.GetLeaderboardID(minigame.GetType().ToString()), minigame.GameName);
                                              
                            }
                        }
                        else
                        {
                            Debug.LogWarningFormat("We can not find a coresponding score for user {0}\n missmatch in scores and users we've recieved", usersProfiles[i].userName);
                        }
                    }
                    // Only the last board of the chain hides the wait screen; the others hand over
                    // to the next build.
                    if (nextAction == null)
                    {
                        PopUp.PleaseWait.Hide();
                    }
                    else
                    {
                        nextAction();
                    }
                });
            }
            else
            {
                // Only the board of the visible tab writes the shared text.
                if ((parentForRecords == ParentFriend) == ContentFriends.activeSelf)
                {
                    Error.text = "Scores are empty";
                }
                if (nextAction == null)
                {
                    PopUp.PleaseWait.Hide();
                }
                else
                {
                    nextAction();
                }
            }
        }


        private void ShowErrorPage(string message)
        {
            ErrorMessageParent.SetActive(true);
            ErrorMessageText.text = message.ToUpper();
        }

        public override bool IsProfileButtonVisibe
        {
            get
            {
                return false;
            }
        }
        public override bool IsBackButtonVisible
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

        public override PageTransitionType TransitionType
        {
            get { return PageTransitionType.Vertical; }
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            BlurBackgroundCapture.Run();

            StartCoroutine(Utilities.WaitAndDoAction(0.1f, () =>
            {
                // subPageParameters is used without a null check, so this page must be given
                // ChooseDifficultySubPageNavigationParameters.
                ChooseDifficultySubPageNavigationParameters subPageParameters = parameters as ChooseDifficultySubPageNavigationParameters;

                // Forces the global tab and refreshes its status text with the counts from the
                // previous visit before new scores arrive.
                GoToGlobal.onClick.Invoke();
                ErrorMessageParent.SetActive(false);
                if (Social.localUser.authenticated)
                {
                    // Cancelling the wait screen navigates back out of this page.
                    PleaseWait.Show("GETTING SCORES", true, () => { PageStack.Instance.GoBack(true); });

                    StartCoroutine(BackendCommunication.CheckInternet(
                        () => {
                            // On success the wait screen is hidden and BuildingLeaderboards shows
                            // it again while rows are made; a load failure shows the error panel
                            // instead.
                            LeaderboardLoader.ShowLeaderboard(subPageParameters.minigame,
                                leaderboardParameters => {
                                    Debug.Log("building leaderboards");
                                    PleaseWait.Hide();
                                    BuildingLeaderboards(leaderboardParameters);
                                }, () => {
                                    PleaseWait.Hide();
                                    ShowErrorPage(string.Format("Failed to load leaderboard"));
                                }
                            );
                        },
                        () => {
                            // A failed connection check also ends on the error panel.
                            Debug.LogWarning("User is not logged in");
                            PleaseWait.Hide();
                            ShowErrorPage(string.Format("Connection failed"));
                        }
                    ));
                }
                else
                {
                    PleaseWait.Hide();
                    // The message names the platform reported by LeaderboardSelector.
                    ShowErrorPage(string.Format("You are not logged in to\n{0}", Leaderboard.LeaderboardSelector.GetPlatformName()));
                }
            }));
        }

        public void OnPageAnimateTransition(float animationProgress, float easedAnimationProgress, PageAnimationTransitionDirection transitionDirection)
        {
            // Going forwards, the background and content fade in with progress. Going back, they
            // fade out.
            float backgroundAlpha = transitionDirection == PageAnimationTransitionDirection.Forwards ? animationProgress : 1f - animationProgress;

            contentGroup.alpha = backgroundAlpha;
            // Example: forwards at progress 0.25 gives alpha 0.25 and a background a quarter of
            // the way from clear white to gray; backwards at 0.25 gives 0.75.
            background.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.gray, backgroundAlpha);
        }
    }
}
