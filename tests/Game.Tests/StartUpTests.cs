/*
 * Boots a fresh run with console output captured, answers the first alert, then checks the scenes
 * loaded, the saved flags, the logged interstitial and that no engine exception arose.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The first scene boots and the start goes through FacebookLogin and Loading to MainUI.
public class StartUpTests
{
	[Fact]
	public void StartReachesMainUIThroughFacebookLoginAndLoading()
	{
		GameRun.Fresh();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Redirected so the interstitial's console line can be checked; the finally block puts the
		// old writer back even when an assertion fails.
		Console.SetOut(log);
		try
		{
			GameObject init = Scenes.First("MainUI");
			string asked = null;
			Assert.True(Engine.RunUntil(() =>
			{
				// Answers once and keeps that alert's text; button 1 is expected to leave Facebook
				// disabled.
				if (asked == null) asked = Scenes.AnswerAlert(1);
				return Application.loadedLevelName == "MainUI";
			}, 2000));
			Engine.Step(3);

			Assert.Equal("EnableFacebook", asked);
			Assert.Equal(new[] { "Initialize", "FacebookLogin", "Loading", "MainUI" }, Scenes.Loaded.ToArray());
			Assert.NotNull(init.GetComponent<InitCoroutine>());
			Assert.NotNull(init.GetComponent<NetworkTime>());
			Assert.True(xDataPrefs.Get<bool>("IsInited"));
			Assert.False(xDataPrefs.Get<bool>("Facebook", "IsEnabled"));
			Assert.Contains("Show Interstitial...", log.ToString());
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}
