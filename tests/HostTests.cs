/*
 * Checks that a fresh host answers show with some text, that wait 1 prints nothing and advances
 * unscaled time by about one second, and that clicking an unknown path reports no object.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>The console host: start, typed commands, frames.</summary>
	public class HostTests
	{
		[Fact]
		public void StartsAndAnswersShowAndWait()
		{
			Fixture.StartHost();
			Assert.NotEqual(string.Empty, Example.Program.Run("show"));
			float before = Time.unscaledTime;
			Assert.Equal(string.Empty, Example.Program.Run("wait 1"));
			Assert.InRange(Time.unscaledTime - before, 0.99f, 1.01f);
			Assert.StartsWith("no object", Example.Program.Run("click Nowhere/Button"));
		}
	}
}
