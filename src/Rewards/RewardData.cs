/*
 * Holds the player's reward state (the claimed-reward count and lists of pending and redeemed
 * codes and tokens) and stores it as JSON in ObscuredPrefs under the "RewardData" key. Each method
 * that changes the lists saves at once, and ReadFromPrefs rebuilds an instance from that stored
 * JSON.
 */
namespace Rewards
{
    using System.Collections.Generic;
    using System.Linq;
    using CodeStage.AntiCheat.ObscuredTypes;
    using UnityEngine;

    public class RewardData
    {
        public int ClaimedRewards;

        public List<string> TokenCodes = new List<string>();
        public List<string> ReedemedTokenCodes = new List<string>();
        public List<string> CodesToReedem = new List<string>();
        public List<string> ReedemedCodes = new List<string>();

        public void SaveRewardsJson()
        {
            string jsonString = JsonUtility.ToJson(this, true);
            ObscuredPrefs.SetString("RewardData", jsonString);
        }

        public void AddRewardToken(string tokenCode)
        {
            TokenCodes.Add(tokenCode);
            SaveRewardsJson();
        }

        /// <summary>
        /// Queues the code held in CodeRedemptionPage.CodeToSendForward, then clears that static
        /// field.
        /// </summary>
        public void AddCodeToReedem()
        {
            CodesToReedem.Add(Pages.CodeRedemptionPage.CodeToSendForward);
            Pages.CodeRedemptionPage.CodeToSendForward = string.Empty;
            SaveRewardsJson();
        }

        public void AddReedemedCode()
        {
            // Moves the oldest pending code to the redeemed list. With no pending code, null is
            // added, Remove(null) finds nothing, and ClaimedRewards still rises.
            ReedemedCodes.Add(CodesToReedem.FirstOrDefault());
            CodesToReedem.Remove(CodesToReedem.FirstOrDefault());
            ClaimedRewards++;
            SaveRewardsJson();
        }

        public void ClaimToken()
        {
            ReedemedTokenCodes.Add(TokenCodes.FirstOrDefault());
            TokenCodes.Remove(TokenCodes.FirstOrDefault());
            ClaimedRewards++;
            SaveRewardsJson();
        }

        public static RewardData ReadFromPrefs()
        {
            var jsonString = ObscuredPrefs.GetString("RewardData");

            var data = JsonUtility.FromJson<RewardData>(jsonString);

            // When nothing usable is stored, a fresh instance with empty lists and zero claims is
            // returned.
            if (data == null)
            {
                return new RewardData();
            }

            return data;
        }

        /// <summary>
        /// Checks codes only, redeemed or pending; the token lists are not searched.
        /// </summary>
        public bool ContainsCode(string text)
        {
            if (ReedemedCodes != null && ReedemedCodes.Contains(text))
            {
                return true;
            }

            if (CodesToReedem != null && CodesToReedem.Contains(text))
            {
                return true;
            }

            return false;
        }
    }
}
