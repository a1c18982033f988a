/*
 * Confirmation page shown after a prize drop entry. The close button goes back. While the current
 * drop is running, a countdown coroutine updates the timer text toward its end date.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using PagesSystem;
using PrizeDropSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class PrizeDropEnteredPage : PageContent
	{
		public Button NotifyMe;
		public Button Close;
		
		public const string CONSTANT_PART_OF_TOP_LABEL = "YOU HAVE ENTERED PRIZE DROP";
		public Text TopLabel;
		public Text Timer;
		
		public override string Title => "ENTERED PRIZE DROP" ;

		public void Start()
		{
			Close.onClick.AddListener( () => 
			{
				PageStack.Instance.GoBack(true, false);
			} );
		}

		/// <summary>
		/// Passes itself as the timer coroutine's callback. If that callback runs once the drop has
		/// ended, IsCurrent is false and the ended message replaces the countdown.
		/// </summary>
		private void UpdateUI()
		{
			
			if (PrizeDrops.CurrentPrizeDropTime.IsCurrent)
			{
				StartCoroutine(PrizeDrops.UpdateTimer(Timer, PrizeDrops.CurrentPrizeDropTime.EndDate, () => UpdateUI()));
			}
			else
			{
				Timer.text = "Current Prize Drop just Ended";
			}
		}

		public override bool IsBackButtonVisible => false;
		public override bool IsProfileButtonVisibe => false;
		public override bool CanStayOnStack => false;
		
		public override void OnNavigatedFrom() { }
		
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			TopLabel.text = CONSTANT_PART_OF_TOP_LABEL + " 001";
			
			// Reloads the prize drop times before UpdateUI reads CurrentPrizeDropTime, so the
			// countdown uses fresh dates.
			PrizeDrops.LoadPrizeDropCurrentAndFuture();
			UpdateUI();
		}
	}
}
