/*
 * One row in the profile's reward list. Awake reads stored reward data, and SetUpReward either
 * makes an active CLAIM button that opens the confirm page or shows a disabled CLAIMED label.
 */
using Rewards;
using UnityEngine;
using UnityEngine.UI;
using Pages;
using PagesSystem;

public class RewardElement : MonoBehaviour 
{
    public CanvasGroup CanvasGroup;
    public Button ClaimButton;
    public Text ButtonText;

    private RewardData rewardData;

    public void Awake()
    {
        // SetUpReward relies on this data; for an active prefab, Unity runs Awake inside
        // Instantiate, before the caller can call SetUpReward.
        rewardData = RewardData.ReadFromPrefs();
    }

    public void SetUpReward(bool claimed)
    {
        if (!claimed)
        {
            ClaimButton.interactable = true;
            ButtonText.text = "CLAIM";

            // Pending codes take priority: the confirm page opens in code mode whenever any code
            // is pending, and in token mode only when just tokens are; with neither, the button
            // gets no listener.
            if (rewardData.CodesToReedem.Count > 0)
            {
                ClaimButton.onClick.AddListener(() =>
                {
                    Singleton<PageStack>.Instance.Navigate<ConfirmClaimPage>(new CodeRedemptionUserDetailsNavigationParameters(true), true);
                });
            }

            else if(rewardData.TokenCodes.Count > 0)
            {
                ClaimButton.onClick.AddListener(() =>
                {
                    Singleton<PageStack>.Instance.Navigate<ConfirmClaimPage>(new CodeRedemptionUserDetailsNavigationParameters(false), true);
                });
            }
        }

        else
        {
            ClaimButton.interactable = false;
            ButtonText.text = "CLAIMED";
        }
    }
}
