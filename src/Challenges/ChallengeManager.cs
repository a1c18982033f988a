/*
 * Turns gameplay events into challenge popups. A tag is looked up among this component's
 * challenges, and only a found challenge whose status check is false goes to the shared popup. The
 * popup is fetched in Awake, so calls must come after it.
 */
using UnityEngine;
using Pages.Minigames;

namespace Challenges
{
    public class ChallengeManager : MonoBehaviour
    {
        public Challenge[] Challenges;

        public ChallengeElement ChallengeElementPrefab;
        ChallengePopup ChallengePopup;
        private void Awake()
        {
            ChallengePopup = global::ChallengePopup.instance;
        }
        public void TryCompleteChallenge(string tag)
        {
            var challenge = ChallengeSystem.instance.FindSpecificChallenge(Challenges, tag);

            if(challenge != null && !ChallengeSystem.instance.CheckChallengeStatus(challenge))
            {
                ChallengePopup.CreateChallengeElement(challenge, ChallengeElementPrefab);
            }
        }

        public void TryCompleteDifficultyChallenge(Minigame minigame)
        {
            Debug.Log(minigame.name);

            // The checks run in order and the first match wins, so a name containing both Intel
            // and Map gives Sorter; other names do nothing.
            if(minigame.name.Contains("Intel"))
            {
                TryCompleteChallenge("Sorter");
            }
            else if(minigame.name.Contains("Codebreaker"))
            {
                TryCompleteChallenge("Breaker");
            }
            else if(minigame.name.Contains("Map"))
            {
                TryCompleteChallenge("Decoder");
            }
        }
    }
}
