/*
 * Form page where the player enters a name, email and age and accepts the terms to enter the
 * current prize drop. Each field change re-runs FormIsCorrect to enable or disable Enter and to
 * toggle that field's error marker; Start restores saved values from ObscuredPrefs. Enter reloads
 * the drop times. If the drop is still current, it shows a wait popup, checks connectivity, then
 * posts the entry. Success marks the player as entered and rebuilds the stack to end on
 * PrizeDropPage; failures lead to an error page or the no-signal page.
 */
using System;
using System.Collections;
using System.Security;
using CodeStage.AntiCheat.ObscuredTypes;
using PagesSystem;
using PrizeDropSystem;
using Profile;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Pages
{
	public class PrizeDropEntryDetailsPage : PageContent
	{
		#region [TopHalf]
		
		[SerializeField] 
		private InputField Name;
		
		[SerializeField] 
		private InputField Email;
		[SerializeField]
		private GameObject EmailError;
		
		[SerializeField] 
		private InputField Age;
		[SerializeField]
		private GameObject AgeError;
		
		[SerializeField] 
		private Toggle TermsAndCondition;
		[SerializeField]
		private GameObject ToCError;
		
		[SerializeField] 
		private Button Enter;
		[SerializeField]
		private ChangeColorBasedOnButtonState EnterLabel;
		[SerializeField] 
		private Button ShowTermsAndCondition;
		
		#endregion
		
		
		public override string Title => "YOUR DETAILS";
		
		
		private void Start()
		{
			AgeError.SetActive(false);
			EmailError.SetActive(false);
			ToCError.SetActive(false);
			
			
			Name.onValueChanged.AddListener(t =>
			{
				ActivateEnterButton();
			});
			
			Email.onValueChanged.AddListener( t =>
			{
				ActivateEnterButton();
				EmailError.SetActive(!Utilities.VerifyEmailAddress(Email.text));
			});
			
			Age.onValueChanged.AddListener(t =>
			{
				ActivateEnterButton();
				AgeError.SetActive(!VerifyAge());
				
			});
			
			TermsAndCondition.onValueChanged.AddListener(t =>
			{
				ActivateEnterButton();
				ToCError.SetActive(!TermsAndCondition.isOn);
			});
			
			Enter.onClick.AddListener(SendFormToServer);
			ShowTermsAndCondition.AddListenerToPageButton<CodeRedemptionTermsAndConditionsPage>(true);
			
			// Setting text fires onValueChanged when the stored value differs from the current
			// text. The restores therefore refresh Enter and the error markers, which is why the
			// listeners are added first.
			Name.text = ObscuredPrefs.GetString("PrizeDrop_Name", string.Empty);
			Email.text = ObscuredPrefs.GetString("PrizeDrop_Email", string.Empty);
			Age.text = ObscuredPrefs.GetString("PrizeDrop_Age", string.Empty);
		}

		private void ActivateEnterButton()
		{
			if (FormIsCorrect())
			{
				Enter.interactable = true;
			}
			else
			{ 
				Enter.interactable = false;
			}
			EnterLabel.OnButtonStateChanged(Enter);
		}

		/// <summary>
		/// For example, "17" gives false and "18" gives true; empty or non-numeric text fails
		/// TryParse and also gives false.
		/// </summary>
		private bool VerifyAge()
		{
			int age = 0;
			
			if (Int32.TryParse(Age.text, out age))
			{
				return age >= 18;
			}

			return false;
		}

		private bool FormIsCorrect()
		{
			// Enter's interactable state and SendFormToServer both rely on this same four-part
			// check.
			return Utilities.VerifyEmailAddress(Email.text) &&  Name.IsNotEmptyOrNull() &&  VerifyAge() && TermsAndCondition.isOn; 
		}

		private void SendFormToServer()
		{
			// Rechecks the form in case this is reached while it is invalid; that case is only
			// logged.
			if (FormIsCorrect())
			{
				
				// Reloads the drop times so no entry is sent for a drop that ended while the form
				// was open; in that case an error page says the drop is gone.
				PrizeDrops.LoadPrizeDropCurrentAndFuture();
				if (PrizeDrops.CurrentPrizeDropTime.IsCurrent)
				{
					// Int32.Parse cannot fail here, because FormIsCorrect already required Age to
					// parse.
					StartCoroutine(CheckInternetCoroutine(Name.text, Email.text, Int32.Parse(Age.text) ));
				}
				else
				{
					PageStack.Instance.Navigate<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(new BackendError(string.Empty, "Prize drop is no longer available")));

				}
				
				
				// Details are saved whether or not the drop is still current, so the form is
				// prefilled next time.
				ObscuredPrefs.SetString("PrizeDrop_Name", Name.text);
				ObscuredPrefs.SetString("PrizeDrop_Email", Email.text);
				ObscuredPrefs.SetString("PrizeDrop_Age", Age.text);
			}
			else
			{
				Debug.LogWarning("Something is wrong we called SendFromToServer when FormIsCorrect is false");
			}
		}

		/// <summary>
		/// The wait popup stays up until an outcome hides it. After a short wait, a connection
		/// leads to the send; no connection leads to the no-signal page with GoBack set.
		/// </summary>
		private IEnumerator CheckInternetCoroutine(string username, string email, int age)
		{
			PopUp.PleaseWait.Show("SENDING ENTRY");

			yield return Utilities.WaitForSecond;

			yield return BackendCommunication.CheckInternet( ()=>
			{
				StartCoroutine( SendDataToSweepstake(username, email, age) );

			} , () =>
			{
				PageStack.Instance.Navigate<CodeRedemptionNoSignalPage>(new CodeRedemptionParameterPageToShow());
				PopUp.PleaseWait.Hide();
				
			});
		}

		/// <summary>
		/// On success the entry is recorded and the stack rebuilt. On error the BackendError is
		/// passed to the invalid-code page. Either way the wait popup is hidden after navigating.
		/// </summary>
		private IEnumerator SendDataToSweepstake(string username, string email, int age)
		{
			yield return BackendCommunication.Sweepstake(username, email, age, () =>
			{
				OpenPrizeDropEnteredPage();
				
				PopUp.PleaseWait.Hide();
			}, (error) => 
			{
				// if it is thrown SWEEPENTERED that mean Player have Entry 
				if (error.errorShortcode == "SWEEPENTERED")
				{
					PrizeDrops.CurrentPrizeDropTime.MarkPlayerAsOneWhoSendPrizeDropEntry();
				}
				
				PageStack.Instance.Navigate<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(error));
				
				PopUp.PleaseWait.Hide();
				
			});
			
		}

		/// <summary>
		/// Marks the entry first so PrizeDropPage shows the entered state. It then pushes
		/// InitialPage, MissionsPage and PrizeDropPage in order, so going back from PrizeDropPage
		/// reaches MissionsPage.
		/// </summary>
		private void OpenPrizeDropEnteredPage()
		{

			PrizeDrops.CurrentPrizeDropTime.MarkPlayerAsOneWhoSendPrizeDropEntry();
				
			PageStack.Instance.Navigate<InitialPage>(NavigationParameters.None, false, true, true);
			PageStack.Instance.Navigate<MissionsPage>(NavigationParameters.None, false, false, true);
			PageStack.Instance.Navigate<PrizeDropPage>(NavigationParameters.None, true, false, true);
		}
		
		public override void OnNavigatedFrom() {}

		/// <summary>
		/// Recomputes Enter's state on each arrival, because unchanged fields fire no listener.
		/// </summary>
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			Enter.gameObject.SetActive(true);
			
			ActivateEnterButton();
		}
	}
}
