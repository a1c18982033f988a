/*
 * Shows a minigame's level, its XP within that level and a fill bar, redrawing whenever the
 * profile's level, experience or required experience for the bound minigame changes. ResetData
 * binds the minigame and has to run before AnimateXPGain, which reads that binding. The coroutine
 * counts the displayed XP up from the last observed value to a target. When the target equals the
 * required experience, it also plays a sound, scales and fades in a rank shield and plays a
 * particle effect; HideRankUpShield hides the shield again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Profile;

namespace Pages
{
    /// <summary>Controller class for all progression elements broadcasting progression state.</summary>
    public class ChooseDifficultyLevelMeter : MonoBehaviour
    {
        // Dependencies
        public Text ExpAmount;
        public Text CurrentLevel;
        public Image Progressbar;
        public AudioSource levelUpAudioSource;

        // Animation settings
        [Header("Animation Settings")]
        public float animationMinDuration = 0.5f;
        public float animationMaxDuration = 2.5f;
        public AnimationCurve animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        
        [Header("Rank Up Animation Settings")]

        public CanvasGroup rankShieldCanvasGroup;
        public Transform rankShieldTransform;
        public Text rankShieldText;
        public ParticleSystem rankUpEffect;
        public float rankAnimationDuration = 0.5f;
        public float rankAnimationEffectDuration = 1.1f;
        public float rankScale = 1.25f;

        /// <summary>
        /// Holds the current subscriptions; it is replaced on every ResetData and also tied to this
        /// component's lifetime through AddTo.
        /// </summary>
        private CompositeDisposable _compositeDisposable = null;
        private Minigames.Minigame _minigame;

        public void ResetData(Minigames.Minigame minigame)
        {
            _minigame = minigame;

            // Cleanup old subscriptions, since this object might not be destroyed.
            if (_compositeDisposable != null)
            {
                _compositeDisposable.Dispose();
                _compositeDisposable = null;
            }
            _compositeDisposable = new CompositeDisposable();
            _compositeDisposable.AddTo(this);

            var minigameLevel = Singleton<ProfileLevel>.Instance.GetMinigameLevel(minigame);

            // Any of the three values changing triggers a full redraw from the same level object.
            minigameLevel.Level.Subscribe(_ => { UpdateData(minigameLevel); }).AddTo(_compositeDisposable);
            minigameLevel.Experience.Subscribe(_ => { UpdateData(minigameLevel); }).AddTo(_compositeDisposable);
            minigameLevel.RequiredExperience.Subscribe(_ => { UpdateData(minigameLevel); }).AddTo(_compositeDisposable);
        }

        public void RequestDebugUpdate(ProfileMinigameLevel minigameLevel)
        {
            UpdateData(minigameLevel);
        }
        
        private void UpdateData(ProfileMinigameLevel minigameLevel)
        {
            var progressionData = Singleton<ProfileLevel>.Instance.minigameProgressionData;

            // The display uses the last observed experience rather than the live value, so
            // AnimateXPGain can later count up from that point.
            int currentExperience = minigameLevel.ExperienceLastObserved.Value;
            int requiredExperience = minigameLevel.RequiredExperience.Value;
            int currentLevel = progressionData.GetLevelWithXP(currentExperience);

            int targetXP = Mathf.Min(progressionData.GetRequiredXPToReachLevel(currentLevel), minigameLevel.Experience.Value);

            UpdateData(currentExperience, targetXP);
        }

        private void UpdateData(int currentXP, int targetXP)
        {
            var progressionData = Singleton<ProfileLevel>.Instance.minigameProgressionData;
            int observedLevel = progressionData.GetLevelWithXP(currentXP);

            // Below level 15 the XP within the level is shown; at 15 or above only the level
            // number appears, with an empty XP label and a full bar.
            if (observedLevel < 15)
            {
                // Example: if level 3 starts at 400 total XP and spans 200 XP, a total of 450
                // shows 50 / 200 and a fill of 0.25.
                int currentLevelTotalXP = progressionData.GetRequiredXPToBeLevel(observedLevel);
                int levelTotalXPRange = progressionData.GetXPToLevel(observedLevel);
                int levelCurrentXP = currentXP - currentLevelTotalXP;

                CurrentLevel.text = observedLevel.ToString();
                ExpAmount.text = string.Format("<color=#AE9A3FFF>{0:N0}</color> / {1:N0}", levelCurrentXP, levelTotalXPRange);
                Progressbar.fillAmount = Mathf.Clamp01((float)levelCurrentXP / levelTotalXPRange);
            }
            else
            {
                CurrentLevel.text = observedLevel.ToString();
                ExpAmount.text = string.Empty;
                Progressbar.fillAmount = 1f;
            }
        }

        public IEnumerator AnimateXPGain(int targetXP)
        {
            var profileLevel = Singleton<ProfileLevel>.Instance;
            var minigameLevel = profileLevel.GetMinigameLevel(_minigame);
            int currentXP = minigameLevel.ExperienceLastObserved.Value;
            int observedLevel = profileLevel.minigameProgressionData.GetLevelWithXP(currentXP);
            int requiredXP = minigameLevel.RequiredExperience.Value;

            int deltaXP = targetXP - currentXP;
            int levelTotalXP = profileLevel.minigameProgressionData.GetXPToLevel(observedLevel);
            // The duration grows with the share of the current level that the gain covers: with
            // min 0.5, max 2.5 and a 1000 XP level, a 500 XP gain gives a factor of 0.5 and 1.5
            // seconds, and a gain of a whole level or more uses the maximum.
            float levelProgressionFactor = Mathf.InverseLerp(0f, levelTotalXP, deltaXP);
            float duration = Mathf.Lerp(animationMinDuration, animationMaxDuration, levelProgressionFactor);

            // animate xp towards target
            float t = 0;
            while (t < 1)
            {
                // Unscaled time keeps the count running even when the game's time scale is slowed
                // or set to zero.
                t += Time.unscaledDeltaTime / duration;
                var progress = animationCurve.Evaluate(Mathf.Clamp01(t));

                // Each frame redraws for the interpolated XP, so crossing a level boundary
                // mid-count also updates the level number.
                UpdateData((int)Mathf.Lerp(currentXP, targetXP, progress), targetXP);
                yield return null;
            }

            // The rank-up sequence runs only when the target equals the required experience read
            // at the start.
            if (targetXP == requiredXP)
            {
                rankShieldTransform.gameObject.SetActive(true);

                levelUpAudioSource.Play();
                rankShieldText.text = Mathf.Min(15, observedLevel + 1).ToString();

                float rankAnimationProgress = 0;
                Vector3 scale = new Vector3();

                while (rankAnimationProgress < 1)
                {
                    rankShieldCanvasGroup.alpha = rankAnimationProgress;
                    // Scale shrinks from rankScale to 1 while alpha rises from 0; with rankScale
                    // 1.25, halfway gives a scale of 1.125 and an alpha of 0.5.
                    scale.x = scale.y = scale.z = Mathf.Lerp(rankScale, 1f, rankAnimationProgress);
                    rankShieldTransform.localScale = scale;

                    rankAnimationProgress += Time.unscaledDeltaTime / rankAnimationDuration;
                    yield return null;
                }

                rankUpEffect.Play();
                // A real-time wait keeps the coroutine alive through the effect, so a caller
                // yielding on it resumes only afterwards.
                yield return new WaitForSecondsRealtime(rankAnimationEffectDuration);
            }
        }

        public void HideRankUpShield()
        {
            rankShieldTransform.gameObject.SetActive(false);
        }
    }
}
