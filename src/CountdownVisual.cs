/*
 * Runs a numeric countdown UI as a coroutine. The canvas group is shown, and each number from
 * countdownTotal down to 1 is displayed for countdownStepDuration seconds while two rings drain. A
 * tick plays after each step and a final sound after the last, then the group is hidden. Play and
 * Stop share one coroutine handle, so only one run exists at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class CountdownVisual : MonoBehaviour
{
    [Header("References")]
    public CanvasGroup canvasGroup;
    public Image innerRing;
    public Image outerRing;
    public Text countdownText;
    public RectTransform countdownTextTransform;
    public AudioSource audioSource;
    public AudioClip countdownSound;
    public AudioClip countdownFinalSound;

    [Header("Settings")]
    public int countdownTotal = 3;
    [Tooltip("How long it takes to go from 3->2, 2->1 etc")]
    public float countdownStepDuration = 1f;
    public AnimationCurve countdownTextScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
    public bool playOnAwake = true;

    Vector3 m_CountdownTextScale;
    /// <summary>
    /// Null when no countdown is running; Play, Stop, OnDisable and the end of the routine keep it
    /// in step with the coroutine.
    /// </summary>
    Coroutine m_AnimationRoutine;

    void Awake()
    {
        m_CountdownTextScale = Vector3.one;

        if (playOnAwake)
        {
            Play();
        }
    }

    void OnDisable()
    {
        // A disabled object loses its coroutines, so the handle is cleared to let Play start again.
        m_AnimationRoutine = null;
    }

    public Coroutine Play()
    {
        if (m_AnimationRoutine == null)
        {
            m_AnimationRoutine = StartCoroutine(AnimationRoutine());
        }
        else
        {
            Debug.LogWarning("Countdown animation already running");
        }

        // Returns the running routine even when no new one was started, so a caller can yield on
        // it to wait for the countdown to end.
        return m_AnimationRoutine;
    }

    public void Stop()
    {
        if (m_AnimationRoutine != null)
        {
            // Stopping mid-run leaves the canvas group visible and the rings part-filled, because
            // only the end of the routine resets alpha.
            StopCoroutine(m_AnimationRoutine);
            m_AnimationRoutine = null;
        }
        else
        {
            Debug.LogWarning("Countdown animation not playing");
        }
    }

    IEnumerator AnimationRoutine()
    {
        int currentStep = countdownTotal;

        canvasGroup.alpha = 1f;

        while (currentStep > 0)
        {
            countdownText.text = currentStep.ToString();

            float t = 0f;
            while (t < 1f)
            {
                // Progress is normalised per step: with countdownStepDuration 1 at 60 fps, t gains
                // about 0.0167 a frame, and the last frame may push it slightly past 1.
                t += Time.deltaTime / countdownStepDuration;
                SetAnimationProgress(t, currentStep);
                yield return null;
            }

            currentStep--;

            // Sounds follow the end of a step, so with countdownTotal 3 the ticks come after 3 and
            // 2 and the final clip comes after 1.
            if (audioSource)
            {
                if (currentStep > 0)
                {
                    audioSource.PlayOneShot(countdownSound);
                }
                else
                {
                    audioSource.PlayOneShot(countdownFinalSound);
                }
            }
        }

        canvasGroup.alpha = 0f;

        m_AnimationRoutine = null;
    }

    void SetAnimationProgress(float progress01, int currentStep)
    {
        float stepProgress = 1f / countdownTotal;
        int currentCount = countdownTotal - currentStep;
        // With countdownTotal 3, showing 2 (currentCount 1) at half its step gives 1/3 + 0.5/3 =
        // 0.5, so the outer ring is half full. The inner ring tracks only the current step and is
        // also at 0.5.
        float totalProgress = stepProgress * currentCount + progress01 / countdownTotal;

        // The first number shown (currentCount 0) keeps its existing scale; the scale curve runs
        // only from the second number on.
        if (currentCount > 0)
        {

            m_CountdownTextScale.x = m_CountdownTextScale.y = m_CountdownTextScale.z = countdownTextScaleCurve.Evaluate(progress01);
            countdownTextTransform.localScale = m_CountdownTextScale;
        }

        outerRing.fillAmount = 1f - totalProgress;
        innerRing.fillAmount = 1f - progress01;
    }
}
