using System;
using Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pages.Minigames.Codebreaker
{
    /// <summary>
    /// Keypad class represent a single keypad which symbolizes a letter.
    /// See: http://theuselessweb.com/hackingsimulator/
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    public class Keypad : MonoBehaviour, IPointerDownHandler
    {
        public Text KeypadLable;
        public Button KeypadButton;

        private char _sign = '-';
        private CodebreakerMinigame _manager;

        /// <summary>
        /// Sets up keypad.
        /// </summary>
        /// <param name="newKeySign">The new key sign.</param>
        /// <param name="gameManager">The game manager.</param>
        public void SetUpKeyPad(char newKeySign, CodebreakerMinigame gameManager)
        {
            _sign = newKeySign;
            // Old listeners are removed, so a reused key never calls PressedKey twice or reaches a
            // previous manager.
            KeypadButton.onClick.RemoveAllListeners();
            KeypadButton.onClick.AddListener(OnKeypadPressed);
            _manager = gameManager;
            // Only the label is upper-cased. The stored sign keeps its case for comparison with
            // the passcode.
            KeypadLable.text = newKeySign.ToString().ToUpper();
        }

        /// <summary>
        /// Makes keypad active.
        /// </summary>
        /// <param name="active">if set to <c>true</c> [active].</param>
        public void MakeActive(bool active = true)
        {
            KeypadButton.interactable = active;

        }

        public void OnKeypadPressed()
        {
            // The success sound plays only when the sign was correct at its position.
            Audio.AudioMasterSystem.PlayAudioOnce(_manager.Audio.KeyUp);
            if (_manager.PlayerPressedKey(_sign) == true)
            {
                Audio.AudioMasterSystem.PlayAudioOnce(_manager.Audio.CodeSuccess);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The key-down sound plays only while the key accepts input, so disabled keys make no
            // sound.
            if (KeypadButton.interactable == true)
            {
                Audio.AudioMasterSystem.PlayAudioOnce(_manager.Audio.KeyDown);
            }
        }
    }
}
