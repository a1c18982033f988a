/*
 * Gates the cipher page button on profile experience. On each enable it reads the experience: at
 * 5000 or more it enables the button and hides the progress fill, and below that it disables the
 * button and fills the image by progress. Reaching the threshold sends one analytics event,
 * guarded by a saved flag.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using PagesSystem;
using Profile;
using Pages;

public class CipherButton : MonoBehaviour 
{
	[Header("References")]
	public Button button;
	public Text buttonText;
	public Image unlockProgressImage;

	const int kUnlockExperience = 5000;
	const string kUnlockedKey = "cipher_unlocked";

	void Awake () {
		PageUtilities.AddListenerToPageButton<CipherPage>(button);
	}
	
	void OnEnable () {
		SetupButton();
	}

	void SetupButton () {
		float currentExperience = ProfileLevel.Instance.GetExperience();
		if (currentExperience >= kUnlockExperience) {
			button.interactable = true;
			buttonText.text = "SPECIALIST";
			unlockProgressImage.enabled = false;

			if (ObscuredPrefs.GetBool(kUnlockedKey, false) == false) {
				AnalyticsCommunication.SendCipherUnlocked(ProfileLevel.Instance);
				ObscuredPrefs.SetBool(kUnlockedKey, true);
				ObscuredPrefs.Save();
			}

		}
		else {
			// Float division gives the fraction of the threshold reached, e.g. 1250 experience
			// fills 0.25.
			unlockProgressImage.fillAmount = currentExperience / kUnlockExperience;
			unlockProgressImage.enabled = true;
			button.interactable = false;
			buttonText.text = string.Format("UNLOCKS AT {0} INTEL", kUnlockExperience);
		}
	}
}
