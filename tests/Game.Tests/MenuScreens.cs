/*
 * Exercises the main menu's side screens by clicking through a Play: options with credits,
 * language, links, the shop, the rewarded ad and the social login. The checks read PlayerPrefs,
 * the static Play.Menu and the payment and login classes. Several tests reuse one Play across
 * steps, so each block's expected numbers build on the ones before it, starting from the 25
 * crystals of a fresh start.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu's other screens: options, language, links, shop, video ad and Facebook.</summary>
public class MenuScreens
{
	/// <summary>
	/// Read fresh on every use, so each assertion sees the count after the latest steps.
	/// </summary>
	static int Crystals { get { return PlayerPrefs.GetInt("Player_Crystals"); } }

	[Fact]
	public void OptionsSaveAMovedSliderShowTheCreditsGoBackAndReplayTheTutorial()
	{
		var play = new Play().ToMainMenu().Do("click OptionsButton", "wait 3", "slide SoundSlider 0.4");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0.4f, NGUITools.soundVolume);
		var options = Play.Menu.optionsMenu.GetComponent<OptionsMenu>();
		play.Do("click CreditsButton", "wait 2");
		Assert.True(options.Credits.activeInHierarchy);
		// The first back only closes the credits and leaves the options open; the second back
		// leaves the options.
		play.Do("click OptionsBack", "wait 2.5");
		Assert.False(options.CreditsPanel.activeSelf);
		Assert.Equal("OPTIONS", Play.Menu.MenuState);
		play.Do("click OptionsBack", "wait 3");
		Assert.Equal("MAIN", Play.Menu.MenuState);
		Assert.False(Play.Menu.optionsMenu.activeSelf);
		Assert.True(Play.Menu.mainMenu.activeInHierarchy);
		play.Do("click OptionsButton", "wait 3", "slide MusicSlider 0.5", "click TutorialButton", "wait 2");
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.Equal(0.5f, GamePlay.musicVolume);
	}

	[Fact]
	public void AFlagSetsTheLanguageAndReturnsToTheOptions()
	{
		new Play().ToMainMenu().Do("click OptionsButton", "wait 3", "click LanguageButton", "wait 2", "click Flag GERMAN", "wait 2");
		Assert.Equal("GERMAN", Play.Menu.language);
		Assert.Equal("OPTIONS", Play.Menu.MenuState);
		// GameObject.Find skips inactive objects, so null means the language screen is gone or
		// hidden.
		Assert.Null(GameObject.Find("LanguageMenu"));
		Assert.True(Play.Menu.optionsMenu.activeSelf);
	}

	[Fact]
	public void ALinkPrintsItsAddressAndBackReturnsToTheMainMenu()
	{
		var play = new Play().ToMainMenu().Do("click LinksButton", "wait 2", "click TwitterButton");
		Assert.Contains(play.log, l => l.StartsWith("[OpenURL] https://twitter.com/"));
		play.Do("click LinksBack", "wait 3");
		Assert.Equal("MAIN", Play.Menu.MenuState);
		Assert.False(Play.Menu.linksMenu.activeSelf);
	}

	[Fact]
	public void TheShopRefusesAnUnpaidPackCreditsAPaidOneOnceAndStaysShutWhenJailbroken()
	{
		var play = new Play().ToMainMenu().Do("click ShopButton", "wait 2", "click Pack100Button", "wait 1");
		// Without a payment lined up, the pack is logged as unpaid and the crystals stay at the
		// starting 25.
		Assert.Contains(play.log, l => l.EndsWith("100crystals: not paid (no store here)"));
		Assert.Equal(25, Crystals);
		play.Do("click ShopBack", "wait 2.5");
		Assert.Equal("MAIN", Play.Menu.MenuState);
		Assert.False(Play.Menu.ShopMenu.activeSelf);

		play.Do("click ShopButton", "wait 2");
		// Lines up one successful payment before the click: 25 + 500 = 525, and the shop closes
		// back to the main menu.
		GoogleIAB.PayNext();
		play.Do("click Pack500Button", "wait 2");
		Assert.Equal(525, Crystals);
		Assert.Equal("MAIN", Play.Menu.MenuState);

		Play.Menu.isJailbroken = true;
		play.Do("click ShopButton", "wait 2");
		Assert.True(Play.Menu.jailbrokenPopUp.activeSelf);
		Assert.False(Play.Menu.ShopMenu.activeSelf);
		play.Do("click JailbrokenOkButton");
		Assert.False(Play.Menu.jailbrokenPopUp.activeSelf);
	}

	[Fact]
	public void AFinishedAdPaysTwoCrystalsAndTheButtonRestsFiveSeconds()
	{
		var play = new Play().ToMainMenu().Do("click AdsButton", "click AdsButton");
		// 25 + 2 = 27 after the ad; the later single click after the five second rest pays again,
		// 27 + 2 = 29.
		Assert.Equal(27, Crystals);
		Assert.True(Play.Menu.coinRewardedPopup.activeSelf);
		play.Do("click CoinPopupOkButton");
		Assert.False(Play.Menu.coinRewardedPopup.activeSelf);
		play.Do("wait 5", "click AdsButton");
		Assert.Equal(29, Crystals);
	}

	[Fact]
	public void FacebookLoginPaysOnceAndTenInvitesPayTheirReward()
	{
		var play = new Play().ToMainMenu().Do("wait 1.5");
		Assert.True(Play.Menu.facebookPopup.activeSelf);
		play.Do("click FacebookPopupLoginButton");
		// Login pays 25 (25 to 50); ten invites then pay 100 more, 50 to 150.
		Assert.Equal(50, Crystals);
		Assert.False(Play.Menu.facebookPopup.activeSelf);
		for (int i = 0; i < 10; i++) FB.friendsPicked.Add("friend" + i);
		play.Do("click FacebookLoginButton");
		Assert.Equal(10, PlayerPrefs.GetInt("FacebookInvitesSent"));
		Assert.Equal(150, Crystals);

		// Starting already marked as logged in, a second login pays nothing and the crystals stay
		// at 25.
		new Play("PlayerLoggedIntoFB", "25").Do("wait 5", "click FacebookLoginButton", "click FacebookPopupLoginButton");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(25, Crystals);
	}
}
