/*
 * Short-lived page that sends a prize drop entry taken from
 * PrizeDropSendEntryNavigationParameters. OnNavigatedTo stores the parameters. Start waits
 * briefly, checks connectivity, then posts the entry. Success marks the player as entered and
 * rebuilds the stack to end on PrizeDropPage; no signal or a server error navigates to the
 * matching page.
 */
using System.Collections;
using PagesSystem;
using PrizeDropSystem;
using UnityEngine;

namespace Pages
{
	public class PrizeDropSendingPage : PageContent
	{
		public override string Title => "SENDING ENTRY";
		public override bool IsWholeTitleBarVisible => false;
		public override bool CanStayOnStack => false;

		private PrizeDropSendEntryNavigationParameters _parameters;

		private void Start()
		{
			Debug.LogWarning("Invoking change to another screen");
			
			if (_parameters == null)
			{
				Debug.LogError("Parameters are null!!!");
			}
			
			StartCoroutine( WaitForPingToFinish() );
		}
		
		
		
		private IEnumerator WaitForPingToFinish()
		{
			yield return Utilities.WaitForSecond;
			
			Debug.Log("Waited 1s");
			
			yield return BackendCommunication.CheckInternet( ()=>
			{
				StartCoroutine( SendDataToSweepstake() );
			} , () =>
			{
				PageStack.Instance.Navigate<CodeRedemptionNoSignalPage>(new CodeRedemptionParameterPageToShow());
				
			});
		}
		

		private IEnumerator SendDataToSweepstake()
		{
			// Reads the fields stored by OnNavigatedTo; on a server error, the BackendError is
			// shown on the invalid-code page.
			yield return BackendCommunication.Sweepstake(_parameters.UserName, _parameters.Email, _parameters.age, () =>
			{

				OpenPrizeDropEnteredPage();

			}, (error) => 
			{
				// if it is thrown SWEEPENTERED that mean Player have Entry 
				if (error.errorShortcode == "SWEEPENTERED")
				{
					PrizeDrops.CurrentPrizeDropTime.MarkPlayerAsOneWhoSendPrizeDropEntry();
				}
				
				PageStack.Instance.Navigate<CodeRedemptionCodeIsInvalid>(new APIErrorNavigationParameters(error));
			});
			
		}
		
		
		/// <summary>
		/// Records the entry, then rebuilds the stack as InitialPage, MissionsPage and
		/// PrizeDropPage, so going back from PrizeDropPage reaches MissionsPage.
		/// </summary>
		private void OpenPrizeDropEnteredPage()
		{
			PrizeDrops.CurrentPrizeDropTime.MarkPlayerAsOneWhoSendPrizeDropEntry();
                
			PageStack.Instance.Navigate<InitialPage>(NavigationParameters.None, false, true, true);
			PageStack.Instance.Navigate<MissionsPage>(NavigationParameters.None, false, false, true);
			PageStack.Instance.Navigate<PrizeDropPage>(NavigationParameters.None, true, false, true);
		}

		public override void OnNavigatedFrom() {}

		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			// A direct cast: any other parameter type throws InvalidCastException, and null leaves
			// _parameters null, which Start only logs.
			_parameters = (PrizeDropSendEntryNavigationParameters) parameters;
		}
	}
}
