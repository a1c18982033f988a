using System.Linq;
using Pages;
using Pages.Minigames;
using PagesSystem;
using Profile;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class ProgressionTests
	{
		private readonly ITestOutputHelper output;
		public ProgressionTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Explore()
		{
			Fixture.StartAtHome();
			Minigame game = Example.Scenes.Page<MissionsPage>().CodebreakerMinigame;
			ProfileLevel.Instance.AddExperience(1600);
			new Rewards.RewardData().AddRewardToken("ABC");
			PageStack.Instance.Navigate<MinigameChooseDifficultyPage>(new MinigameChooseDifficultyNavigationParameters(game));
			output.WriteLine(Fixture.Run("wait 1", "show"));
			output.WriteLine(Fixture.Run("click Continue", "wait 1", "show"));
			output.WriteLine(Fixture.Run("click ProfileButton", "wait 1", "show"));
			output.WriteLine(Fixture.Run("click CipherButton", "wait 1", "show"));
			foreach (var r in Services.AnalyticsService.Records) output.WriteLine(r.ToString());
		}
	}
}
