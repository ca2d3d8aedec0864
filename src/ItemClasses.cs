/*
 * Builds ten-level stat tables for one item from its min/max pairs and writes them to the
 * ConvertToES store, along with its current stats, unlock data and team counts. Awake runs
 * SaveStats only while the item's "_Loaded_Once" flag differs from 3, then sets the flag to 3, so
 * later Awakes leave the stored values alone. Every key starts with name, an underscore and
 * itemType, such as "Assault_1_HL0"; LandMine.LoadStats reads current-value keys such as
 * "LandMine_4_DM" back.
 */
using UnityEngine;

using System.Collections.Generic;

public class ItemClasses : MonoBehaviour {
	
	/// <summary>
	/// Forms the key prefix together with itemType, so two items must differ in name or itemType or
	/// their stored stats overwrite each other.
	/// </summary>
	public string name = "Assault";
	public int itemType = 1;

	public bool locked = false;
	public bool purchased = false;
	
	public int perTeam = 2;
	public int onTeamNow = 0;
	public int totalPerTeam = 2;
	/// <summary>
	/// One-based level that picks the current stats in SaveStats; it must be from 1 to 10, because
	/// the value read is at index itemLevel - 1.
	/// </summary>
	public int itemLevel = 0;
	public int unlockLevel = 0;
	public int unlockCost = 0;
	
	/// <summary>
	/// Per-difficulty team counts, written to keys that use itemType but not name.
	/// </summary>
	public int perTeamEasy = 2;
	public int perTeamMed = 2;
	public int perTeamHard = 2;
	public int perTeamKama = 2;

	public float healthMin;
	public float healthMax;
	
	public float healthPercentMin;
	public float healthPercentMax;
	
	public float damageMin;
	public float damageMax;
	
	public float damageRangeMin;
	public float damageRangeMax;
	
	public float decoyRangeMin;
	public float decoyRangeMax;
	
	public float stunDistMin;
	public float stunDistMax;
	
	public float cooldownMin;
	public float cooldownMax;
	
	public float fireDamageMin;
	public float fireDamageMax;
	
	public float gasDamageMin;
	public float gasDamageMax;
	
	public GameObject unlockedDialogBlue;
	public GameObject unlockedDialogRed;
	
	/// <summary>
	/// SaveStats writes each level list by index, so every list must already hold at least ten
	/// entries.
	/// </summary>
	public List<float> healthLevels = new List<float>();
	
	public float health;
	
	public List<float> healthPercentLevels = new List<float>();
	
	public float healthPercent;	
	
	public List<float> damageLevels = new List<float>();
	
	public float damage;
	
	public List<float> damageRangeLevels = new List<float>();
	
	public float damageRange;
	
	public List<float> decoyRangeLevels = new List<float>();
	
	public float decoyRange;
	
	public List<float> stunDistLevels = new List<float>();
	
	public float stunDist;
	
	public List<float> cooldownLevels = new List<float>();
	
	public float cooldown;
	
	public List<float> fireDamageLevels = new List<float>();
	
	public float fireDamage;
	
	public List<float> gasDamageLevels = new List<float>();
	
	public float gasDamage;

	void Awake()
	{
		// Any stored flag other than 3 rebuilds and saves the tables; setting it to 3 afterwards
		// makes later Awakes skip the save.
		if (ConvertToES.GetInt(name + "_" + itemType.ToString() + "_Loaded_Once") != 3)
		{
			SaveStats();	

			ConvertToES.SetInt(name + "_" + itemType.ToString() + "_Loaded_Once", 3);
		}
	}

	void Update ()
	{
	}
	
	public void SaveStats() 
	{
		for (int i = 0; i < 10; i++)
		{
			// Dividing by 9 spreads ten levels over the closed range: with healthMin 100 and
			// healthMax 190 the step is 10, and the levels run 100, 110 and so on up to 190.
			float range = (healthMax - healthMin) / 9;
			
			float perLevel = range * i;
			
			healthLevels[i] = healthMin + perLevel;
			
			// Per-level keys append the level index, from "Assault_1_HL0" to "Assault_1_HL9".
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_HL" + i, healthLevels[i]);
			
			
			range = (healthPercentMax - healthPercentMin) / 9;
			
			perLevel = range * i;
			
			healthPercentLevels[i] = healthPercentMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_HP" + i, healthPercentLevels[i]);
			
			
			
			range = (damageMax - damageMin) / 9;
			
			perLevel = range * i;
			
			damageLevels[i] = damageMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_DM" + i, damageLevels[i]);
			
			
			
			range = (damageRangeMax - damageRangeMin) / 9;
			
			perLevel = range * i;
			
			damageRangeLevels[i] = damageRangeMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_DR" + i, damageRangeLevels[i]);
			
			
			
			range = (decoyRangeMax - decoyRangeMin) / 9;
			
			perLevel = range * i;
			
			decoyRangeLevels[i] = decoyRangeMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_XR" + i, decoyRangeLevels[i]);
			
			
			
			range = (stunDistMax - stunDistMin) / 9;
			
			perLevel = range * i;
			
			stunDistLevels[i] = stunDistMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_ST" + i, stunDistLevels[i]);

			
			
			range = (cooldownMax - cooldownMin) / 9;
			
			perLevel = range * i;
			
			cooldownLevels[i] = cooldownMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_CD" + i, cooldownLevels[i]);
			
			
			range = (fireDamageMax - fireDamageMin) / 9;
			
			perLevel = range * i;
			
			fireDamageLevels[i] = fireDamageMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_FD" + i, fireDamageLevels[i]);

			
			range = (gasDamageMax - gasDamageMin) / 9;
			
			perLevel = range * i;
			
			gasDamageLevels[i] = gasDamageMin + perLevel;
			
			ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_GD" + i, gasDamageLevels[i]);
		}

		// Level 1 takes table entry 0 and level 10 takes entry 9; with the health example above,
		// itemLevel 3 gives 120.
		health = healthLevels[itemLevel - 1];
		
		healthPercent = healthPercentLevels[itemLevel - 1];
		
		damage = damageLevels[itemLevel - 1];
		
		damageRange = damageRangeLevels[itemLevel - 1];
		
		decoyRange = decoyRangeLevels[itemLevel - 1];
		
		stunDist = stunDistLevels[itemLevel - 1];
		
		cooldown = cooldownLevels[itemLevel - 1];
		
		fireDamage = fireDamageLevels[itemLevel - 1];
		
		gasDamage = gasDamageLevels[itemLevel - 1];
	
		// The current values are stored under keys without a level index.
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_HL", health);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_HP", healthPercent);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_DM", damage);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_DR", damageRange);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_XR", decoyRange);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_ST", stunDist);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_CD", cooldown);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_FD", fireDamage);
		
		ConvertToES.SetFloat(name + "_" + itemType.ToString() + "_GD", gasDamage);	
	
		ConvertToES.SetInt(name + "_" + itemType.ToString() + "_LV", itemLevel);
		
		ConvertToES.SetInt(name + "_" + itemType.ToString() + "_UL", unlockLevel);
		
		ConvertToES.SetInt(name + "_" + itemType.ToString() + "_UC", unlockCost);	
		
		// These keys contain no name, so items with the same itemType share these counts.
		ConvertToES.SetInt("Item_" + itemType.ToString() + "_NUM_EASY", perTeamEasy);

		ConvertToES.SetInt("Item_" + itemType.ToString() + "_NUM_MED", perTeamMed);

		ConvertToES.SetInt("Item_" + itemType.ToString() + "_NUM_HARD", perTeamHard);

		ConvertToES.SetInt("Item_" + itemType.ToString() + "_NUM_KAMA", perTeamKama);

		
		// Locked is stored as 1 and unlocked as 0.
		int lockedInt;
		
		if (locked == true)
		{
			lockedInt = 1;
		}
		else
		{
			lockedInt = 0;
		}
		
		ConvertToES.SetInt(name + "_" + itemType.ToString() + "_LK", lockedInt);
	}

}
