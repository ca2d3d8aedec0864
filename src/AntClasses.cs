/*
 * Builds ten-step stat tables for one ant class from inspector min/max pairs and writes each table
 * entry, plus the value for the current level, through ConvertToES under keys of the form
 * name_antType_code. Awake calls SaveStats only when a stored flag for this class key is not yet
 * 3. SaveStats fills the eight common tables, takes entry classLevel-1 of each as the live stat,
 * and writes level, unlock and lock data. For the class named Queen it then calls SaveQueenStats,
 * which repeats the same pattern for five weapon rate/damage pairs into private fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class AntClasses:MonoBehaviour{
	/// <summary>
	/// Declaring this field hides the inherited Object.name, so every storage key built in this
	/// class reads this string rather than the GameObject's name.
	/// </summary>
	public string name="Assault";
	/// <summary>
	/// Part of every key, so two components with the same name but different types keep separate
	/// stored data.
	/// </summary>
	public int antType=1;		
	/// <summary>
	/// Written to storage as 1 when true and 0 when false under the _LK key.
	/// </summary>
	public bool locked=false;
	
	public GameObject unlockedDialogBlue;
	public GameObject unlockedDialogRed;
	
	public int onTeamNow=0;
	
	public int perTeam=2;
	public bool purchased=false;
	
	public int totalPerTeam=2;
	/// <summary>
	/// One-based. SaveStats and SaveQueenStats read index classLevel-1 from ten-entry lists, so
	/// only 1 to 10 work; 0 or 11 makes the List indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public int classLevel;
	/// <summary>
	/// In this class, unlockLevel and unlockCost are only copied to storage under the _UL and _UC
	/// keys.
	/// </summary>
	public int unlockLevel;
	public int unlockCost;
	/// <summary>
	/// Each Min/Max pair sets the ends of a ten-level table: Min is level 1 (index 0) and Max is
	/// level 10 (index 9).
	/// </summary>
	public float healthMin;
	public float healthMax;
	
	public float damageMin;
	public float damageMax;
	public float damageRangeMin;
	public float damageRangeMax;
	public float bulletSpeedMin;
	public float bulletSpeedMax;
	public float firerateMin;
	public float firerateMax;
	public float spreadMin;
	public float spreadMax;
	public float attackRangeMin;
	public float attackRangeMax;
	public float stunDistMin;
	public float stunDistMax;
	
	/// <summary>
	/// Filled by SaveStats with one entry per level, index 0 to 9, and read back by index straight
	/// after each Add.
	/// </summary>
	public List <float> healthLevels = new List <float>();
	public List <float> damageLevels = new List <float>();
	public List <float> damageRangeLevels = new List <float>();
	public List <float> bulletSpeedLevels = new List <float>();
	public List <float> firerateLevels = new List <float>();
	public List <float> spreadLevels = new List <float>();
	public List <float> attackRangeLevels = new List <float>();
	public List <float> stunDistLevels = new List <float>();
	
	
	/// <summary>
	/// Live stats for classLevel, copied out of the level lists by SaveStats.
	/// </summary>
	public float health;
	public float damage;
	public float damageRange;
	public float bulletSpeed;
	public float firerate;
	public float spread;
	public float attackRange;
	public float stunDist;
	
	
	//		Queen setting Types!!!
	
	private float queenMissleFireRate;
	private float queenMissleDmg;
	
	private float queenGunFireRate;
	private float queenGunDmg;
	
	private float queenFlameFireRate;
	private float queenFlameDmg;
	
	private float queenSeptorFireRate;
	private float queenSeptorDmg;
	
	private float queenDropFireRate;
	private float queenDropDmg;
	
	/// <summary>
	/// Filled by SaveQueenStats in the same way as the common lists, and only when name is exactly
	/// "Queen".
	/// </summary>
	public List <float> queenMissleFireRateLevels = new List <float>();
	public List <float> queenMissleDmgLevels = new List <float>();
	
	public List <float> queenGunFireRateLevels = new List <float>();
	public List <float> queenGunDmgLevels = new List <float>();
	
	public List <float> queenFlameFireRateLevels = new List <float>();
	public List <float> queenFlameDmgLevels = new List <float>();
	
	public List <float> queenSeptorFireRateLevels = new List <float>();
	public List <float> queenSeptorDmgLevels = new List <float>();
	
	public List <float> queenDropFireRateLevels = new List <float>();
	public List <float> queenDropDmgLevels = new List <float>();
	
	/// <summary>
	/// With Min equal to Max the step is zero, so all ten levels hold the same value; for example,
	/// missile damage is 40 at every level unless the inspector changes one end.
	/// </summary>
	public float queenMissleFireRateMin=15;
	public float queenMissleFireRateMax=15;
	public float queenMissleDmgMin=40;
	public float queenMissleDmgMax=40;
	
	public float queenGunFireRateMin=15;
	public float queenGunFireRateMax=15;
	public float queenGunDmgMin=5;
	public float queenGunDmgMax=5;
	
	public float queenFlameFireRateMin=15;
	public float queenFlameFireRateMax=15;
	public float queenFlameDmgMin=5;
	public float queenFlameDmgMax=5;
	
	public float queenSeptorFireRateMin=15;
	public float queenSeptorFireRateMax=15;
	public float queenSeptorDmgMin=35;
	public float queenSeptorDmgMax=35;
	
	public float queenDropFireRateMin=15;
	public float queenDropFireRateMax=15;
	public float queenDropDmgMin=50;
	public float queenDropDmgMax=50;
	
	
	
	
	void  Awake (){
		// The stored flag is compared with 3, so any other stored value, including none at all,
		// rebuilds the levels and saves them again. The flag is written after SaveStats, so if
		// SaveStats throws partway, it is retried on the next launch.
		if (ConvertToES.GetInt(name +"_"+ antType.ToString()+"_Loaded_Once")!=3){
			SaveStats();
			ConvertToES.SetInt(name +"_"+ antType.ToString()+"_Loaded_Once",3);
		}
	}
	void  Update (){
	}
	
	
	/// <summary>
	/// Builds all ten levels of each common stat in one loop, storing each under its code plus the
	/// level index. It then picks the current level's values and stores them without an index.
	/// Level, unlock and lock data follow, and finally the Queen tables.
	/// </summary>
	public void  SaveStats (){		
		for (int i=0; i < 10; i ++) {
			
			// Linear steps over nine gaps: healthMin 100 and healthMax 190 give a step of 10, so
			// levels 100, 110, ... 190.
			float subtract=(healthMax-healthMin)/9;
			float multiply=subtract * i;
			healthLevels.Add(healthMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_HL"+i.ToString(),healthLevels[i]);
			
			subtract=(damageMax-damageMin)/9;
			multiply=subtract * i;
			damageLevels.Add(damageMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DM"+i.ToString(),damageLevels[i]);
			
			subtract=(damageRangeMax-damageRangeMin)/9;
			multiply=subtract * i;
			damageRangeLevels.Add(damageRangeMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DR"+i.ToString(),damageRangeLevels[i]);
			
			subtract=(bulletSpeedMax-bulletSpeedMin)/9;
			multiply=subtract * i;
			bulletSpeedLevels.Add(bulletSpeedMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_BS"+i.ToString(),bulletSpeedLevels[i]);
			
			// The signs are swapped here, but min - ((min-max)/9)*i equals min + ((max-min)/9)*i.
			// For example, firerateMin 2 and firerateMax 1 give 2 at index 0 and 1 at index 9.
			subtract=(firerateMin-firerateMax)/9;
			multiply=subtract * i;
			firerateLevels.Add(firerateMin-multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FR"+i.ToString(),firerateLevels[i]);
			
			subtract=(spreadMax-spreadMin)/9;
			multiply=subtract * i;
			spreadLevels.Add(spreadMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SP"+i.ToString(),spreadLevels[i]);
			
			subtract=(attackRangeMax-attackRangeMin)/9;
			multiply=subtract * i;
			attackRangeLevels.Add(attackRangeMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_RN"+i.ToString(),attackRangeLevels[i]);
			
			subtract=(stunDistMax-stunDistMin)/9;
			multiply=subtract * i;
			stunDistLevels.Add(stunDistMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_ST"+i.ToString(),stunDistLevels[i]);
		}	    
		
		// Selects the row for the current level; classLevel 3 reads index 2 of every list.
		health = healthLevels[classLevel-1];
		damage= damageLevels[classLevel-1];
		damageRange = damageRangeLevels[classLevel-1];
		bulletSpeed = bulletSpeedLevels[classLevel-1];
		firerate = firerateLevels[classLevel-1];
		spread = spreadLevels[classLevel-1];
		attackRange = attackRangeLevels[classLevel-1];
		stunDist = stunDistLevels[classLevel-1];
		
		// The current values use keys with no index suffix, so they stay apart from the per-level
		// keys such as _HL0 to _HL9.
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_HL",health);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DM",damage);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DR",damageRange);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_BS",bulletSpeed);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FR",firerate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SP",spread);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_RN",attackRange);		
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_ST",stunDist);
		
		ConvertToES.SetInt(name +"_"+ antType.ToString()+"_LV",classLevel);
		ConvertToES.SetInt(name +"_"+ antType.ToString()+"_UL",unlockLevel);
		ConvertToES.SetInt(name +"_"+ antType.ToString()+"_UC",unlockCost);
		
		// The lock state is stored as an int, not a bool.
		int j;
		if (locked)j = 1;
		else j =0;
		
		ConvertToES.SetInt(name +"_"+ antType.ToString()+"_LK",j);
		
		// This is an ordinary string equality, so it is case-sensitive and matches the name field
		// only.
		if (name=="Queen"){
			SaveQueenStats();
		}
	}
	
	
	/// <summary>
	/// Uses the same ten-step interpolation and classLevel-1 selection as SaveStats, applied to the
	/// five Queen weapons. Each weapon has a fire-rate table and a damage table. Only the stored
	/// keys and the private fields show the results.
	/// </summary>
	public void  SaveQueenStats (){		
		for (int i=0; i < 10; i ++) {
			//  MISSLE
			float subtract=(queenMissleFireRateMax-queenMissleFireRateMin)/9;
			float multiply=subtract * i;
			queenMissleFireRateLevels.Add(queenMissleFireRateMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_MisRate"+i.ToString(),queenMissleFireRateLevels[i]);
			
			subtract=(queenMissleDmgMax-queenMissleDmgMin)/9;
			multiply=subtract * i;
			queenMissleDmgLevels.Add(queenMissleDmgMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_MisDmg"+i.ToString(),queenMissleDmgLevels[i]);
			
			
			//  GUN
			subtract=(queenGunFireRateMax-queenGunFireRateMin)/9;
			multiply=subtract * i;
			queenGunFireRateLevels.Add(queenGunFireRateMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_GRate"+i.ToString(),queenGunFireRateLevels[i]);
			
			subtract=(queenGunDmgMax-queenGunDmgMin)/9;
			multiply=subtract * i;
			queenGunDmgLevels.Add(queenGunDmgMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_GDmg"+i.ToString(),queenGunDmgLevels[i]);
			
			
			//  Flame
			subtract=(queenFlameFireRateMax-queenFlameFireRateMin)/9;
			multiply=subtract * i;
			queenFlameFireRateLevels.Add(queenFlameFireRateMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FmRate"+i.ToString(),queenFlameFireRateLevels[i]);
			
			subtract=(queenFlameDmgMax-queenFlameDmgMin)/9;
			multiply=subtract * i;
			queenFlameDmgLevels.Add(queenFlameDmgMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FmDmg"+i.ToString(),queenFlameDmgLevels[i]);
			
			
			
			//  Septor
			subtract=(queenSeptorFireRateMax-queenSeptorFireRateMin)/9;
			multiply=subtract * i;
			queenSeptorFireRateLevels.Add(queenSeptorFireRateMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SepRate"+i.ToString(),queenSeptorFireRateLevels[i]);
			
			subtract=(queenSeptorDmgMax-queenSeptorDmgMin)/9;
			multiply=subtract * i;
			queenSeptorDmgLevels.Add(queenSeptorDmgMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SepDmg"+i.ToString(),queenSeptorDmgLevels[i]);
			
			//  Drop
			subtract=(queenDropFireRateMax-queenDropFireRateMin)/9;
			multiply=subtract * i;
			queenDropFireRateLevels.Add(queenDropFireRateMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DropRate"+i.ToString(),queenDropFireRateLevels[i]);
			
			subtract=(queenDropDmgMax-queenDropDmgMin)/9;
			multiply=subtract * i;
			queenDropDmgLevels.Add(queenDropDmgMin+multiply);
			ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DropDmg"+i.ToString(),queenDropDmgLevels[i]);
		}	    
		
		// Uses the same bounds as SaveStats: classLevel outside 1 to 10 throws here.
		queenMissleFireRate = queenMissleFireRateLevels[classLevel-1];
		queenMissleDmg= queenMissleDmgLevels[classLevel-1];
		
		queenGunFireRate = queenGunFireRateLevels[classLevel-1];
		queenGunDmg= queenGunDmgLevels[classLevel-1];
		
		queenFlameFireRate = queenFlameFireRateLevels[classLevel-1];
		queenFlameDmg= queenFlameDmgLevels[classLevel-1];
		
		queenSeptorFireRate = queenSeptorFireRateLevels[classLevel-1];
		queenSeptorDmg= queenSeptorDmgLevels[classLevel-1];
		
		queenDropFireRate = queenDropFireRateLevels[classLevel-1];
		queenDropDmg= queenDropDmgLevels[classLevel-1];
		
		
		// Stores the current-level Queen values under keys with no level index, next to the
		// per-level entries written in the loop.
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_MisRate",queenMissleFireRate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_MisDmg",queenMissleDmg);
		
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_GRate"+"",queenGunFireRate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_GDmg"+"",queenGunDmg);
		
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FmRate"+"",queenFlameFireRate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_FmDmg"+"",queenFlameDmg);
		
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SepRate"+"",queenSeptorFireRate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_SepDmg"+"",queenSeptorDmg);
		
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DropRate"+"",queenDropFireRate);
		ConvertToES.SetFloat(name +"_"+ antType.ToString()+"_DropDmg"+"",queenDropDmg);
	}
}
