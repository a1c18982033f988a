/*
 * For testing: pressing Space builds an element from the serialized prefab and definition, clears
 * the popup's current element and sends the new element through CreateChallengeElement on the
 * ChallengePopup on the same GameObject.
 */
using UnityEngine;
using Challenges;

[DisallowMultipleComponent]
[RequireComponent(typeof(ChallengePopup))]
public class ChallengePopupTest : MonoBehaviour
{

    #region Variables

    public ChallengeElement challenge;
    public Challenge challengeDef;
    #endregion

    #region Methods
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ChallengePopup challengePopup = GetComponent<ChallengePopup>();
            var testElement = Instantiate(challenge);
            testElement.SetUpElement(challengeDef);
            testElement.group.alpha = 1;
            challengePopup.RemoveChallenge();
            // testElement is passed in as the prefab, so CreateChallengeElement instantiates yet
            // another copy of it.
            challengePopup.CreateChallengeElement(challengeDef,testElement);
 
        }
    }

    #endregion
}
