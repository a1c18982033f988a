/*
 * Shows one challenge in the UI. SetUpElement fills the texts and picks the locked or unlocked
 * sprite from the challenge system's status check. PlayShineAnimation hides that sprite behind a
 * copy while the shine effect runs, then restores it, so shineIcon and shineEffect must be
 * assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeElement : MonoBehaviour
{
    public Text CoolTitle;
    public Text Description;

    public Image Icon;
    public Image shineIcon;
    public ShineSpriteEffect shineEffect;
    public CanvasGroup group;
    public Sprite DefaultIcon;

    private Coroutine m_ShineAnimationRoutine;

    public void SetUpElement(Challenge challenge)
    {
        CoolTitle.text = challenge.CoolTitle.ToUpper();
        Description.text = challenge.Description;

        // The same status check picks the sprite here and the dimming below.
        Icon.sprite =  Challenges.ChallengeSystem.instance.CheckChallengeStatus(challenge) ? challenge.ChallengeUnlockedIcon : challenge.ChallengeLockedIcon;

        if (shineIcon)
        {
            shineIcon.sprite = Icon.sprite;
            shineIcon.gameObject.SetActive(false);
        }
        if(Challenges.ChallengeSystem.instance.CheckChallengeStatus(challenge))
        {
            // Elements whose status check returns true show at half opacity.
            group.alpha = 0.5f;
        }
    }

    public void PlayShineAnimation() {
        // The field stays set until the routine ends, so calls made while it runs start nothing.
        if(m_ShineAnimationRoutine == null)
        {
            m_ShineAnimationRoutine = StartCoroutine(ShineAnimation());
        }
    }

    IEnumerator ShineAnimation() {
        shineIcon.gameObject.SetActive(true);
        Icon.gameObject.SetActive(false);

        yield return null;

        yield return shineEffect.PlayAnimation();
        shineIcon.gameObject.SetActive(false);
        Icon.gameObject.SetActive(true);

        m_ShineAnimationRoutine=null;
    }
}
