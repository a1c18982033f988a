/*
 * Hub page for the current prize drop. On arrival it animates a progress bar of the player's
 * experience toward the drop's intel target. It then runs a timer to the current drop's end or the
 * next drop's start, and re-evaluates when the timer finishes. OnEnable picks the button's state.
 * Before entry the button leads to the details form and is enabled only while a drop is current
 * and enough intel is collected. After entry it offers a notification sign-up, then shows
 * COMPLETED.
 */
using PagesSystem;
using PrizeDropSystem;
using Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class PrizeDropPage : PageContent
	{
		[SerializeField] 
		private Button Enter;
		[SerializeField] 
		private Button BackButton;
		[SerializeField] 
		private Image ProgressionBar;
		[SerializeField] 
		private ChangeColorBasedOnButtonState[] ElementsToChangeOnButton;
		
		
		[SerializeField] 
		private Text ButtonLabel;
		[SerializeField]
		private Text Timer;

		[SerializeField] private CanvasGroup Images;
		[SerializeField] private GameObject EnteredLabel;


		public override string Title => "PRIZE DROP";

		private void Start()
		{
			Enter.onClick.AddListener(() =>
			{
				// An entered player can only subscribe to notifications; anyone else is taken to
				// the entry form.
				if (PrizeDrops.CurrentPrizeDropTime.LocalCheckIfPlayerEnteredPrizeDrop() )
				{
					if (!OneSignalManager.HavePrizeDropTag )
					{
						OneSignalManager.SubscribeForPrizeDropNotification();
						// Called by hand to refresh the button label to COMPLETED after
						// subscribing, then the colours that follow the button.
						OnEnable();
						ElementsToChangeOnButton.OnButtonStateChanged(Enter);
					}
				}
				else
				{
					PageStack.Instance.Navigate<PrizeDropEntryDetailsPage>();	
				}
				
			});
			
			// The page is only reached from MissionsPage (or a stack rebuilt to end with it), so
			// going back returns there without pushing another MissionsPage.
			BackButton.onClick.AddListener(() => PageStack.Instance.GoBack(true));
		}

		private void OnEnable()
		{
			// Has three states. Entered without the notification tag gives NOTIFY ME, enabled.
			// Entered with the tag gives COMPLETED, disabled. Not entered uses the PrizeDrops
			// button text, with Enter enabled per CanEnterPrizeDrop.
			if (PlayerEnteredCurrentPrizeDrop())
			{
				UIOnPlayerEnteredPrizedrop();
				
				if (!OneSignalManager.HavePrizeDropTag)
				{
					ButtonLabel.text = "NOTIFY ME";
					Enter.interactable = true;
				}
				else
				{
					ButtonLabel.text = "COMPLETED";
					Enter.interactable = false;
					
				}
			}
			else
			{
				UIOnPlayerNotEnteredPrizedrop();
				ButtonLabel.text = PrizeDrops.Instance.GetButtonText();
			}
		}

		private static bool PlayerEnteredCurrentPrizeDrop()
		{
			return PrizeDrops.CurrentPrizeDropTime.LocalCheckIfPlayerEnteredPrizeDrop();
		}

		private void UIOnPlayerEnteredPrizedrop()
		{
			EnteredLabel.SetActive(true);
			// Half alpha dims the images to show the drop has already been entered.
			Images.alpha = 0.5f;
		}
		
		private void UIOnPlayerNotEnteredPrizedrop()
		{
			EnteredLabel.SetActive(false);
			Images.alpha = 1;
			
			Enter.interactable = CanEnterPrizeDrop();
		}

		
		/// <summary>
		/// Passes itself as the timer callback, so when a countdown ends the times are reloaded and
		/// the next target is picked. The current end date comes first, then a future start date,
		/// else a dashed placeholder.
		/// </summary>
		private void UpdateThisPageUI()
		{
			PrizeDrops.LoadPrizeDropCurrentAndFuture();
			ElementsToChangeOnButton.OnButtonStateChanged(Enter);
			
			if (PrizeDrops.CurrentPrizeDropTime.IsCurrent)
			{
				StartCoroutine(PrizeDrops.UpdateTimer(Timer, PrizeDrops.CurrentPrizeDropTime.EndDate, () => UpdateThisPageUI() ));
			}
			else if(PrizeDrops.FuturePrizeDropTime.WillStartInFuture())
			{
				StartCoroutine( PrizeDrops.UpdateTimer(Timer, PrizeDrops.FuturePrizeDropTime.StartDate, ()=> UpdateThisPageUI() )) ;
			}
			else
			{
				Timer.text = "-- : -- : -- : --";
			}
			
		}
		
		
		/// <summary>
		/// Entry needs both a running drop and enough collected intel.
		/// </summary>
		private bool CanEnterPrizeDrop()
		{
			return PrizeDrops.CurrentPrizeDropTime.IsCurrent && PrizeDrops.CurrentPrizeDropTime.HaveEnoughtIntelCollected;
		}

		public override bool IsBackButtonVisible => true;
		
		
		public override void OnNavigatedFrom() { }
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			
			BackendCommunication.CheckDevicePhoneId();
			
			if (!PlayerEnteredCurrentPrizeDrop() 
			    && Singleton<ProfileLevel>.Instance.GetExperience() < PrizeDrops.CurrentPrizeDropTime.AmountOfIntelToCollect )
			{
				// The fill target is experience divided by the intel target, capped at 1 and
				// animated over 2 seconds.
				StartCoroutine(ProgressionBar.FillUpCoroutine(Mathf.Min(1, Singleton<ProfileLevel>.Instance.GetExperience() / PrizeDrops.CurrentPrizeDropTime.AmountOfIntelToCollect), 2f, null));
			}
			else
			{
				// Entered players, and players already at or above the target, get an empty bar.
				ProgressionBar.fillAmount = 0;
			}
			
			
			UpdateThisPageUI();
		}
	}
}
