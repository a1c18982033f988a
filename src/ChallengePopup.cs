/*
 * Shows completed challenges one at a time in a popup that slides down, pauses and slides back.
 * CreateChallengeElement reports the challenge as completed, makes an element from the prefab,
 * queues it and starts a SetChallenge coroutine for it. Each SetChallenge waits until no other one
 * is working, destroys the element still on show, parents the next queued element into the
 * container and runs AnimationRoutine. The `working` flag and `m_AnimationRoutine` being non-null
 * act as the shared busy state. Awake creates the queue, so elements can only be queued after
 * Awake has run.
 */
using System.Collections;
using Challenges;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class ChallengePopup : MonoBehaviour
{
    #region Variables

    [Header("References")]
    public static GameObject ParentCanvas;
    /// <summary>
    /// Moved vertically by its own rect height: y is 0 when hidden and -height when fully shown.
    /// </summary>
    public RectTransform popupContainerTransform;
    /// <summary>
    /// Holds the element on show; SetChallenge and RemoveChallenge read its childCount to tell
    /// whether one is present.
    /// </summary>
    public RectTransform challengeContainerTransform;
    public AudioSource audioSource;
    private float animationRunTime;

    /// <summary>
    /// Assigned by Awake and again by CreateChallengePopup after it instantiates the prefab.
    /// </summary>
    private static ChallengePopup _instance;

    [Header("Settings")]
    public float transitionDuration = 1f;
    public AnimationCurve transitionAnimationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public float displayDuration = 1f;

    /// <summary>
    /// Reused position buffer: only y is written, so x is always set back to 0 on each animation
    /// frame.
    /// </summary>
    private Vector2 m_AnchoredPosition = Vector2.zero;
    /// <summary>
    /// Non-null from the start of the slide-in until the end of the slide-out; PlayAnimation and
    /// SetChallenge both treat it as the busy marker.
    /// </summary>
    private Coroutine m_AnimationRoutine = null;

    private ChallengeElement m_ChallengeElement;

    /// <summary>
    /// First-in, first-out line of elements waiting to be shown; there is one SetChallenge
    /// coroutine for each element queued.
    /// </summary>
    private Queue<ChallengeElement> ChallengeQueue;
    /// <summary>
    /// True from when a SetChallenge claims the popup until its animation has fully finished, so
    /// queued elements are shown one after another.
    /// </summary>
    private bool working = false;

    #endregion

    #region Properties

    /// <summary>
    /// Lazily creates the popup from the Resources prefab the first time it is accessed with no
    /// instance.
    /// </summary>
    public static ChallengePopup instance
    {
        get
        {
            if (_instance == null)
            {
                CreateChallengePopup();
            }

            return _instance;
        }
    }

    #endregion

    #region Methods

    public void Awake()
    {
        _instance = this;
        ChallengeQueue = new Queue<ChallengeElement>();
    }


    /// <summary>
    /// Completion is reported to ChallengeSystem before the element is shown. The prefab argument
    /// is instantiated, not used directly. Each call starts its own SetChallenge, so three quick
    /// calls queue three elements that are displayed in turn.
    /// </summary>
    public  void CreateChallengeElement(Challenge challenge, ChallengeElement challengeElementPrefab)
    {    
        ChallengeSystem.instance.ChallengeCompleted(challenge);

        var newChallengeElement  =  Instantiate(challengeElementPrefab);
        newChallengeElement.SetUpElement(challenge);
        newChallengeElement.group.alpha = 1;
        ChallengeQueue.Enqueue(newChallengeElement);

        StartCoroutine(SetChallenge());
    }


    public IEnumerator SetChallenge()
    {

        if(working)
        {
            yield return new WaitUntil(() => !working);
        }

        working = true;

        // An element is still in the container, so wait for its animation to end before destroying
        // it.
        if (challengeContainerTransform.childCount > 0)
        {
            yield return new WaitUntil(()=>(m_AnimationRoutine == null));
            RemoveChallenge();
        }

        // Each SetChallenge matches one Enqueue, so there is an element to take here.
        m_ChallengeElement = ChallengeQueue.Dequeue();

        
        // Passing false keeps the element's local layout values instead of preserving its world
        // position.
        m_ChallengeElement.transform.SetParent(challengeContainerTransform, false);
        m_ChallengeElement.transform.localScale = Vector3.one;
        
        // Forces the layout to update immediately, so the container is already laid out when the
        // first animation frame runs.
        LayoutRebuilder.ForceRebuildLayoutImmediate(challengeContainerTransform);

        
        PlayAnimation();

        yield return new WaitUntil(() => (m_AnimationRoutine == null));
        working = false;
    }

    /// <summary>
    /// Destroys the child only when there is exactly one. It always clears m_ChallengeElement,
    /// which makes AnimationRoutine skip the shine effect.
    /// </summary>
    public void RemoveChallenge()
    {
        if (challengeContainerTransform.childCount == 1)
        {
            Destroy(challengeContainerTransform.GetChild(0).gameObject);
        }

        m_ChallengeElement = null;
    }

#region Animation

    /// <summary>
    /// Starts a routine only when none is running; otherwise it returns the one already in
    /// progress.
    /// </summary>
    public Coroutine PlayAnimation()
    {
        if (m_AnimationRoutine == null)
        {
            m_AnimationRoutine = StartCoroutine(AnimationRoutine());
        }

        return m_AnimationRoutine;
    }

    private IEnumerator AnimationRoutine()
    {
        // The height is read once, so both slides use the same distance even if the rect changes
        // during the animation.
        var height = popupContainerTransform.rect.height;

        audioSource.Play();
        
        var t = 0f;
        while (t < 1f)
        {
            // Progress goes up by deltaTime / transitionDuration. With a duration of 0.5 at 60
            // fps, that is about 0.033 per frame, or about 30 frames. Clamp01 limits the final
            // overshoot to 1.
            t += (Time.deltaTime / transitionDuration);
            animationRunTime = t;

            var curve = transitionAnimationCurve.Evaluate(Mathf.Clamp01(t));

            // The curve value is the lerp factor. With a height of 200 and a curve value of 0.5, y
            // = -100.
            m_AnchoredPosition.y = Mathf.Lerp(0f, -height, curve);
            
            popupContainerTransform.anchoredPosition = m_AnchoredPosition;

            yield return null;
        }

        // RemoveChallenge may have cleared the element while it slid in.
        if (m_ChallengeElement != null)
        {
            m_ChallengeElement.PlayShineAnimation();
        }
        yield return new WaitForSeconds(displayDuration);

        t = 0f;
        while (t < 1f)
        {
            t += (Time.deltaTime / transitionDuration);
            animationRunTime -= t;

            // Evaluating at 1 - t plays the curve backwards, so y returns from -height to 0.
            var curve = transitionAnimationCurve.Evaluate(Mathf.Clamp01(1 - t));

            m_AnchoredPosition.y = Mathf.Lerp(0f, -height, curve);

            popupContainerTransform.anchoredPosition = m_AnchoredPosition;

            yield return null;
        }

        // Clearing this releases the WaitUntil calls in SetChallenge.
        m_AnimationRoutine = null;
    }

#endregion

    /// <summary>
    /// Loads the prefab from Resources, instantiates it, stores its ChallengePopup component and
    /// renames the copy.
    /// </summary>
    private static void CreateChallengePopup()
    {
        GameObject prefab = Resources.Load<GameObject>("Challenges/ChallengePopup");
        GameObject popupObject = Instantiate(prefab);

        _instance = popupObject.GetComponent<ChallengePopup>();

        popupObject.name = "ChallengePopup";
    }

#endregion

}
