/*
 * Drives one slot of the on-screen password. While it is the slot being guessed, it flickers
 * through random keyboard signs. Once a sign is entered, it shows that sign with a correct
 * background or in red text. PasswordShow spawns each slot, passes itself and the minigame through
 * OnSpawned, and supplies the sign pool the flicker draws from.
 */
namespace Pages.Minigames.Codebreaker
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class PasswordKey : MonoBehaviour
    {
        [SerializeField]
        private Sprite SpriteCorrectState;

        [SerializeField]
        private Image Background;

        [SerializeField]
        private Image ConnectionToNeighbour;

        [SerializeField]
        private Text Key;

        private Coroutine randomizeKeyCoroutine;

        private CodebreakerMinigame _minigame;
        private PasswordShow _passShow;

        /// <summary>
        /// True exactly when the background is shown, which SendKeyFromKeypad, MakeInactiveKey and
        /// CopyFrom do only for a correct sign.
        /// </summary>
        public bool IsCorrectlyGuessedKey => this.Background.gameObject.activeSelf;

        void Awake()
        {
            Utilities.IsNotNull(Background);
            Utilities.IsNotNull(Key);
        }

        public void OnSpawned(PasswordShow spawner, CodebreakerMinigame minigame)
        {
            _passShow = spawner;
            _minigame = minigame;

            this.ConnectionToNeighbour.gameObject.SetActive(false);
        }

        public void MakeInactive()
        {
            this.Background.gameObject.SetActive(false);
            this.Key.text = string.Empty;
            this.ConnectionToNeighbour.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the background, greys the text and starts the flicker; the coroutine handle is
        /// kept so SendKeyFromKeypad can stop it.
        /// </summary>
        public void MakeCurrent()
        {
            this.Background.gameObject.SetActive(false);
            this.Key.color = Color.gray;
            randomizeKeyCoroutine = StartCoroutine(RandomizeKeyAnimation());
        }

        /// <summary>
        /// Method used when pressed key from keyboard
        /// </summary>
        public void SendKeyFromKeypad(char sign, bool isCorrect)
        {
            // Stops the flicker started by MakeCurrent before writing the entered sign, otherwise
            // the next tick would overwrite it.
            StopCoroutine(randomizeKeyCoroutine);
            this.Background.gameObject.SetActive(isCorrect);
            // The sprite is set even for a wrong sign, but it is only visible when the background
            // is active.
            this.Background.sprite = SpriteCorrectState;

            Key.color = isCorrect ? Color.white : MisalorColors.CrossRed;
            Key.text = sign.ToString().ToUpper();
        }

        public void SetNeighbourCorrectSign(bool value)
        {
            this.ConnectionToNeighbour.gameObject.SetActive(value);
        }

        private IEnumerator RandomizeKeyAnimation()
        {
            while (true)
            {
                // The text changes only while the minigame is Playing, so in any other state the
                // last shown sign stays while the loop keeps waiting.
                if (_minigame.State.Value == MinigameState.Playing)
                {
                    Key.text = _passShow.GetSignsOnKeyboard[Random.Range(0, _passShow.GetSignsOnKeyboard.Length)].ToString().ToUpper();
                }

                // One new random sign every 0.1 seconds, about ten per second.
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Key used when we want to keep password in group and set the information that we already pressed it
        /// </summary>
        public void MakeInactiveKey(char sign, bool isCorrect)
        {
            // Unlike SendKeyFromKeypad, a correct sign uses black text and the sign is not
            // upper-cased.
            this.Background.gameObject.SetActive(isCorrect);
            this.Background.sprite = SpriteCorrectState;

            Key.color = isCorrect ? Color.black : MisalorColors.CrossRed;
            Key.text = sign.ToString();
        }

        /// <summary>
        /// Copies background sprite, colour and visibility, text colour and content, and the
        /// neighbour link, so one slot mirrors another's look; no flicker is started.
        /// </summary>
        public void CopyFrom(PasswordKey source)
        {
            this.Background.sprite = source.Background.sprite;
            this.Background.color = source.Background.color;
            this.Background.gameObject.SetActive(source.Background.IsActive());

            this.Key.color = source.Key.color;
            this.Key.text = source.Key.text;

            this.ConnectionToNeighbour.gameObject.SetActive(source.ConnectionToNeighbour.IsActive());
        }
    }
}
