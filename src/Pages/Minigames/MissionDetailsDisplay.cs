using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames
{
    /// <summary>
    /// Displays mission details with a typewriter animation effect.
    /// </summary>
    public class MissionDetailsDisplay : MonoBehaviour
    {

        [Header("References")]
        public Text missionNumberLabel;
        public Text missionTitleLabel;

        private Typewriter numberTypeWriter;
        private Typewriter titleTypeWriter;

        [Header("Settings")] public float lineBreakDelay = 0.3f;

        private void Awake()
        {
            // get type writers
            numberTypeWriter = missionNumberLabel.GetComponent<Typewriter>();
            titleTypeWriter = missionTitleLabel.GetComponent<Typewriter>();
        }

        public void SetMission(string numberText, string titleText)
        {
            // set the texts
            missionNumberLabel.text = numberText;
            missionTitleLabel.text = titleText;

            // Reset the animation!
            numberTypeWriter.Reset();
            titleTypeWriter.Reset();
        }

        public IEnumerator AnimateMissionReveal()
        {
            // Reveals the number first and then the title, with a pause between them; each reveal
            // waits for its typewriter to finish.
            yield return numberTypeWriter.RunTypewriter();
            yield return new WaitForSeconds(lineBreakDelay);
            yield return titleTypeWriter.RunTypewriter();
        }

        public void Update()
        {
            // In debug mode, pressing Space plays a test reveal with sample text.
            if (DebugHelpers.DebugMode.DebugModeState && Input.GetKeyDown(KeyCode.Space))
            {
                SetMission("MISSION ONE", "FIRE IN THE SKY");
                StartCoroutine(AnimateMissionReveal());
            }
        }
    }
}
