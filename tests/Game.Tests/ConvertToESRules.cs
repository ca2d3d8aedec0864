/*
 * Checks that ConvertToES reads and writes the same store as PlayerPrefs, and that a missing key
 * gives zero or the caller's default.
 */
using UnityEngine;
using Xunit;

public class ConvertToESRules
{
	/// <summary>
	/// Open(null) clears the shared static store and keeps it in memory only, so each test starts
	/// empty and nothing is written to disk.
	/// </summary>
	public ConvertToESRules() { PlayerPrefs.Open(null); }

	[Fact]
	public void MissingKeyReadsZeroOrTheGivenDefault()
	{
		Assert.Equal(0, ConvertToES.GetInt("Coins"));
		Assert.Equal(-2, ConvertToES.GetInt("Level_state_1_0", -2));
		Assert.Equal(0f, ConvertToES.GetFloat("SoundVolume"));
		Assert.False(ConvertToES.HasKey("Coins"));
	}

	[Fact]
	public void SharesThePlayerPrefsStore()
	{
		PlayerPrefs.SetInt("NumberOfWins", 3);
		Assert.Equal(3, ConvertToES.GetInt("NumberOfWins", 0));
		ConvertToES.SetFloat("MusicVolume", 0.5f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
		PlayerPrefs.SetString("Battle_Result", "WON");
		Assert.True(ConvertToES.HasKey("Battle_Result"));
		ConvertToES.DeleteKey("Battle_Result");
		Assert.False(PlayerPrefs.HasKey("Battle_Result"));
		ConvertToES.DeleteAll();
		Assert.False(PlayerPrefs.HasKey("NumberOfWins"));
	}
}
