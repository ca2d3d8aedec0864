/*
 * Holds the game's data tables, such as class, item and level names and their stats, and builds
 * the menu scene from them. NewMenu first makes one AntClasses object per class and one
 * ItemClasses object per item, filled from the tables. It then builds the NewMenuController with
 * its title, stat bar, main menu and pop-ups, and the difficulty, team and level screens. Those
 * screens hold references to one another so each can open the next. Each Button names a target
 * object and the message a tap sends to it. The screen builders called at the end find "Menus" and
 * read fields set earlier, so CharacterScreen must run before ItemScreen.
 */
using System;
using UnityEngine;

/// <summary>The menu scene "NewMenu": title, main menu, campaign, difficulty, team, level and squad screens.</summary>
public static partial class SceneList
{
	/// <summary>Ant classes in the order of the "Ant_" keys.</summary>
	public static readonly string[] antClassNames = { "Assault", "CQC", "Grenadier", "Scout", "Sniper", "Demolition", "Flamer", "Pilot", "Trencher", "Artillery", "Launcher", "Tank Beetle", "Queen" };
	/// <summary>Items in the order of the "Item_" keys.</summary>
	public static readonly string[] itemClassNames = { "Medic", "Mechanic", "Dummy", "Barbwire", "LandMine", "FireMine", "WaterMine", "GasMine", "Kamikaze", "AtomBomb" };
	/// <summary>The level scenes; a level node's number picks its name (node 0 is never opened by the map).</summary>
	public static readonly string[] levelNames = {
		"lvl19_redqueens_lair", "lvl01_picnic_rush", "lvl02_muddy_tracks", "lvl03_sidewalk", "lvl04_sandbox", "lvl05_shallowcreek",
		"lvl06_picnictable", "lvl07_brokenlog", "lvl08_PlayGround", "lvl09_toolshed", "lvl10_foodstand", "lvl11_Parkinglot",
		"lvl12_Island", "lvl13_soapy_fountain", "lvl14_baseball_dugout", "lvl15_waterpark", "lvl16_BBQ", "lvl17_Rose_Garden",
		"lvl18_Blue_Queens_Lair" };

	// Per ant class: health, damage, fire rate (s), attack range, damage range, bullet speed, spread, stun
	// distance, each as min at level 1 and max at level 10; then unlock stars, unlock crystals, locked.
	static readonly float[,] antStats = {
		{ 100, 190, 10, 28, 0.6f, 0.3f, 12, 16, 0, 0, 18, 22, 2, 1, 0, 0 },
		{ 140, 250, 20, 40, 0.8f, 0.5f, 4, 6, 0, 0, 15, 20, 1, 1, 0, 0 },
		{ 90, 170, 30, 60, 2.5f, 1.5f, 14, 18, 3, 5, 12, 15, 1, 1, 0, 0 },
		{ 80, 150, 8, 20, 0.4f, 0.2f, 10, 14, 0, 0, 20, 25, 3, 2, 0, 0 },
		{ 70, 130, 40, 90, 3, 2, 25, 35, 0, 0, 30, 35, 0, 0, 0, 0 },
		{ 110, 200, 35, 70, 3, 2, 12, 16, 4, 6, 12, 15, 1, 1, 0, 0 },
		{ 120, 220, 6, 14, 0.2f, 0.1f, 6, 9, 2, 3, 10, 15, 2, 2, 0, 0 },
		{ 100, 180, 25, 50, 1.5f, 1, 18, 24, 2, 3, 18, 22, 1, 1, 0, 0 },
		{ 160, 300, 12, 25, 1, 0.6f, 8, 12, 0, 0, 15, 20, 2, 1, 2, 4 },
		{ 90, 160, 50, 100, 4, 3, 30, 40, 5, 7, 15, 18, 1, 1, 0, 0 },
		{ 100, 180, 45, 85, 3.5f, 2.5f, 20, 28, 4, 6, 15, 20, 1, 1, 0, 0 },
		{ 300, 500, 30, 60, 2, 1.5f, 15, 20, 3, 4, 15, 20, 1, 1, 3, 5 },
		{ 400, 600, 40, 80, 1, 0.6f, 20, 25, 3, 5, 18, 22, 1, 1, 0, 0 } };
	/// <summary>
	/// A class starts locked when it needs more than 0 stars, so only class 0 is open at first.
	/// </summary>
	static readonly int[] antUnlockStars = { 0, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80, 100 };
	static readonly int[] antUnlockCrystals = { 0, 15, 20, 25, 30, 35, 40, 50, 60, 70, 80, 90, 150 };
	/// <summary>
	/// Copied to the squad screen as antzAvaliable.
	/// </summary>
	static readonly int[] antsAvailable = { 5, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 1, 1 };
	static readonly int[] antUpgradeCoins = { 50, 100, 200, 400, 800, 1200, 1600, 2000, 2500, 3000, 3000, 3000, 3000 };
	static readonly int[] antUpgradeCrystals = { 5, 10, 20, 30, 40, 50, 60, 80, 100, 120, 120, 120, 120 };

	// Per item: health, heal percent, damage, damage range, decoy range, stun distance, cooldown (s), fire
	// damage, gas damage, each as min at level 1 and max at level 10; then unlock stars and crystals.
	static readonly float[,] itemStats = {
		{ 0, 0, 50, 100, 0, 0, 5, 8, 0, 0, 0, 0, 30, 15, 0, 0, 0, 0 },
		{ 0, 0, 50, 100, 0, 0, 5, 8, 0, 0, 0, 0, 30, 15, 0, 0, 0, 0 },
		{ 100, 250, 0, 0, 0, 0, 0, 0, 10, 20, 0, 0, 40, 20, 0, 0, 0, 0 },
		{ 100, 200, 0, 0, 2, 6, 0, 0, 0, 0, 0, 0, 30, 15, 0, 0, 0, 0 },
		{ 20, 50, 0, 0, 50, 120, 4, 7, 0, 0, 3, 6, 30, 15, 0, 0, 0, 0 },
		{ 20, 50, 0, 0, 20, 50, 4, 7, 0, 0, 0, 0, 30, 15, 5, 15, 0, 0 },
		{ 20, 50, 0, 0, 10, 30, 4, 7, 0, 0, 5, 10, 30, 15, 0, 0, 0, 0 },
		{ 20, 50, 0, 0, 10, 25, 5, 8, 0, 0, 0, 0, 30, 15, 0, 0, 5, 15 },
		{ 0, 0, 0, 0, 80, 200, 4, 6, 0, 0, 0, 0, 45, 25, 0, 0, 0, 0 },
		{ 0, 0, 0, 0, 100, 250, 8, 12, 0, 0, 0, 0, 60, 40, 0, 0, 0, 0 } };
	/// <summary>
	/// Items 0 to 2, Medic, Mechanic and Dummy, need no stars and start unlocked.
	/// </summary>
	static readonly int[] itemUnlockStars = { 0, 0, 0, 5, 8, 12, 16, 20, 25, 30 };
	static readonly int[] itemUnlockCrystals = { 0, 0, 0, 10, 15, 20, 25, 30, 40, 50 };
	static readonly int[] itemUpgradeCoins = { 30, 60, 120, 240, 480, 800, 1200, 1600, 2000, 2000 };
	static readonly int[] itemUpgradeCrystals = { 3, 6, 12, 18, 24, 30, 40, 50, 60, 60 };

	/// <summary>
	/// Builds the whole menu scene. Its last calls need the "Menus" object, the controller and the
	/// level screen made in this method.
	/// </summary>
	static void NewMenu()
	{
		var camera = Make("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographic = true;

		// The game's data: one object per ant class, named as the key names it.
		for (int i = 0; i < 13; i++)
		{
			// Each class object is named after its key name, as the name list gives it.
			var ac = Make<AntClasses>(antClassNames[i]);
			ac.name = antClassNames[i];
			ac.antType = i;
			ac.classLevel = 1;
			ac.locked = antUnlockStars[i] > 0;
			ac.unlockLevel = antUnlockStars[i];
			ac.unlockCost = antUnlockCrystals[i];
			ac.healthMin = antStats[i, 0]; ac.healthMax = antStats[i, 1];
			ac.damageMin = antStats[i, 2]; ac.damageMax = antStats[i, 3];
			ac.firerateMin = antStats[i, 4]; ac.firerateMax = antStats[i, 5];
			ac.attackRangeMin = antStats[i, 6]; ac.attackRangeMax = antStats[i, 7];
			ac.damageRangeMin = antStats[i, 8]; ac.damageRangeMax = antStats[i, 9];
			ac.bulletSpeedMin = antStats[i, 10]; ac.bulletSpeedMax = antStats[i, 11];
			ac.spreadMin = antStats[i, 12]; ac.spreadMax = antStats[i, 13];
			ac.stunDistMin = antStats[i, 14]; ac.stunDistMax = antStats[i, 15];
			// The class number is cast to SoldierType for the second portrait, so class i shows
			// whichever SoldierType has value i.
			ac.unlockedDialogBlue = Dialog(antClassNames[i] + "InfoBlue", SoldierType.General, (SoldierType)i, "The " + antClassNames[i] + " class has joined the blue army.", antClassNames[i] + ": a class of the blue army.");
			ac.unlockedDialogRed = Dialog(antClassNames[i] + "InfoRed", SoldierType.General, (SoldierType)i, "The " + antClassNames[i] + " class has joined the red army.", antClassNames[i] + ": a class of the red army.");
		}
		for (int i = 0; i < 10; i++)
		{
			// Item objects are named with their index first, for example "0-Medic".
			var ic = Make<ItemClasses>(i + "-" + itemClassNames[i]);
			ic.name = itemClassNames[i];
			ic.itemType = i;
			ic.itemLevel = 1;
			ic.locked = itemUnlockStars[i] > 0;
			ic.unlockLevel = itemUnlockStars[i];
			ic.unlockCost = itemUnlockCrystals[i];
			// Per-team item counts for each difficulty: 3 on easy, 2 on medium and hard, 1 on
			// kamikaze.
			ic.perTeamEasy = 3; ic.perTeamMed = 2; ic.perTeamHard = 2; ic.perTeamKama = 1;
			ic.healthMin = itemStats[i, 0]; ic.healthMax = itemStats[i, 1];
			ic.healthPercentMin = itemStats[i, 2]; ic.healthPercentMax = itemStats[i, 3];
			ic.damageMin = itemStats[i, 4]; ic.damageMax = itemStats[i, 5];
			ic.damageRangeMin = itemStats[i, 6]; ic.damageRangeMax = itemStats[i, 7];
			ic.decoyRangeMin = itemStats[i, 8]; ic.decoyRangeMax = itemStats[i, 9];
			ic.stunDistMin = itemStats[i, 10]; ic.stunDistMax = itemStats[i, 11];
			ic.cooldownMin = itemStats[i, 12]; ic.cooldownMax = itemStats[i, 13];
			ic.fireDamageMin = itemStats[i, 14]; ic.fireDamageMax = itemStats[i, 15];
			ic.gasDamageMin = itemStats[i, 16]; ic.gasDamageMax = itemStats[i, 17];
			// Each of the nine per-level lists gets ten zero entries, one for each level 1 to 10.
			foreach (var list in new[] { ic.healthLevels, ic.healthPercentLevels, ic.damageLevels, ic.damageRangeLevels, ic.decoyRangeLevels, ic.stunDistLevels, ic.cooldownLevels, ic.fireDamageLevels, ic.gasDamageLevels })
				list.AddRange(new float[10]);
			ic.unlockedDialogBlue = Dialog(itemClassNames[i] + "InfoBlue", SoldierType.General, SoldierType.Assault, "The " + itemClassNames[i] + " item is ready for the blue army.", itemClassNames[i] + ": an item of the blue army.");
			ic.unlockedDialogRed = Dialog(itemClassNames[i] + "InfoRed", SoldierType.General, SoldierType.Assault, "The " + itemClassNames[i] + " item is ready for the red army.", itemClassNames[i] + ": an item of the red army.");
		}

		var mcGo = Make("MenuController");
		mcGo.AddComponent<AudioSource>();
		var mc = mcGo.AddComponent<NewMenuController>();
		// Clones, so the controller can change its arrays without touching the shared tables.
		mc.antClasses = (string[])antClassNames.Clone();
		mc.itemClasses = (string[])itemClassNames.Clone();
		mc.introSource = Make("IntroMusic", mcGo).AddComponent<AudioSource>();
		mc.themeSource = Make("ThemeMusic", mcGo).AddComponent<AudioSource>();

		var multiplayer = Make<Multiplayer>("Multiplayer");
		multiplayer.messageReceiver = Engine.Prefab(Make("MessageReceiver"));
		multiplayer.messageReceiver.AddComponent<MessageReceiver>();

		// Intro: background, title (a touch on the title goes on to the main menu), stat bar.
		mc.BackgroundAnchor = Make("Background", null, false);
		mc.BackgroundBlackPanel = Sprite("BlackPanel", mc.BackgroundAnchor, "black");
		mc.BackgroundSunSpr = Sprite("Sun", mc.BackgroundAnchor, "menu_sun");
		mc.ForegroundSunSpr = Sprite("SunRays", mc.BackgroundAnchor, "menu_sun_rays");
		mc.loadingAnchor = Sprite("LoadingAnchor", null, "loading", false);
		mc.titleAnchor = Make("Title", null, false);
		// A tap on the title sends "EndTitle" to the controller; the title's button sound is
		// switched off.
		mc.titleButton = Button("TitleButton", mc.titleAnchor, mcGo, "EndTitle");
		mc.titleButton.AddComponent<ClickedOnClick>();
		mc.titleButton.AddComponent<UIButtonSound>().enabled = false;
		mc.touchNotice = Sprite("TouchToStart", mc.titleAnchor, "touch_to_start");
		mc.copyNotice = Sprite("Copyright", mc.titleAnchor, "copyright");

		mc.statBarAnchor = Make("StatBar", null, false);
		mc.crystalNums = Counter("Crystals", mc.statBarAnchor);
		mc.statBarLAnchor = Make("StatBarLeft", null, false);
		mc.levelNums = Counter("Stars", mc.statBarLAnchor);
		mc.statBarRAnchor = Make("StatBarRight", null, false);
		mc.coinNums = Counter("Coins", mc.statBarRAnchor);
		mc.shopButton = Button("ShopButton", mc.statBarAnchor, mcGo, "OpenShop");
		mc.shopButton.AddComponent<ClickedOnClick>();

		var shutters = Make("Shutters", null, false);
		shutters.AddComponent<ShutterAction>();
		mc.ShutterAssy = shutters;

		// The left panel moves between LeftIn at the origin and LeftOut at x -300.
		var left = Make<SmoothMove>("Left");
		left.start = Make("LeftIn").transform;
		left.end = Make("LeftOut").transform;
		left.end.position = new Vector3(-300, 0, 0);
		mc.leftSide = left.gameObject;

		// Main menu and its pop-ups.
		var mainRoot = Make("MainMenuRoot", null, false);
		mc.mainMenu = Make("MainMenu", mainRoot);
		Button("CampaignButton", mc.mainMenu, mcGo, "MainMenuCampaign");
		Button("TwoPlayerButton", mc.mainMenu, mcGo, "MainMenuTwoPlayer");
		Button("OptionsButton", mc.mainMenu, mcGo, "MainMenuOptions");
		mc.bottomLeftMenu = Make("BottomLeft", null, false);
		Button("MenuBackButton", mc.bottomLeftMenu, mcGo, "BackButton");
		Button("LinksButton", mc.bottomLeftMenu, mcGo, "OpenLinks");
		mc.bottomRightMenu = Make("BottomRight", null, false);
		mc.achButton = Button("AchievementsButton", mc.bottomRightMenu, mcGo, "OpenAchievements");
		mc.androidLeaderButton = Button("LeaderboardsButton", mc.bottomRightMenu, mcGo, "OpenLeaderBoards");

		mc.askForCampaign = Make("AskForCampaign", null, false);
		Label("AskLabel", mc.askForCampaign, "Continue your campaign?");
		Button("YesCampaignButton", mc.askForCampaign, mcGo, "YesCampaign");
		Button("NoCampaignButton", mc.askForCampaign, mcGo, "NoCampaign");
		mc.twoPlayersPopUp = Make("TwoPlayersPopUp", null, false);
		Label("TwoPlayersLabel", mc.twoPlayersPopUp, "Win a battle to open two-player mode.");
		Button("TwoPlayersOkButton", mc.twoPlayersPopUp, mcGo, "HidePopup");
		mc.areYouSure = Make("AreYouSure", null, false);
		Label("SureLabel", mc.areYouSure, "Leave the squad and go back to the title?");
		Button("SureYesButton", mc.areYouSure, mcGo, "LoadTitle");
		Button("SureNoButton", mc.areYouSure, mcGo, "CloseSure");
		mc.unlockPanel = Make("UnlockPanel", null, false);
		mc.unlockPanel.AddComponent<UnlockedPopUp>();
		Button("UnlockPanelOkButton", mc.unlockPanel, mcGo, "HideUnlockPanel");
		mc.rateMePopup = Make("RateMePopup", null, false);
		Label("RateLabel", mc.rateMePopup, "Enjoying the battles? Rate the game!");
		Button("RateYesButton", mc.rateMePopup, mcGo, "Yes");
		Button("RateLaterButton", mc.rateMePopup, mcGo, "Later");

		var dialogs = Make<DialogManager>("DialogManager");
		// Fourteen portraits per colour, indexed by SoldierType value 0..13. Each sprite is named
		// from the enum's name, such as "portrait_blue_General".
		dialogs.picsBlue = Many(14, i => Engine.Prefab(Sprite("PortraitBlue" + i, null, "portrait_blue_" + (SoldierType)i)));
		dialogs.picsRed = Many(14, i => Engine.Prefab(Sprite("PortraitRed" + i, null, "portrait_red_" + (SoldierType)i)));
		dialogs.winBlue = new[] { Dialog("BlueWinDialog", SoldierType.General, SoldierType.Assault, "The blue army holds the field.") };
		dialogs.winRed = new[] { Dialog("RedWinDialog", SoldierType.General, SoldierType.Assault, "The red army holds the field.") };

		var menus = Make("Menus");
		var shopButton = mc.shopButton;

		// Difficulty: EASY always, NORM, HARD and KAMA behind their star gates.
		var diffGo = Make("DifficultyMenu", menus, false);
		var diff = diffGo.AddComponent<DifficultyMenu>();
		mc.teamSelectMenu = diffGo;
		diff.shutters = shutters;
		diff.mainMenuPanel = mc.mainMenu;
		diff.difficultyPanel = Make("DifficultyPanel", diffGo);
		diff.backButton = Polled("DifficultyBack", diff.difficultyPanel);
		diff.shopButton = shopButton;
		diff.easyButton = Polled("EasyButton", diff.difficultyPanel);
		diff.normButton = Polled("NormButton", diff.difficultyPanel);
		diff.hardButton = Polled("HardButton", diff.difficultyPanel);
		diff.kamaButton = Polled("KamaButton", diff.difficultyPanel);
		diff.lock_norm = Sprite("NormLock", diff.difficultyPanel, "lock");
		diff.lock_hard = Sprite("HardLock", diff.difficultyPanel, "lock");
		diff.lock_kama = Sprite("KamaLock", diff.difficultyPanel, "lock");
		diff.blueDialogEasy = Dialog("DifficultyDialogBlue", SoldierType.General, SoldierType.Assault, "Choose how hard the red army fights.");
		diff.redDialogEasy = Dialog("DifficultyDialogRed", SoldierType.General, SoldierType.Assault, "Choose how hard the blue army fights.");
		// Both difficulty dialogs show only once.
		foreach (var d in new[] { diff.blueDialogEasy, diff.redDialogEasy }) d.GetComponent<DialogController2>().showOnlyOnce = true;

		// Team select: the blue and the red army.
		var teamGo = Make("TeamSelectMenu", menus, false);
		var team = teamGo.AddComponent<TeamSelectMenu>();
		// The difficulty screen keeps the team screen and the team screen keeps the difficulty
		// screen, so each can open the other.
		diff.teamPanel = teamGo;
		team.backButton = Polled("TeamBack", teamGo);
		team.backButton.AddComponent<UIImageButton>();
		team.shopButton = shopButton;
		team.difficultyMenu = diffGo;
		var teamPanel = Make("TeamPanel", teamGo);
		var centerer = Make("TeamCenterer", teamPanel);
		centerer.AddComponent<UICenterOnChild>();
		team.centerer = centerer;
		team.buttons[0] = Sprite("BluePage", centerer, "team_blue");
		team.buttons[1] = Sprite("RedPage", centerer, "team_red");
		// The red page lies 600 to the right of the blue one; UICenterOnChild on their parent lets
		// the view snap between them.
		team.buttons[1].transform.localPosition = new Vector3(600, 0, 0);
		team.teamButtons[0] = Polled("BlueTeamButton", team.buttons[0]);
		team.teamButtons[1] = Polled("RedTeamButton", team.buttons[1]);

		// Level map: 18 campaign nodes (1..18), node 0 and 19 kept closed.
		var levelGo = Make("LevelMenu", menus, false);
		var levels = levelGo.AddComponent<LevelMenu>();
		mc.LevelMenu = levelGo;
		team.levelMenu = levelGo;
		diff.levelPanel = levelGo;
		levels.shutters = shutters;
		levels.diffPanel = diffGo;
		levels.levelsPanel = Make("LevelsPanel", levelGo);
		levels.backButton = Polled("LevelBack", levels.levelsPanel);
		levels.backButton.AddComponent<UIImageButton>();
		// The level screen gets its own copy of the level names.
		levels.nameStrings = (string[])levelNames.Clone();
		levels.areYouSure = Make("LevelsAreYouSure", levelGo, false);
		levels.sureTexts = new[] { Label("LevelsSureLabel", levels.areYouSure) };
		Button("LevelsSureYesButton", levels.areYouSure, levelGo, "Back");
		Button("LevelsSureNoButton", levels.areYouSure, levelGo, "CloseSure");
		levels.blueDialog = Dialog("LevelDialogBlue", SoldierType.General, SoldierType.Scout, "Pick the next battle on the map.");
		levels.redDialog = Dialog("LevelDialogRed", SoldierType.General, SoldierType.Scout, "Pick the next battle on the map.");
		// Twenty nodes, each numbered by its index and using it as its round too. Only nodes 0 to
		// 18 get a picture and a name label, since levelNames has 19 entries.
		for (int i = 0; i < 20; i++)
		{
			var nodeGo = Make("LevelNode " + i, levels.levelsPanel);
			var node = nodeGo.AddComponent<LevelNode>();
			node.Controller = levelGo;
			node.number = i;
			node.round = i;
			node.blueTarget = Make("Target " + i + " Blue", nodeGo, false);
			node.redTarget = Make("Target " + i + " Red", nodeGo, false);
			// A tap on either colour's target sends "TargetClicked" to its node.
			foreach (var target in new[] { node.blueTarget, node.redTarget })
			{
				target.AddComponent<UIButtonMessage>().target = nodeGo;
				target.GetComponent<UIButtonMessage>().functionName = "TargetClicked";
				Sprite("Won", target, "target_won", false);
				Sprite("Open", target, "target_open", false);
			}
			node.starsGroup = Make("Stars", nodeGo, false);
			node.stars0 = Many(3, s => Sprite("StarSlot" + s, node.starsGroup, "star_empty", false));
			node.stars1 = Many(3, s => Sprite("Star" + s, node.starsGroup, "star_gold", false));
			node.select = Sprite("Selected", nodeGo, "level_selected", false);
			levels.levelNodes[i] = nodeGo;
			if (i < 19)
			{
				levels.pictures[i] = Sprite("Polaroid " + i, levels.levelsPanel, "polaroid_" + levelNames[i], false);
				// The play button on a level picture sends "ButtonClicked" to the node with the
				// same index.
				Button("Play " + i, levels.pictures[i], nodeGo, "ButtonClicked");
				levels.names[i] = Label("LevelName " + i, levels.levelsPanel, levelNames[i]).gameObject;
				levels.names[i].SetActive(false);
			}
		}

		// The character screen must exist before ItemScreen, which reads mc.characterMenu;
		// EndScreen also gets the level screen.
		CharacterScreen(mc, levels);
		DailyScreen(mc);
		ItemScreen(mc);
		EndScreen(mc, levels);
		MenuScreens(mc);
	}

	/// <summary>A two-portrait dialog that a tap on Next steps through.</summary>
	static GameObject Dialog(string name, SoldierType left, SoldierType right, params string[] lines)
	{
		// Every dialog is tagged "DialogueObject"; its lines come in order from the params.
		var go = Make(name, null, false);
		go.tag = "DialogueObject";
		var d = go.AddComponent<DialogController2>();
		d.firstAnt = left;
		d.secondAnt = right;
		d.dialogLines = lines;
		d.leftGroup = Make("LeftGroup", go);
		d.rightGroup = Make("RightGroup", go);
		d.leftText = Label("LeftText", d.leftGroup).gameObject;
		d.rightText = Label("RightText", d.rightGroup).gameObject;
		d.border = Make("Border", go);
		// The Next button sends "DisplayStage" to the dialog itself, so each tap shows the next
		// stage.
		Button(name + "Next", d.border, go, "DisplayStage");
		return go;
	}

	/// <summary>The squad screen: thirteen class buttons per colour, five roster slots, stats and prices.</summary>
	static void CharacterScreen(NewMenuController mc, LevelMenu levels)
	{
		// The squad screen is put under the "Menus" object that NewMenu made.
		var menus = GameObject.Find("Menus");
		var charGo = Make("CharacterMenu", menus, false);
		var cm = charGo.AddComponent<CharacterMenu>();
		mc.characterMenu = charGo;
		levels.characterMenu = charGo;
		cm.levelPanel = levels.gameObject;
		cm.CharMenu = Make("CharPanel", charGo);
		cm.backButton = Polled("CharacterBack", cm.CharMenu);
		cm.backButton.AddComponent<UIImageButton>();
		cm.shopButton = mc.shopButton;
		cm.shopButton2 = Polled("CharacterShopButton", cm.CharMenu);
		// The second shop button sends "OpenShop" to the menu controller.
		var toShop = cm.shopButton2.AddComponent<UIButtonMessage>();
		toShop.target = mc.gameObject;
		toShop.functionName = "OpenShop";
		cm.BlueButtons = Make("BlueButtons", cm.CharMenu);
		cm.BlueButtons.tag = "GUI_BLUE";
		cm.BlueButtons.AddComponent<UIDraggablePanel>();
		cm.RedButtons = Make("RedButtons", cm.CharMenu);
		cm.RedButtons.tag = "GUI_RED";
		cm.RedButtons.AddComponent<UIDraggablePanel>();
		// One class button per colour and a name label for each of the 13 classes. Label 13, made
		// after the loop, is the name shown for a locked class.
		for (int i = 0; i < 13; i++)
		{
			cm.blueButtons[i] = ClassButton("Blue " + antClassNames[i], cm.BlueButtons);
			cm.redButtons[i] = ClassButton("Red " + antClassNames[i], cm.RedButtons);
			cm.classNames[i] = Label("ClassName " + i, cm.CharMenu, antClassNames[i]).gameObject;
		}
		cm.classNames[13] = Label("ClassName Locked", cm.CharMenu, "Locked class").gameObject;
		cm.antzAvaliable = (int[])antsAvailable.Clone();
		cm.antzUpgradeCost = (int[])antUpgradeCoins.Clone();
		cm.antzUpgradeCostCrystal = (int[])antUpgradeCrystals.Clone();
		// The highest values the stat counters work against.
		cm.maxHealth = 600; cm.maxAttack = 100; cm.maxSpeed = 99; cm.maxRange = 40;
		// -1 marks an empty roster slot; all five start empty.
		cm.charSlot = new[] { -1, -1, -1, -1, -1 };

		cm.addButton = Button("AddButton", cm.CharMenu, charGo, "AddNewUnit");
		cm.finishButton = Button("FinishButton", cm.CharMenu, charGo, "EndCharMenu");
		cm.upButton = Button("UpButton", cm.CharMenu, charGo, "buttonUpUn");
		cm.upButton.AddComponent<UpButton>().numberCounter = Counter("UpPrice", cm.upButton);
		cm.infoButton = Button("InfoButton", cm.CharMenu, charGo, "ClickedInfoButton");

		var roster = Make("Roster", cm.CharMenu);
		// Each of the five slots gets a blue and a red gizmo, tagged "GUI_BLUE" or "GUI_RED", with
		// one icon per class. Both clear buttons send "clearSlot" plus the slot number. They are
		// renamed with the colour in front so the two differ.
		for (int i = 0; i < 5; i++)
		{
			foreach (var colour in new[] { "Blue", "Red" })
			{
				var gizmo = Make(colour + "Slot" + i, roster).AddComponent<RosterGizmo>();
				gizmo.tag = "GUI_" + colour.ToUpper();
				gizmo.icons = Many(13, c => Sprite("Icon " + antClassNames[c], gizmo.gameObject, colour.ToLower() + "_icon_" + antClassNames[c], false));
				Button("ClearSlot" + i, gizmo.gameObject, charGo, "clearSlot" + i).name = colour + "ClearSlot" + i;
				if (colour == "Blue") cm.blueRosterGizmo[i] = gizmo.gameObject; else cm.redRosterGizmo[i] = gizmo.gameObject;
			}
		}

		var polaroid = Make("SquadPolaroid", cm.CharMenu).AddComponent<PolaroidController>();
		polaroid.MenuController = mc;
		polaroid.slot = new[] { -1, -1, -1, -1, -1 };
		polaroid.slot0Pics = new GameObject[13]; polaroid.slot1Pics = new GameObject[13]; polaroid.slot2Pics = new GameObject[13];
		polaroid.slot3Pics = new GameObject[13]; polaroid.slot4Pics = new GameObject[13];
		cm.Polaroid = polaroid.gameObject;

		cm.counterHealth = Counter("Health", cm.CharMenu);
		cm.counterAttack = Counter("Attack", cm.CharMenu);
		cm.counterSpeed = Counter("Speed", cm.CharMenu);
		cm.counterRange = Counter("Range", cm.CharMenu);
		cm.counterHealth2 = Counter("NextHealth", cm.CharMenu);
		cm.counterAttack2 = Counter("NextAttack", cm.CharMenu);
		cm.counterSpeed2 = Counter("NextSpeed", cm.CharMenu);
		cm.counterRange2 = Counter("NextRange", cm.CharMenu);
		cm.counterUnitAmount = Counter("UnitsLeft", cm.CharMenu);
		cm.counterSlotNum = Counter("SlotsFilled", cm.CharMenu);
		cm.counterLevel = Counter("ClassLevel", cm.CharMenu);
		cm.counterUnitsGroup = Make("UnitsGroup", cm.CharMenu);

		cm.blackBack = Make("BlackBack", null, false);
		// Each prompt hands back its price counter through the out field.
		cm.upgradeConfirm = Prompt("Upgrade", "Upgrade this class?", charGo, "UpgradeConfirm", "UpgradeCancel", out cm.upgradeConfirmCost);
		cm.counterLevel2 = Counter("UpgradeToLevel", cm.upgradeConfirm);
		cm.upgradeCrystalsConfirm = Prompt("UpgradeCrystals", "", charGo, "UpgradeCrystalsConfirm", "UpgradeCancel", out cm.upgradeConfirmCrystalsCost);
		cm.upgradeNoCrystals = Prompt("NotEnough", "Not enough crystals.", charGo, "EarnMore", null, out cm.upgradeNoCrystalsCost);
		cm.unlockConfirm = Prompt("Unlock", "Unlock this class for crystals?", charGo, "UnlockConfirm", "UnlockCancel", out cm.unlockConfirmCost);
	}

	/// <summary>A price prompt: its question, the price, and its buttons NAMEYesButton (or NAMEOkButton) and NAMENoButton.</summary>
	static GameObject Prompt(string name, string question, GameObject screen, string yes, string no, out GameObject price)
	{
		var go = Make(name + "Prompt", null, false);
		// An empty question makes no label.
		if (question.Length > 0) Label(name + "Label", go, question);
		price = Counter(name + "Cost", go);
		// With "EarnMore" the single button is named OkButton; every other action names it
		// YesButton.
		Button(name + (yes == "EarnMore" ? "OkButton" : "YesButton"), go, screen, yes);
		// A null no action gives a prompt with one button.
		if (no != null) Button(name + "NoButton", go, screen, no);
		return go;
	}

	/// <summary>A class button: polled, with its lock and blocker among its first four children.</summary>
	static GameObject ClassButton(string name, GameObject parent)
	{
		// Children are made in this order: Lock, Blocker, Icon, Frame; the lock and blocker carry
		// their GUI tags.
		var go = Polled(name, parent);
		go.AddComponent<UIImageButton>();
		Sprite("Lock", go, "lock").tag = "GUI_LOCK";
		Sprite("Blocker", go, "blocker").tag = "GUI_BLOCKER";
		Make("Icon", go);
		Make("Frame", go);
		return go;
	}

	/// <summary>A two-digit count drawn with number sprites.</summary>
	static GameObject Icons(string name, GameObject parent)
	{
		var go = Make(name, parent);
		var counter = go.AddComponent<IconCounter>();
		// Two digit sprites hold counts up to 99.
		counter.maxNumber = 99;
		counter.digit_obj = Digits(go, 2);
		return go;
	}

	/// <summary>An inventory slot: an item icon and its count.</summary>
	static InventoryGizmo ItemSlot(string name, GameObject parent)
	{
		var gizmo = Make(name, parent).AddComponent<InventoryGizmo>();
		gizmo.counter = Icons("Count", gizmo.gameObject);
		// Thirteen icon sprites, but only indexes 0..9 are items; 10 to 12 use "item_icon_none".
		gizmo.icons = Many(13, i => Sprite("Icon " + i, gizmo.gameObject, i < 10 ? "item_icon_" + itemClassNames[i] : "item_icon_none", false));
		return gizmo;
	}

	/// <summary>The items screen: ten item buttons, six inventory slots, stats, prices and the launch.</summary>
	static void ItemScreen(NewMenuController mc)
	{
		// Needs the character screen already built: it reads mc.characterMenu and links both
		// screens to each other.
		var itemGo = Make("ItemMenu", GameObject.Find("Menus"), false);
		var im = itemGo.AddComponent<ItemMenu>();
		var cm = mc.characterMenu.GetComponent<CharacterMenu>();
		cm.ItemMenu = itemGo;
		im.characterMenu = mc.characterMenu;
		im.shutters = mc.ShutterAssy;
		im.ItemPanel = Make("ItemPanel", itemGo);
		im.backButton = Polled("ItemBack", im.ItemPanel);
		im.shopButton = mc.shopButton;
		im.Buttons = Make("ItemButtons", im.ItemPanel);
		// Eleven name labels: 0..9 for the items and 10 for a locked item.
		im.itemNames = new GameObject[11];
		for (int i = 0; i < 10; i++)
		{
			im.itemButtons[i] = Polled("Item " + itemClassNames[i], im.Buttons);
			im.itemButtons[i].AddComponent<UIImageButton>();
			Icons("Amount", im.itemButtons[i]);
			im.locks[i] = Sprite("Lock", im.itemButtons[i], "lock");
			im.blockers[i] = Sprite("Blocker", im.itemButtons[i], "blocker");
			im.itemNames[i] = Label("ItemName " + i, im.ItemPanel, itemClassNames[i]).gameObject;
		}
		im.itemNames[10] = Label("ItemName Locked", im.ItemPanel, "Locked item").gameObject;
		im.upgradeIcon = new GameObject[10]; im.upgradeNames = new GameObject[10];
		im.unlockIcon = new GameObject[10]; im.unlockNames = new GameObject[10];
		im.maxHealth = 250; im.maxDamage = 250; im.maxRange = 20; im.maxCooldown = 60;
		im.itemUpgradeCost = (int[])itemUpgradeCoins.Clone();
		im.itemUpgradeCostCrystals = (int[])itemUpgradeCrystals.Clone();
		im.itemUnlockCost = (int[])itemUnlockCrystals.Clone();
		// Six inventory slots, all starting empty at -1.
		im.itemSlot = new[] { -1, -1, -1, -1, -1, -1 };
		for (int i = 0; i < 6; i++)
		{
			var slot = ItemSlot("ItemSlot" + i, im.ItemPanel);
			Button("ItemClearSlot" + i, slot.gameObject, itemGo, "clearSlot" + i);
			im.inventoryGizmo[i] = slot.gameObject;
		}
		im.addButton = Button("ItemAddButton", im.ItemPanel, itemGo, "AddNewUnit");
		im.finishButton = Button("LaunchButton", im.ItemPanel, itemGo, "EndItemMenu");
		im.upButton = Button("ItemUpButton", im.ItemPanel, itemGo, "buttonUpUn");
		im.upButton.AddComponent<UpButton>().numberCounter = Counter("ItemUpPrice", im.upButton);
		im.infoButton = Button("ItemInfoButton", im.ItemPanel, itemGo, "ClickedInfoButton");
		im.counterInvCurrent = Counter("ItemsUnlocked", im.ItemPanel);
		im.counterInvMax = Counter("ItemsPicked", im.ItemPanel);
		im.counterMax = Icons("ItemsPerBattle", im.ItemPanel);
		im.counterCurrent = Icons("ItemsOwned", im.ItemPanel);
		im.counterLevel = Counter("ItemLevel", im.ItemPanel);
		// Reflection fills fields counter0 to counter3 and their next-level partners counter0_u to
		// counter3_u; each name must exist on ItemMenu, or SetValue throws.
		foreach (var n in new[] { "0", "1", "2", "3" })
		{
			var counter = Counter("ItemStat" + n, im.ItemPanel);
			var next = Counter("ItemNextStat" + n, im.ItemPanel);
			typeof(ItemMenu).GetField("counter" + n).SetValue(im, counter);
			typeof(ItemMenu).GetField("counter" + n + "_u").SetValue(im, next);
		}
		im.blueMedicInfoDialogue = Dialog("MedicInfoBlue", SoldierType.General, SoldierType.Assault, "Take a Medic: it brings fallen ants back.");
		im.blueMedicInfoDialogue.GetComponent<DialogController2>().showOnlyOnce = true;
		im.redMedicInfoDialogue = Dialog("MedicInfoRed", SoldierType.General, SoldierType.Assault, "Take a Medic: it brings fallen ants back.");
		im.redMedicInfoDialogue.GetComponent<DialogController2>().showOnlyOnce = true;

		im.upgradeConfirm = Prompt("ItemUpgrade", "Upgrade this item?", itemGo, "UpgradeConfirm", "UpgradeCancel", out im.upgradeConfirmCost);
		im.counterLevel_u = Counter("ItemUpgradeToLevel", im.upgradeConfirm);
		// This item prompt has no cancel button, because its no action is null.
		im.upgradeCrystalsConfirm = Prompt("ItemUpgradeCrystals", "", itemGo, "UpgradeCrystalsConfirm", null, out im.upgradeConfirmCrystalsCost);
		im.upgradeNoCrystals = Prompt("ItemNotEnough", "Not enough crystals.", itemGo, "EarnMore", null, out im.upgradeNoCrystalsCost);
		im.unlockConfirm = Prompt("ItemUnlock", "Unlock this item for crystals?", itemGo, "UnlockConfirm", "UnlockCancel", out im.unlockConfirmCost);
		// Hidden until needed.
		im.waitingLabel = Label("WaitingLabel", im.ItemPanel, "Waiting for the other player...");
		im.waitingLabel.gameObject.SetActive(false);
		im.loadOut = Sprite("Loading", im.ItemPanel, "loading", false);
	}

	/// <summary>The results after a battle: stars, coins, the squad with its fallen, gained items.</summary>
	static void EndScreen(NewMenuController mc, LevelMenu levels)
	{
		var endGo = Make("EndMenu", GameObject.Find("Menus"), false);
		var em = endGo.AddComponent<EndMenu>();
		mc.EndMenu = endGo;
		em.levelMenu = levels.gameObject;
		em.endPanel = Make("EndPanel", endGo);
		em.winStats = Label("Won", em.endPanel, "Victory!").gameObject;
		em.loseStats = Label("Lost", em.endPanel, "Defeat").gameObject;
		em.loseStats.SetActive(false);
		em.star1 = Sprite("Star1", em.endPanel, "star_gold", false);
		em.star2 = Sprite("Star2", em.endPanel, "star_gold", false);
		em.star3 = Sprite("Star3", em.endPanel, "star_gold", false);
		em.goodJob = Label("GoodJob", em.endPanel, "Good job!").gameObject;
		em.greatJob = Label("GreatJob", em.endPanel, "Great job!").gameObject;
		em.awesomeJob = Label("AwesomeJob", em.endPanel, "Awesome!").gameObject;
		em.newRecord = Label("NewRecord", em.endPanel, "New record!").gameObject;
		foreach (var g in new[] { em.goodJob, em.greatJob, em.awesomeJob, em.newRecord }) g.SetActive(false);
		em.coinCounter = Counter("BattleCoins", em.endPanel);
		var polaroid = Make("EndPolaroid", em.endPanel).AddComponent<PolaroidController>();
		polaroid.MenuController = mc;
		// All five slots start at 0.
		polaroid.slot = new int[5];
		polaroid.slot0Pics = new GameObject[13]; polaroid.slot1Pics = new GameObject[13]; polaroid.slot2Pics = new GameObject[13];
		polaroid.slot3Pics = new GameObject[13]; polaroid.slot4Pics = new GameObject[13];
		em.polaroid = polaroid.gameObject;
		// For each colour: five squad buttons, each with 13 class icons and the grey "fallen"
		// sprite. Row b of the icons goes to the field for button b + 1.
		foreach (var colour in new[] { "blue", "red" })
		{
			var buttons = Many(5, i => Make(colour + "Ant" + i, em.endPanel));
			var rows = new GameObject[5][];
			for (int b = 0; b < 5; b++)
			{
				var button = buttons[b];
				rows[b] = Many(13, c => Sprite(antClassNames[c], button, colour + "_icon_" + antClassNames[c], false));
				Sprite("Background_grey", button, "fallen", false);
			}
			if (colour == "blue")
			{
				em.blueButtons = buttons;
				em.blue_button_1_icons = rows[0]; em.blue_button_2_icons = rows[1]; em.blue_button_3_icons = rows[2];
				em.blue_button_4_icons = rows[3]; em.blue_button_5_icons = rows[4];
			}
			else
			{
				em.redButtons = buttons;
				em.red_button_1_icons = rows[0]; em.red_button_2_icons = rows[1]; em.red_button_3_icons = rows[2];
				em.red_button_4_icons = rows[3]; em.red_button_5_icons = rows[4];
			}
		}
		em.itemSlots = new InventoryGizmo[6];
		// Six slots for the items gained, built like the inventory slots.
		for (int i = 0; i < 6; i++) em.itemSlots[i] = ItemSlot("GainedItem" + i, em.endPanel);
		// Continue sends "EndEnd" and Retry sends "Retry" to the results screen itself.
		Button("ContinueButton", em.endPanel, endGo, "EndEnd");
		Button("RetryButton", em.endPanel, endGo, "Retry");
	}
}
