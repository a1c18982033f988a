using System.Linq;
using Pages;
using PagesSystem;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class SettingsTests
	{
		private readonly ITestOutputHelper m_Out;
		public SettingsTests(ITestOutputHelper o) { m_Out = o; }

		[Fact]
		public void Probe()
		{
			Fixture.StartAtHome();
			Fixture.Run("click Missions");
			var seq = Object.FindObjectOfType<WelcomePageSequence>();
			Fixture.Run("wait 1");
			m_Out.WriteLine(Fixture.Run("click TapArea") + " " + Input.touchCount);
			Fixture.Run("wait 0.5");
			m_Out.WriteLine(Fixture.Run("click TapArea") + " " + Input.touchCount);
			m_Out.WriteLine(Fixture.Run("click TapArea") + " " + Input.touchCount);
			Fixture.Run("wait 1");
			m_Out.WriteLine(Fixture.TopPage().name);
		}
	}
}
