/*
 * Binds a label and two buttons that change a value through callbacks supplied by the caller,
 * refreshing the displayed text after each change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    public class ValueChangeUI : MonoBehaviour
    {
        public Text Label;
        public Button Increase;
        public Button Decrease;
        public Text Value;

        public void SetUpIntValueChangeUI(string name, Action OnIncrease, Action OnDecrease, Action UpdateText)
        {
            Label.text = name;


            // Each click runs the change callback first and UpdateText second, so the text shows
            // the value after the change.
            Increase.onClick.AddListener(() => 
            {
                OnIncrease();
                UpdateText();
            });
            Decrease.onClick.AddListener(() =>
            {
                OnDecrease();
                UpdateText();
            });

            // Called once here so the text shows the starting value before any click.
            UpdateText();
        }
    }
}
