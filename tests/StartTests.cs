/*
 * Drives the player from a page address through the splash scene and checks the session it stores
 * and the scene it ends in. Each test builds a Player from an address and steps it in seconds. One
 * frame shows the splash and the session read from the address. 1.2 seconds more shows the lobby,
 * with the bar full and the splash controller gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The splash reads the session from the page address, shows its progress and loads scene 1.
public class StartTests
{
	[Fact]
	public void SplashTakesTheSessionFromTheAddressAndLoadsTheLobby()
	{
		Player player = new Player("http://127.0.0.1/game?session=abc123");
		// The bar is taken before any step, since the splash controller no longer exists once the
		// next scene has loaded.
		Image progress = Engine.Find<Splash.SplashController>().progressBar;
		player.Step(Player.FrameTime);
		Assert.Equal("Splash", Engine.activeSceneName);
		Assert.Equal("abc123", ApplicationModel.session);
		player.Step(1.2f);
		Assert.Equal("Main Manue", Engine.activeSceneName);
		Assert.Equal(1f, progress.fillAmount);
		Assert.NotNull(Engine.Find<DashboardView>());
		Assert.Null(Engine.Find<Splash.SplashController>());
	}

	[Fact]
	public void WithoutASessionInTheAddressOneIsMadeAndOtherParametersAreNotPartOfIt()
	{
		// Neither address has a session= parameter: one has no query at all and the other has a
		// query with no key and value.
		foreach (string address in new[] { "http://127.0.0.1/game", "http://127.0.0.1/game?abc" })
		{
			new Player(address).Step(Player.FrameTime);
			Assert.StartsWith("a0j111lk95p4sq4vv13ph2a356", ApplicationModel.session);
			Assert.True(ApplicationModel.session.Length > "a0j111lk95p4sq4vv13ph2a356".Length);
			Assert.Empty(Engine.errors);
		}
		new Player("http://127.0.0.1/game?session=abc123&lang=en").Step(Player.FrameTime);
		Assert.Equal("abc123", ApplicationModel.session);
	}
}
