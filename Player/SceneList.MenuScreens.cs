using UnityEngine;

/// <summary>The menu scene's other screens: options (volumes, credits, tutorial replay), language, links, the shop,
/// the video ad, Facebook, and the names and icons of the unlock pop-up.</summary>
public static partial class SceneList
{
	/// <summary>The languages in the order of LanguageSelectMenu's flag buttons.</summary>
	static readonly string[] languages = { "BRAZILIAN", "GERMAN", "ENGLISH", "SPANISH", "FRENCH", "ITALIAN", "JAPANESE", "KOREAN", "DUTCH", "POLISH", "RUSSIAN", "THAI", "SCHINESE", "TCHINESE" };
	static readonly int[] crystalPacks = { 100, 500, 900, 1900, 6500 };

	static void MenuScreens(NewMenuController mc)
	{
		var mcGo = mc.gameObject;
		var menus = GameObject.Find("Menus");
		var mainRoot = mc.mainMenu.transform.parent.gameObject;
		mainRoot.AddComponent<MainMenuScript>();
		mc.iOSLeaderButton = Button("GameCenterButton", mc.bottomRightMenu, mcGo, "OpenGameCenter");
		mc.hand = Sprite("Hand", mc.LevelMenu, "hand", false);

		// Options: polled buttons (back is also the controller's BackButton, which brings the main menu back),
		// two volume sliders, and the credits that drop in over them.
		var optionsGo = Make("OptionsMenu", menus, false);
		optionsGo.AddComponent<AudioSource>();
		var options = optionsGo.AddComponent<OptionsMenu>();
		mc.optionsMenu = optionsGo;
		options.mC = mc;
		options.OptionsPanel = Make("OptionsPanel", optionsGo);
		options.BackButton = Button("OptionsBack", optionsGo, mcGo, "BackButton");
		options.BackButton.AddComponent<ClickedOnClick>();
		options.langButton = Polled("LanguageButton", options.OptionsPanel);
		options.credButton = Polled("CreditsButton", options.OptionsPanel);
		options.tutorialButton = Polled("TutorialButton", options.OptionsPanel);
		options.soundVolSlider = Slider("SoundSlider", options.OptionsPanel, optionsGo, "OnSoundSliderChange");
		options.musicVolSlider = Slider("MusicSlider", options.OptionsPanel, optionsGo, "OnMusicSliderChange");
		options.CreditsPanel = Make("CreditsPanel", optionsGo, false);
		options.CreditsBackground = Sprite("CreditsBackground", options.CreditsPanel, "credits_background");
		options.Credits = Label("Credits", options.CreditsBackground, "Credits").gameObject;
		var scroll = options.Credits.AddComponent<TweenPosition>();
		scroll.from = new Vector3(0, -400, 0);
		scroll.to = new Vector3(0, 400, 0);
		scroll.duration = 20;

		// Language: three pages of flags centred one at a time, a dot for the page shown.
		var langGo = Make("LanguageMenu", menus, false);
		var lang = langGo.AddComponent<LanguageSelectMenu>();
		options.LanguageMenu = langGo;
		lang.OptionsMenu = optionsGo;
		lang.BackPanel = Make("LanguageBackPanel", langGo);
		lang.BackButton = Polled("LanguageBack", lang.BackPanel);
		lang.FlagPanel = Make("FlagPanel", langGo);
		lang.DotPanel = Make("DotPanel", langGo);
		lang.centerer = Make("FlagCenterer", lang.FlagPanel);
		lang.centerer.AddComponent<UICenterOnChild>();
		for (int p = 0; p < 3; p++)
		{
			lang.buttons[p] = At(Make("FlagPage" + p, lang.centerer), p * 600, 0, 0);
			lang.dots[p] = Sprite("Dot" + p, lang.DotPanel, "page_dot");
		}
		for (int i = 0; i < 14; i++)
		{
			lang.langButtons[i] = Polled("Flag " + languages[i], lang.buttons[i / 5]);
			lang.langButtons[i].AddComponent<UISprite>().spriteName = "flag_" + languages[i].ToLower();
		}

		// Links: web pages and the store's rating page; back through the controller.
		var linksGo = Make("LinksMenu", menus, false);
		var links = linksGo.AddComponent<LinksMenu>();
		mc.linksMenu = linksGo;
		links.linksPanel = Make("LinksPanel", linksGo);
		links.backButton = Button("LinksBack", links.linksPanel, mcGo, "BackButton");
		links.shopButton = mc.shopButton;
		Button("FacebookPageButton", links.linksPanel, mcGo, "OpenFaceBook");
		Button("TwitterButton", links.linksPanel, mcGo, "OpenTwitter");
		Button("EveryplayButton", links.linksPanel, mcGo, "OpenEveryplay");
		Button("RateButton", links.linksPanel, mcGo, "RateGame");

		// Shop: five crystal packs bought through the billing plug-in; back goes where the shop was opened from.
		var shopGo = Make("ShopMenu", menus, false);
		var shop = shopGo.AddComponent<ShopMenu>();
		shopGo.AddComponent<ShopManager>();
		mc.ShopMenu = shopGo;
		shop.shopButton = mc.shopButton;
		shop.mainMenu = mainRoot;
		shop.backButton = Polled("ShopBack", shopGo);
		shop.ScrollPanel = Make("ShopScroll", shopGo);
		for (int i = 0; i < 5; i++)
			Label("Pack" + crystalPacks[i], Button("Pack" + crystalPacks[i] + "Button", shop.ScrollPanel, shopGo, "purchase_" + (i + 1)), crystalPacks[i] + " crystals");
		mc.jailbrokenPopUp = Make("JailbrokenPopUp", null, false);
		Label("JailbrokenLabel", mc.jailbrokenPopUp, "The shop is closed on a jailbroken device.");
		Button("JailbrokenOkButton", mc.jailbrokenPopUp, mcGo, "ExitJailBroken");

		// A video ad for crystals, and the pop-up that says they came.
		var ads = Make<VideoAds>("VideoAds");
		mc.adsButton = Button("AdsButton", mc.bottomRightMenu, ads.gameObject, "PlayVideAds");
		Label("AdsLabel", mc.adsButton, "Watch a video for 2 crystals");
		mc.coinRewardedPopup = Make("CoinRewardedPopup", null, false);
		Label("CoinRewardedLabel", mc.coinRewardedPopup, "You earned 2 crystals!");
		Button("CoinPopupOkButton", mc.coinRewardedPopup, mcGo, "HideCoinPopup");

		// Facebook: the manager finds its labels by name when it wakes, so they are active at load.
		var fbGo = Make("Facebook");
		var login = Button("FacebookLoginButton", fbGo, fbGo, "ClickedLogin");
		Label("FB_LOGIN_1", login);
		Label("FB_LOGIN_2", login);
		Sprite("FB_gems", login, "gems");
		fbGo.AddComponent<FacebookManager>();
		mc.facebookPopup = Make("FacebookPopup", null, false);
		mc.facebookPopup.AddComponent<FacebookPopup>();
		Label("FacebookPopupLabel", mc.facebookPopup, "Log in with Facebook for 25 crystals!");
		Button("FacebookPopupLoginButton", mc.facebookPopup, mc.facebookPopup, "LoginToFacebook");
		Button("FacebookPopupCloseButton", mc.facebookPopup, mc.facebookPopup, "ClosePopup");
		Button("ShareButton", mc.EndMenu.GetComponent<EndMenu>().endPanel, fbGo, "ShareScores");
		mc.fbSharingPopup = Make("FBSharingPopup", null, false);
		Label("FBSharingLabel", mc.fbSharingPopup, "Your score is on Facebook.");
		Button("FBSharingOkButton", mc.fbSharingPopup, mcGo, "HideFBPopup");

		// The unlock pop-up: the army's icon, and the unlocked class or item by name and icon.
		var unlocked = mc.unlockPanel.GetComponent<UnlockedPopUp>();
		unlocked.iconBlue = Sprite("BlueArmyIcon", mc.unlockPanel, "army_blue", false);
		unlocked.iconRed = Sprite("RedArmyIcon", mc.unlockPanel, "army_red", false);
		for (int i = 0; i < 13; i++)
		{
			unlocked.charNames[i] = Label("UnlockedClass " + i, mc.unlockPanel, antClassNames[i]).gameObject;
			unlocked.charNames[i].SetActive(false);
			unlocked.charIconsBlue[i] = Sprite("UnlockedBlue " + i, mc.unlockPanel, "blue_icon_" + antClassNames[i], false);
			unlocked.charIconsRed[i] = Sprite("UnlockedRed " + i, mc.unlockPanel, "red_icon_" + antClassNames[i], false);
		}
		for (int i = 0; i < 10; i++)
		{
			unlocked.itemNames[i] = Label("UnlockedItem " + i, mc.unlockPanel, itemClassNames[i]).gameObject;
			unlocked.itemNames[i].SetActive(false);
			unlocked.itemIcons[i] = Sprite("UnlockedItemIcon " + i, mc.unlockPanel, "item_icon_" + itemClassNames[i], false);
		}
	}

	/// <summary>An NGUI slider that sends its changes to function on receiver.</summary>
	static UISlider Slider(string name, GameObject parent, GameObject receiver, string function)
	{
		var slider = Sprite(name, parent, "slider").AddComponent<UISlider>();
		slider.eventReceiver = receiver;
		slider.functionName = function;
		return slider;
	}
}
