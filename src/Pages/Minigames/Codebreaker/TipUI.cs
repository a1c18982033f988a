/*
 * Shows the tip button, disabling it and dimming its text when no tips are left, and animates the
 * button image fill toward the fraction of tips remaining. A pointer press on an enabled button
 * raises OnTipButtonDown.
 */
namespace Pages.Minigames.Codebreaker
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class TipUI : MonoBehaviour, IPointerDownHandler
    {
        public Button TipButton;

        [SerializeField]
        private Text TipText;

        public System.Action OnTipButtonDown;

        private Coroutine tween;

        private float _targetFillrate = 1f;

        void Awake()
        {
            Utilities.IsNotNull(TipButton);
            Utilities.IsNotNull(TipText);
        }

        /// <summary>
        /// Example: 3 of 4 tips left gives a target fill of 0.75; 0 left disables the button and
        /// targets 0.
        /// </summary>
        public void UpdateActiveTip(int numberOfTipsLeft, int totalNumberOfTips)
        {
            this.TipButton.interactable = numberOfTipsLeft > 0;
            if (this.TipButton.interactable)
            {
                _targetFillrate = numberOfTipsLeft / (float)totalNumberOfTips;
            }
            else
            {
                _targetFillrate = 0f;
            }
            // Stopping the previous tween keeps two coroutines from pulling the fill at once.
            if(tween != null)
            {
                StopCoroutine(tween);
            }
            tween = StartCoroutine(this.SetFillAmount(!this.TipButton.interactable));
            this.TipText.color = numberOfTipsLeft > 0 ? Color.white : MisalorColors.DisabledWhite;
        }

        private IEnumerator SetFillAmount(bool isLast)
        {
            do
            {
                yield return new WaitForEndOfFrame();
                // MoveTowards by Time.deltaTime moves the fill one full unit per second, so 1.0 to
                // 0.75 takes about a quarter second. The loop ends once it lands exactly on the
                // target.
                this.TipButton.image.fillAmount = Mathf.MoveTowards(this.TipButton.image.fillAmount, _targetFillrate, Time.deltaTime);
            } while (this.TipButton.image.fillAmount != _targetFillrate);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The callback runs only while the button is interactable, and OnTipButtonDown must be
            // assigned by then.
            if (this.TipButton.interactable)
            {
                this.OnTipButtonDown();
            }
        }
    }
}
