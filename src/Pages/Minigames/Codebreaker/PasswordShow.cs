/*
 * Creates a row of PasswordKey slots for a password, then updates or mirrors their look.
 * PreparePassword must run first. It creates SpawnedKeys and stores the keyboard signs that each
 * slot's flicker reads through GetSignsOnKeyboard.
 */
namespace Pages.Minigames.Codebreaker
{
    using UnityEngine;

    public class PasswordShow : MonoBehaviour
    {
        public PasswordKey[] SpawnedKeys { get; private set; }

        public GameObject PrefabPasswordKey;
        public Transform KeysParent;
        internal CanvasGroup canvasGroup;
        private char[] _signsOnKeyboard;

        public char[] GetSignsOnKeyboard => this._signsOnKeyboard;

        /// <summary>
        /// Spawns passwordLength blank slots in order; canvasGroup is looked up here, so it stays
        /// null until the first call.
        /// </summary>
        public void PreparePassword(int passwordLength, char[] signsOnKeyboard, CodebreakerMinigame minigame)
        {
            this._signsOnKeyboard = signsOnKeyboard;
            this.canvasGroup = GetComponent<CanvasGroup>();
            this.SpawnedKeys = new PasswordKey[passwordLength];
            for (int i = 0; i < passwordLength; i++)
            {
                this.SpawnedKeys[i] = CreateKey(minigame);
            }
        }

        PasswordKey CreateKey(CodebreakerMinigame minigame)
        {
            GameObject passwordKeyInstance = Instantiate(this.PrefabPasswordKey);
            // SetParent keeps the world transform by default, so scale and z are reset below to
            // keep the key at prefab size and flat inside the parent.
            passwordKeyInstance.transform.SetParent(this.KeysParent);
            passwordKeyInstance.transform.localScale = Vector3.one;
            passwordKeyInstance.transform.localPosition = new Vector3(passwordKeyInstance.transform.localPosition.x, passwordKeyInstance.transform.localPosition.y, 0);

            PasswordKey passwordKeyIntanceComponent = passwordKeyInstance.GetComponent<PasswordKey>();
            passwordKeyIntanceComponent.OnSpawned(this, minigame);
            passwordKeyIntanceComponent.MakeInactive();

            return passwordKeyIntanceComponent;
        }

        /// <summary>
        /// Shows a player's attempt: slot i gets sign i, with a correct background when
        /// positionsPlayerGuessed[i] is true. Both arrays are read up to the passcode length, which
        /// must not exceed SpawnedKeys.
        /// </summary>
        public void SetPassword(char[] currentPlayerPasscode, bool[] positionsPlayerGuessed)
        {
            for (int i = 0; i < currentPlayerPasscode.Length; i++)
            {
                this.SpawnedKeys[i].MakeInactiveKey(currentPlayerPasscode[i], positionsPlayerGuessed[i]);
            }
        }

        /// <summary>
        /// Mirrors another row slot by slot; the source row must be no longer than SpawnedKeys.
        /// </summary>
        public void CopyPassword(PasswordKey[] password)
        {
            for (int i = 0; i < password.Length; i++)
            {
                this.SpawnedKeys[i].CopyFrom(password[i]);
            }
        }
    }
}
