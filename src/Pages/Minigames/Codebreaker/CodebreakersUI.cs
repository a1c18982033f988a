using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.Codebreaker
{
    /// <summary>
    /// Class responsible for gui.
    /// </summary>
    public class CodebreakersUI : MonoBehaviour
    {       
        /// <summary>
        /// The player passcode
        /// </summary>
        public Text PlayerPasscode;
        /// <summary>
        /// The victories
        /// </summary>
        public Text Victories;
        /// <summary>
        /// The number of tries
        /// </summary>
        public Text NumberOfTries;
        /// <summary>
        /// The remaining attempts
        /// </summary>
        public Text RemainingAttempts;
        /// <summary>
        /// The timer
        /// </summary>
        public Text Timer;

        public TipUI tipUI;

        /// <summary>
        /// The type writer head
        /// </summary>
        [SerializeField]
        private Image TypeWriterHead;

        /// <summary>
        /// The manager
        /// </summary>
        private CodebreakerMinigame _manager;
        private LTDescr _typeWriterHeadTween;

        public CodebreakerBackgroundScroll BackgroundScroll;

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
            Utilities.IsNotNull(PlayerPasscode, "PlayerPasscode is needed");
            Utilities.IsNotNull(Victories, "Victories is needed");
            Utilities.IsNotNull(NumberOfTries, "NumberOfTries is needed");
        }

        /// <summary>
        /// Sets up this instance.
        /// </summary>
        /// <param name="gameManager">The game manager.</param>
        public void SetUp(CodebreakerMinigame gameManager)
        {
            _manager = gameManager;
        }

        /// <summary>
        /// News the player password.
        /// </summary>
        public void NewPlayerPassword(bool isFirst = false)
        {
            PlayerPasscode.text = string.Empty;
        }

        /// <summary>
        /// Updates the type writer head position.
        /// </summary>
        /// <param name="targetXposition">The target xposition.</param>
        public void UpdateTypeWriterHeadPosition(float targetXposition)
        {
            // Cancels any running move first, so a new target does not fight an unfinished elastic
            // tween.
            if (_typeWriterHeadTween != null)
            {
                LeanTween.cancel(_typeWriterHeadTween.uniqueId);
            }
            _typeWriterHeadTween = LeanTween.moveX(TypeWriterHead.gameObject, targetXposition, 0.7f).setEaseOutElastic();
        }

        /// <summary>
        /// Players password added.
        /// </summary>
        /// <param name="sign">The sign.</param>
        /// <param name="isCorrect">if set to <c>true</c> [is correct].</param>
        public void PlayerPasswordAdd(char sign, bool isCorrect)
        {
            // Appends a space and the sign coloured green or red, so the text grows by one entry
            // for each key press.
            PlayerPasscode.text += string.Format(" {0}", sign).AddColor(isCorrect == true ? Color.green : Color.red);
        }

        /// <summary>
        /// Updates the victories.
        /// </summary>
        /// <param name="number">The number.</param>
        public void UpdateVictories(int number)
        {
            Victories.text = "v:" + number;
        }

        /// <summary>
        /// Updates the number of tries.
        /// </summary>
        /// <param name="number">The number.</param>
        public void UpdateNumberOfTries(int number)
        {
            NumberOfTries.text = "Tries:" + number;
        }

        /// <summary>
        /// Sets the remaining attempts.
        /// </summary>
        /// <param name="numberOfAvailable">The number of available.</param>
        public void SetRemainingAttempts(int numberOfAvailable)
        {
            // Shows two digits, for example 8 as "08". The value -1 is never shown, because the
            // round ends first.
            RemainingAttempts.text = numberOfAvailable.ToString("00");
        }
    }
}
