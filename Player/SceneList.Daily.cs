using UnityEngine;

/// <summary>The menu scene's daily reward screen, which the main menu opens when the device is online.</summary>
public static partial class SceneList
{
	static readonly string[] dayTitleNames = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday", "Today", "Tomorrow" };
	static readonly string[] dailyRewards = { "+500 coins", "+1000 coins", "+1500 coins", "+3000 coins", "+50 crystals" };

	/// <summary>Five days in a row, each with its title, reward, check mark and flashing mark; a collect button.</summary>
	static void DailyScreen(NewMenuController mc)
	{
		var go = Make("DailyMenu", null, false);
		var daily = go.AddComponent<DailyMenu>();
		mc.dailyMenu = go;
		daily.DailyPanel = Make("DailyPanel", go);
		for (int i = 0; i < 5; i++)
		{
			var day = Make("Day" + i, daily.DailyPanel);
			var title = day.AddComponent<DayTitle>();
			title.titles = Many(9, t => Label(dayTitleNames[t], day, dayTitleNames[t]).gameObject);
			daily.dayTitles[i] = day;
			Label("Reward", day, dailyRewards[i]);
			daily.checkMarks[i] = Sprite("CheckMark", day, "check_mark", false);
			daily.checkFlash[i] = Sprite("CheckFlash", day, "check_flash", false);
		}
		Button("CollectButton", daily.DailyPanel, go, "CollectReward");
	}
}
