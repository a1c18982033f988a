using System.Linq;
using Pages;
using Pages.Minigames;
using Pages.Minigames.IntelSort;
using PagesSystem;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class IntelSortTests
	{
		private readonly ITestOutputHelper _out;
		public IntelSortTests(ITestOutputHelper o) { _out = o; }

		[Fact]
		public void Explore()
		{
			Fixture.StartAtHome();
			var prefab = Example.Scenes.Page<MissionsPage>().IntelSortMinigame;
			PageStack.Instance.Navigate<MinigamePage>(new MinigamePageNavigationParameters(prefab, MinigameDifficulty.Beginner), true, false, false);
			Fixture.Run("wait 5");
			_out.WriteLine(Fixture.Run("show"));
			Fixture.Run("drag InputDetector -120 0", "wait 0.5");
			_out.WriteLine(Fixture.Run("show"));
		}
	}
}
