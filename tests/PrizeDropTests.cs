/*
 * Exercises the prize drop by swapping the schedule resource for JSON built from drops timed
 * around the current UTC time, then driving the missions page, the hub, the entry form and the
 * sending flow with fixture commands. The constructor resets the backend server and the push
 * notification tags, starts at home and turns off the first-run welcome page. Dispose registers
 * the schedule again from the JSON file stored beside the test binaries. Small helpers open the
 * form, fill it, build schedules and read the page stack.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using Pages;
using PagesSystem;
using PrizeDropSystem;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The prize drop, played from the missions page. Each test sets the schedule around the
	/// present moment, and puts the shipped one back when it ends.
	/// </summary>
	public class PrizeDropTests : IDisposable
	{
		/// <summary>
		/// Schedule and Dispose register under this same key, so each override and the restore
		/// replace the same resource.
		/// </summary>
		private const string ScheduleResource = "Data/PrizeDrops";

		public PrizeDropTests()
		{
			BackendServer.Reset();
			PushNotifications.Clear();
			Fixture.StartAtHome();
			// Without this, the first Missions click would open WelcomePage instead of the
			// missions page.
			WelcomePage.ShowOnFirstTime = false;
		}

		public void Dispose()
		{
			// The restored file is Resources/Data/PrizeDrops.json under the application's base
			// directory.
			string shipped = Path.Combine(AppContext.BaseDirectory, "Resources", ScheduleResource + ".json");
			Resources.Register(ScheduleResource, new TextAsset(File.ReadAllText(shipped)));
		}

		[Fact]
		public void TimersCountDownAndReloadWhenACountdownEnds()
		{
			// Drop 1 is running and ends in 3 s, so the timer starts at zero hours and minutes.
			// Drop 2 starts one hour after that end.
			DateTime end = DateTime.UtcNow.AddSeconds(3);
			Schedule(Drop(1, DateTime.UtcNow.AddHours(-1), end, 0), Drop(2, end.AddHours(1), end.AddHours(2), 0));
			Fixture.Run("click Missions", "wait 1");
			Text missionsTimer = ((MissionsPage)Top()).PrizeDropText;
			Assert.StartsWith("00 : 00 : 00 : 0", missionsTimer.text);

			// A real sleep is used because the schedule is compared with wall-clock UtcNow, not
			// engine time; 100 ms is added as margin. After drop 1 ends, the timer counts toward
			// drop 2's start, so it reads 00 : 00 : 59.
			Thread.Sleep(end - DateTime.UtcNow + TimeSpan.FromMilliseconds(100));
			Fixture.Run("wait 1");
			Assert.StartsWith("00 : 00 : 59 :", missionsTimer.text);

			// Before drop 2 starts, the hub shows COMING SOON with Enter disabled.
			Fixture.Run("click PrizeDrop", "wait 1");
			string hub = Fixture.Run("show");
			Assert.Contains("Timer: 00 : 00 : 59 :", hub);
			Assert.Contains("ButtonLabel: COMING SOON", hub);
			Assert.Contains("Enter [button, off]", hub);
		}

		[Fact]
		public void HubShowsProgressAndOpensEntryAtTheTarget()
		{
			Schedule(Drop(1, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), 1000));
			// 400 of the 1000 intel target gives a bar fill of 0.4, a gray label and a disabled
			// Enter. Adding 600 more reaches the target.
			Singleton<Profile.ProfileLevel>.Instance.AddExperience(400);
			Fixture.Run("click Missions", "wait 1", "click PrizeDrop", "wait 2.5");
			var hub = (PrizeDropPage)Top();
			Assert.Equal(0.4f, hub.transform.Find("ProgressionBar").GetComponent<Image>().fillAmount, 3);
			Assert.Contains("ButtonLabel: COLLECT 1,000 INTEL", Fixture.Run("show"));
			Assert.Contains("Enter [button, off]", Fixture.Run("show"));
			Assert.Equal(Color.gray, hub.transform.Find("Enter/ButtonLabel").GetComponent<Text>().color);

			Singleton<Profile.ProfileLevel>.Instance.AddExperience(600);
			// The hub is reopened so it reads the new experience total.
			Fixture.Run("click BackButton", "wait 1", "click PrizeDrop", "wait 2.5");
			hub = (PrizeDropPage)Top();
			Assert.Equal(Color.white, hub.transform.Find("Enter/ButtonLabel").GetComponent<Text>().color);
			Assert.Contains("ButtonLabel: ENTER", Fixture.Run("show"));
			Fixture.Run("click Enter", "wait 1");
			Assert.IsType<PrizeDropEntryDetailsPage>(Top());
		}

		[Fact]
		public void EntryIsSentAndTheHubThenOffersNotifications()
		{
			Schedule(Drop(7, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), 0));
			OpenForm();
			// A valid form shows the sending message. After 1.5 s the stack is back at the hub
			// with one entry recorded, its age parsed to an int, and the email saved in
			// ObscuredPrefs.
			Fill("Bob", "bob@example.com", "18");
			Fixture.Run("click Enter");
			Assert.Contains("message: SENDING ENTRY", Fixture.Run("show"));

			Fixture.Run("wait 1.5");
			Assert.Equal(new[] { "InitialPage", "MissionsPage", "PrizeDropPage" }, Stack());
			Assert.DoesNotContain("PleaseWait", Fixture.Run("show"));
			var entry = BackendServer.SweepstakeEntries.Single();
			Assert.Equal(new object[] { 7, "Bob", "bob@example.com", 18 }, new object[] { entry.DropNumber, entry.UserName, entry.Email, entry.Age });
			Assert.Equal("bob@example.com", ObscuredPrefs.GetString("PrizeDrop_Email", string.Empty));
			string hub = Fixture.Run("show");
			Assert.Contains("EnteredLabel: ENTERED", hub);
			Assert.Contains("ButtonLabel: NOTIFY ME", hub);

			// After entering, clicking Enter again sets the prize_drop push tag to "1", and the
			// button shows COMPLETED and turns off.
			Fixture.Run("click Enter");
			Assert.Equal("1", PushNotifications.Tags["prize_drop"]);
			Assert.Contains("ButtonLabel: COMPLETED", Fixture.Run("show"));
			Assert.Contains("Enter [button, off]", Fixture.Run("show"));
		}

		[Fact]
		public void EntryFormShowsEachFailedCheck()
		{
			Schedule(Drop(1, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), 0));
			OpenForm();
			// Each failing field shows its own error, and Enter stays off while any error remains.
			Fill("Bob", "bob@example", "17");
			string form = Fixture.Run("show");
			Assert.Contains("EmailError: INVALID EMAIL ADDRESS", form);
			Assert.Contains("AgeError: YOU MUST BE 18 OR OVER", form);
			Assert.Contains("Enter [button, off]", form);

			// An age that is not a number still counts as an error.
			Fixture.Run("type Email bob@example.com", "type Age eighteen");
			Assert.Contains("AgeError", Fixture.Run("show"));
			// Fill already ticked the terms box, so this click unticks it and the terms error
			// shows. The next click ticks it again and enables Enter.
			Fixture.Run("type Age 18", "click TermsAndCondition");
			form = Fixture.Run("show");
			Assert.Contains("ToCError: YOU NEED TO ACCEPT THE T&C'S", form);
			Assert.DoesNotContain("EmailError", form);
			Assert.DoesNotContain("AgeError", form);
			Assert.Contains("Enter [button, off]", form);
			Fixture.Run("click TermsAndCondition");
			Assert.Contains("Enter [button]", Fixture.Run("show"));
		}

		[Fact]
		public void FailedEntriesLeadToTheirPages()
		{
			DateTime start = DateTime.UtcNow.AddHours(-1);
			Schedule(Drop(3, start, DateTime.UtcNow.AddHours(1), 0));
			OpenForm();
			Fill("Bob", "bob@example.com", "30");
			// The schedule is replaced after the form opens, so the drop has ended one second
			// before Enter is clicked.
			Schedule(Drop(3, start, DateTime.UtcNow.AddSeconds(-1), 0));
			Fixture.Run("click Enter", "wait 1");
			Assert.Contains("ErrorMessage: Prize drop is no longer available", Fixture.Run("show"));

			Schedule(Drop(3, start, DateTime.UtcNow.AddHours(1), 0));
			// While the backend is unreachable, the entry leads to the no-signal page.
			BackendServer.Reachable = false;
			Fixture.Run("click CloseButton", "wait 1", "click Enter", "wait 1.5");
			Assert.IsType<CodeRedemptionNoSignalPage>(Top());

			BackendServer.Reachable = true;
			// An entry from another device for the same drop and email makes this entry fail as
			// already entered; only that first entry is stored, and the hub then offers
			// notifications.
			BackendServer.EnterSweepstake(3, "another-device", "Bob", "bob@example.com", 30);
			Fixture.Run("click ContinueButton", "wait 1", "click Enter", "wait 1.5");
			Assert.Contains("ErrorMessage: You have already entered this prize drop", Fixture.Run("show"));
			Assert.Single(BackendServer.SweepstakeEntries);
			Fixture.Run("click CloseButton", "wait 1", "key Escape", "wait 1");
			Assert.Contains("ButtonLabel: NOTIFY ME", Fixture.Run("show"));
		}

		/// <summary>Nothing in the game opens these two pages; opened as the page system would, they work.</summary>
		[Fact]
		public void SendingAndEnteredPagesWorkWhenOpened()
		{
			Schedule(Drop(5, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), 0));
			Fixture.Run("click Missions", "wait 1");
			// Opening the sending page directly with its parameters sends the entry, and after 1.5
			// s the hub is left on top of the missions page.
			PageStack.Instance.Navigate<PrizeDropSendingPage>(new PrizeDropSendEntryNavigationParameters("Ann", "ann@example.com", 40));
			Fixture.Run("wait 1.5");
			Assert.Equal(new[] { "InitialPage", "MissionsPage", "PrizeDropPage" }, Stack());
			Assert.Equal("ann@example.com", BackendServer.SweepstakeEntries.Single().Email);

			PageStack.Instance.Navigate<PrizeDropEnteredPage>();
			Fixture.Run("wait 1");
			string entered = Fixture.Run("show");
			Assert.Contains("TopLabel: YOU HAVE ENTERED PRIZE DROP 001", entered);
			Assert.Contains("Timer: 00 : 00 : 59 :", entered);
			Fixture.Run("click Close", "wait 1");
			Assert.IsType<PrizeDropPage>(Top());
		}

		private static void OpenForm()
		{
			Fixture.Run("click Missions", "wait 1", "click PrizeDrop", "wait 1", "click Enter", "wait 1");
		}

		private static void Fill(string name, string email, string age)
		{
			Fixture.Run("type Name " + name, "type Email " + email, "type Age " + age, "click TermsAndCondition");
		}

		/// <summary>
		/// Start and End are written as round-trip "o" strings in UTC.
		/// </summary>
		private static PrizeDropTime Drop(int number, DateTime start, DateTime end, float intel)
		{
			return new PrizeDropTime { Number = number, Start = start.ToString("o"), End = end.ToString("o"), AmountOfIntelToCollect = intel };
		}

		private static void Schedule(params PrizeDropTime[] drops)
		{
			// The schedule is serialised with JsonUtility and registered under the schedule key.
			string json = JsonUtility.ToJson(new PrizeDrops { PrizeDropTimes = drops.ToList() });
			Resources.Register(ScheduleResource, new TextAsset(json));
		}

		private static PageContent Top()
		{
			// Passing false leaves out covered pages, which are inactive, so the last one found is
			// the visible top page.
			return PageStack.Instance.GetComponentsInChildren<PageContent>(false).Last();
		}

		private static string[] Stack()
		{
			// This includes inactive pages, and their names come in hierarchy order with the
			// bottom of the stack first.
			return PageStack.Instance.GetComponentsInChildren<Page>(true).Select(p => p.name).ToArray();
		}
	}
}
