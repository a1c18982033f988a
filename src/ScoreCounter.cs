/*
 * Animates a result's score on screen: the number fades in, then it either counts down to zero
 * under an "OBJECTIVE FAILED" row or, on success, gains one row per breakdown entry and counts up
 * to each entry's result, before the count sound fades out and an optional reveal plays.
 * RunBreakdownAnimation starts the single coroutine, and SetScoreBreakdown should come before it
 * to replace the inspector test values. SkipAnimation can be called mid-run: it zeroes the loop
 * limit and delay so each remaining skippable timed loop ends after at most one more frame, and it
 * shows the final total at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScoreCounter : MonoBehaviour
{
    public Text scoreText;
    public CanvasGroup scoreCanvasGroup;
    public AnimationCurve scoreChangeCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve scoreScaleCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 1f);
    public float fadeDuration = 0.2f;
    public float scoreChangeDuration = 0.8f;
    public float breakdownDelay = 1f;

    public GameObject breakdownModifierTextPrefab;
    public Transform breakdownModifiersLayout;

    public UnityEvent onFinishedBreakdownAnimation;

    [Header("Test")]
    public ScoreBreakdown m_TestValues;
    public bool m_SkipBreakdown = false;

    public RevealImage revealImage;
    public AnimationCurve revealRotationCurve = AnimationCurve.EaseInOut(0f, -5f, 1f, 5f);
    public AnimationCurve revealScaleCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 1.2f);

    public AudioSource scoreCountAudioSource;

    private ScoreBreakdown breakdown;
    private Coroutine breakdownRoutine;
    private RectTransform scoreTextRectTransform;
    private Vector3 scoreTextScale;
    /// <summary>
    /// Upper bound that each skippable timed loop compares against: at 1 a loop runs to completion,
    /// and at 0, after SkipAnimation, it exits.
    /// </summary>
    private int fadeConditionValue = 1;

    private List<Challenge> challengesComplete;

    void Awake()
    {
        scoreText.text = string.Empty;
        scoreCanvasGroup.alpha = 0f;

        scoreTextScale = new Vector3(1f, 1f, 1f);
        scoreTextRectTransform = scoreText.GetComponent<RectTransform>();
        // The inspector's test values stand until SetScoreBreakdown gives a result's breakdown.
        breakdown = m_TestValues;
    }

    /// <summary>
    /// Only the data is replaced; a run already under way reads this field afresh, so any step it
    /// has not reached sees the new breakdown.
    /// </summary>
    public void SetScoreBreakdown(ScoreBreakdown breakdown)
    {
        this.breakdown = breakdown;
    }

    public void RunBreakdownAnimation()
    {
        // The handle stops a second concurrent run; it is cleared only when the coroutine reaches
        // its end, so calls during a run are ignored.
        if(breakdownRoutine == null)
        {
            breakdownRoutine = StartCoroutine(BreakdownRoutine());
        }
    }

    private int breakdownIndex;
    private IEnumerator BreakdownRoutine()
    {
        // The display starts from the base score, before any entry is applied.
        int currentScore = breakdown.baseScore;
        scoreText.text = currentScore.ToString();

        //fade in text
        {
            float time = 0f;
                
            while(time < fadeConditionValue)
            {
                // Time advances in units of fadeDuration, so at the default 0.2 seconds and 60
                // frames per second the fade takes about 12 frames.
                time += Time.deltaTime / fadeDuration;
                scoreCanvasGroup.alpha = Mathf.Clamp01(time);
                yield return null;
            }

            scoreCanvasGroup.alpha = 1f;
            // Looping keeps the count sound running across all entries, with volume rather than
            // play and stop deciding when it is heard.
            scoreCountAudioSource.loop = true;
        }

        if (breakdown.success)
        {
            // On success the sound starts silent after the delay; the count loops raise its volume
            // only while a score is rising.
            yield return new WaitForSeconds(breakdownDelay);
            scoreCountAudioSource.Play();
            scoreCountAudioSource.volume = 0f;
        }
        else
        {
            //tell the player they failed and skip entire break down
            {
                float time = 0f;

                //Objective Failed
                int start = currentScore;
                int end = 0;

                GameObject breakdownModifierTextGameObject = Instantiate(breakdownModifierTextPrefab, breakdownModifiersLayout);
                Text keyText = breakdownModifierTextGameObject.GetComponent<Text>();
                CanvasGroup canvasGroup = breakdownModifierTextGameObject.GetComponent<CanvasGroup>();

                keyText.text = "OBJECTIVE FAILED";

                // The row's child text holds the points, and it is hidden because a failure has no
                // points to show.
                keyText.transform.GetChild(0).GetComponent<Text>().enabled = false;

                scoreCountAudioSource.Play();

                while (time < fadeConditionValue)
                {
                    time += Time.deltaTime / scoreChangeDuration;
                    // The score eases from its base to 0 along scoreChangeCurve, e.g. base 200 at
                    // a curve value of 0.25 shows 150, while the volume falls as time rises.
                    scoreText.text = Mathf.RoundToInt(Mathf.Lerp(start, end, scoreChangeCurve.Evaluate(Mathf.Clamp01(time)))).ToString();
                    scoreTextScale.x = scoreTextScale.y = scoreTextScale.z = scoreScaleCurve.Evaluate(Mathf.Clamp01(time));
                    scoreTextRectTransform.localScale = scoreTextScale;
                    scoreCountAudioSource.volume = 1-time;
                    yield return null;
                }

                // A skip can end the count part way; the text then shows the total already.
                scoreTextScale.x = scoreTextScale.y = scoreTextScale.z = scoreScaleCurve.Evaluate(1f);
                scoreTextRectTransform.localScale = scoreTextScale;
                scoreCountAudioSource.Stop();

                currentScore = end;
            }
        }
        
        // The success check in the loop condition means a failed result gets no entry rows.
        for(breakdownIndex = 0; breakdown.success && breakdownIndex < breakdown.entries.Length; breakdownIndex++)
        {
            // "+0" only appears for an Add entry of zero points, so such an entry gets no row and
            // no count and leaves the score unchanged.
            if (!breakdown.entries[breakdownIndex].GetPoints().Contains("+0"))
            {
                GameObject breakdownModifierTextGameObject = Instantiate(breakdownModifierTextPrefab, breakdownModifiersLayout);
                Text keyText = breakdownModifierTextGameObject.GetComponent<Text>();
                CanvasGroup canvasGroup = breakdownModifierTextGameObject.GetComponent<CanvasGroup>();
                keyText.text = breakdown.entries[breakdownIndex].GetKey();
                keyText.transform.GetChild(0).GetComponent<Text>().text = breakdown.entries[breakdownIndex].GetPoints();

                //fade in breakdown text
                {
                    if (!m_SkipBreakdown)
                    {
                        float time = 0f;
                        while (time < fadeConditionValue)
                        {
                            time += Time.deltaTime / fadeDuration;
                            canvasGroup.alpha = Mathf.Clamp01(time);
                            yield return null;
                        }
                    }
                    // A skip can end the fade part way, so the row is then set fully shown either way.
                    {
                        canvasGroup.alpha = 1f;
                    }
                }

                //add to score
                {
                    int start = currentScore;
                    // Each entry is applied to the running score rather than the base, so entries
                    // compound in the same order GetTotalScore uses.
                    int end = breakdown.entries[breakdownIndex].ModifyScore(currentScore);

                    // Only a rising score is counted up; a Multiply by 1 or 0 or a negative Add
                    // skips the count and just moves currentScore on.
                    if(start < end)
                    {
                        if (!m_SkipBreakdown)
                        {
                            float time = 0f;
                            while (time < fadeConditionValue)
                            {
                                time += Time.deltaTime / scoreChangeDuration;
                                // Volume climbs from half to full during the count and is set back
                                // to 0 after each entry.
                                scoreCountAudioSource.volume = Mathf.Lerp(0.5f, 1f, time);
                                scoreText.text = Mathf.RoundToInt(Mathf.Lerp(start, end, scoreChangeCurve.Evaluate(Mathf.Clamp01(time)))).ToString();
                                scoreTextScale.x = scoreTextScale.y = scoreTextScale.z = scoreScaleCurve.Evaluate(Mathf.Clamp01(time));
                                scoreTextRectTransform.localScale = scoreTextScale;
                                yield return null;
                            }
                        }
                        // A skip can end the count part way, so its end is then set either way.
                        {
                            scoreText.text = end.ToString("0");
                            scoreTextScale.x = scoreTextScale.y = scoreTextScale.z = scoreScaleCurve.Evaluate(1f);
                            scoreTextRectTransform.localScale = scoreTextScale;
                        }
                    }

                    currentScore = end;
                }
            }

            scoreCountAudioSource.volume = 0f;
            yield return null;
        }

        // Listeners are told the breakdown has finished before the sound fade and the reveal run.
        onFinishedBreakdownAnimation.Invoke();

        //fade out count sound
        {
            float time = 0f;
            // This fade compares against 1 over a fixed 0.2 seconds, so skipping does not shorten
            // it.
            while (time < 1f)
            {
                time += Time.deltaTime / 0.2f;
                scoreCountAudioSource.volume = 1f - time;
                yield return null;
            }

            scoreCountAudioSource.Stop();
        }

        if(revealImage)
        {
            Vector3 revealScale = Vector3.one;
            float time = 0f;

            // The reveal scales this counter's own RectTransform and turns it about the y axis
            // while revealImage's progress runs from 0 to 1 over one second.
            RectTransform revealRectTransform = GetComponent<RectTransform>();
            if (!m_SkipBreakdown)
            {
                while (time < fadeConditionValue)
                {
                    time += Time.deltaTime / 1f;
                    revealScale.x = revealScale.y = revealScale.z = revealScaleCurve.Evaluate(time);
                    revealRectTransform.localScale = revealScale;
                    revealRectTransform.localRotation = Quaternion.Euler(0f, revealRotationCurve.Evaluate(time), 0f);
                    revealImage.SetRevealProgress(time);
                    yield return null;
                }
            }
            // A skip can end the reveal part way, so its end is then set either way.
            {
                revealScale.x = revealScale.y = revealScale.z = revealScaleCurve.Evaluate(1f);
                revealRectTransform.localScale = revealScale;
                revealRectTransform.localRotation = Quaternion.Euler(0f, revealRotationCurve.Evaluate(1f), 0f);
                revealImage.SetRevealProgress(1f);
            }
        }

        // Clearing the handle lets RunBreakdownAnimation start a new run.
        breakdownRoutine = null;
    }

    public void SkipAnimation()
    {
        // These changes stay on the component, so any later run also plays in skipped form.
        m_SkipBreakdown = true;
        breakdownDelay = 0f;
        fadeConditionValue = 0;
        // The total comes from GetTotalScore and is shown at once, 0 for a failure.
        scoreText.text = breakdown.GetTotalScore().ToString();
        scoreCountAudioSource.Stop();
    }
}
