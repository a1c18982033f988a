/*
 * Animates a loading strip by sliding a RectTransform's x from morseCodeStartX to morseCodeEndX
 * over animationDuration seconds, playing a sound with each pass when playSound is set. With loop
 * set, the pass repeats after animationInterval seconds until Stop or disable; otherwise one pass
 * runs. Enabling the object starts it when playOnAwake is set, and disabling stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class LoadingIndicator : MonoBehaviour
{
    [Header("References")]
    public RectTransform morseCodeTransform;
    public AudioSource morseCodeAudioSource;

    [Header("Settings")]
    public float morseCodeStartX = 34f;
    public float morseCodeEndX = -292f;
    [Tooltip("For best results keep the same duration of the sound effect")]
    public float animationDuration = 4.02f;
    public float animationInterval = 2f;
    public bool playOnAwake = true;
    public bool loop = true;
    public bool playSound = true;

    Coroutine m_AnimationRoutine;
    
    Vector2 m_MorseCodeAnchoredPosition;
    EventSystem currentSystem;
    void Awake()
    {
        currentSystem = EventSystem.current;
        // Caching the anchored position keeps its y, so SetAnimationProgress changes only x.
        m_MorseCodeAnchoredPosition = morseCodeTransform.anchoredPosition;
    }

    void OnEnable()
    {
        // Checked on every enable, so re-enabling the object restarts the animation.
        if (playOnAwake)
        {
            Play();
        }
    }

    void OnDisable()
    {
        // Clearing the handle here lets the next OnEnable call Play without the already-running
        // warning.
        if (m_AnimationRoutine != null)
        {
            StopCoroutine(m_AnimationRoutine);
            m_AnimationRoutine = null;
        }
    }

    public void Play()
    {
        if (m_AnimationRoutine == null)
        {
            m_AnimationRoutine = StartCoroutine(AnimationRoutine());
        }
        else
        {
            Debug.LogWarning("Loading animation already running");
        }
    }

    public void Stop()
    {
        if (m_AnimationRoutine != null)
        {
            StopCoroutine(m_AnimationRoutine);
            m_AnimationRoutine = null;
        }
        else
        {
            Debug.LogWarning("Loading animation not playing");
        }
    }

    IEnumerator AnimationRoutine()
    {
        do
        {
            if (playSound)
            {
                morseCodeAudioSource.Play();
            }

            float t = 0f;
            while (t < 1f)
            {
                t += Time.deltaTime / animationDuration;
                SetAnimationProgress(t);
                yield return null;
            }

            // The pause and the loop condition read loop on each pass, so clearing it mid-run ends
            // the routine after the current pass without the pause.
            if (loop)
            {
                yield return new WaitForSeconds(animationInterval);
            }
        }
        while (loop);

        // Reached only when loop is false; a looping run keeps its handle until Stop or OnDisable.
        m_AnimationRoutine = null;
    }

    void SetAnimationProgress(float progress01)
    {
        // With the defaults, progress 0.5 gives x = 34 + (-292 - 34) * 0.5 = -129. Lerp clamps, so
        // overshoot past 1 stays at -292.
        m_MorseCodeAnchoredPosition.x = Mathf.Lerp(morseCodeStartX, morseCodeEndX, progress01);
        morseCodeTransform.anchoredPosition = m_MorseCodeAnchoredPosition;
    }
}
