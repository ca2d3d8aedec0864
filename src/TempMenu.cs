/*
 * Draws an immediate-mode menu whose buttons either store play mode and difficulty through
 * ConvertToES.SetInt or load a scene by name. Every Rect is built from fractions of Screen.width
 * and Screen.height, so the layout scales with resolution: columns start at 0, .2, .5 and .7 of
 * the width, and each row is a tenth of the height tall. Nothing is kept between frames; the
 * buttons are rebuilt on every OnGUI call.
 */
using UnityEngine;

public class TempMenu : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		// GUI.Button returns true only for the event in which the click lands, so each branch runs
		// once per press even though OnGUI is called several times a frame. On a 1000x800 screen
		// this button covers x 0 to 200 and y 320 to 400.
		if(GUI.Button(new Rect(0,Screen.height *.4f,Screen.width * .2f, Screen.height * .1f),"small")){
		}
		
		if(GUI.Button(new Rect(0,Screen.height *.5f,Screen.width * .2f, Screen.height * .1f),"med")){
		}
		if(GUI.Button(new Rect(0,Screen.height *.6f,Screen.width * .2f, Screen.height * .1f),"large")){
		}
		if(GUI.Button(new Rect(0,Screen.height *.7f,Screen.width * .2f, Screen.height * .1f),"jumbo")){
		}
		if(GUI.Button(new Rect(0,Screen.height *.8f,Screen.width * .2f, Screen.height * .1f),"ton")){
		}
		
		// Play mode is saved as 1 for single player and 2 for split screen under the key
		// "SinglePlayer".
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.1f,Screen.width * .3f, Screen.height * .1f),"single")){
			// Single and split screen write the same key, so whichever was pressed last is the
			// stored mode.
			ConvertToES.SetInt("SinglePlayer", 1);
		}
		
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.2f,Screen.width * .3f, Screen.height * .1f),"split screen")){
			ConvertToES.SetInt("SinglePlayer", 2);
		}
		
		// Difficulty is stored as 1 to 4 in the order the buttons run down the column, easy at .4
		// of the height through kama at .7.
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.4f,Screen.width * .3f, Screen.height * .1f),"easy")){
			ConvertToES.SetInt("Difficulty", 1);
		}
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.5f,Screen.width * .3f, Screen.height * .1f),"med")){
			ConvertToES.SetInt("Difficulty", 2);
		}
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.6f,Screen.width * .3f, Screen.height * .1f),"hard")){
			ConvertToES.SetInt("Difficulty", 3);
		}
		if(GUI.Button(new Rect(Screen.width *.2f,Screen.height *.7f,Screen.width * .3f, Screen.height * .1f),"kama")){
			ConvertToES.SetInt("Difficulty", 4);
		}
		
		// Each level button's label is the exact scene name passed to Application.LoadLevel, so
		// renaming a scene means changing both strings; Unity also loads only scenes listed in the
		// build settings.
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .0f,Screen.width * .2f, Screen.height * .1f),"lvl01_picnic_rush")){
			Application.LoadLevel("lvl01_picnic_rush");
		}
		
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .1f,Screen.width * .2f, Screen.height * .1f),"lvl02_muddy_tracks")){
			Application.LoadLevel("lvl02_muddy_tracks");
		}
		
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .2f,Screen.width * .2f, Screen.height * .1f),"lvl03_sidewalk")){
			Application.LoadLevel("lvl03_sidewalk");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .3f,Screen.width * .2f, Screen.height * .1f),"lvl04_sandbox")){
			Application.LoadLevel("lvl04_sandbox");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .4f,Screen.width * .2f, Screen.height * .1f),"lvl05_shallowcreek")){
			Application.LoadLevel("lvl05_shallowcreek");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .5f,Screen.width * .2f, Screen.height * .1f),"lvl06_picnictable")){
			Application.LoadLevel("lvl06_picnictable");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .6f,Screen.width * .2f, Screen.height * .1f),"lvl07_brokenlog")){
			Application.LoadLevel("lvl07_brokenlog");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .7f,Screen.width * .2f, Screen.height * .1f),"lvl08_PlayGround")){
			Application.LoadLevel("lvl08_PlayGround");
		}
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .8f,Screen.width * .2f, Screen.height * .1f),"lvl09_toolshed")){
			Application.LoadLevel("lvl09_toolshed");
		}
		
		// Rows in this column run from .0 to .9 of the height, so this tenth button ends at the
		// bottom edge of the screen.
		if(GUI.Button(new Rect(Screen.width * .5f,Screen.height * .9f,Screen.width * .2f, Screen.height * .1f),"lvl10_foodstand")){
			Application.LoadLevel("lvl10_foodstand");
		}
		// The third column starts at .7 of the width and, being .2 wide, ends at .9, leaving the
		// right tenth of the screen empty.
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .0f,Screen.width * .2f, Screen.height * .1f),"lvl11_Parkinglot")){
			Application.LoadLevel("lvl11_Parkinglot");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .1f,Screen.width * .2f, Screen.height * .1f),"lvl12_Island")){
			Application.LoadLevel("lvl12_Island");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .2f,Screen.width * .2f, Screen.height * .1f),"lvl13_soapy_fountain")){
			Application.LoadLevel("lvl13_soapy_fountain");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .3f,Screen.width * .2f, Screen.height * .1f),"lvl14_baseball_dugout")){
			Application.LoadLevel("lvl14_baseball_dugout");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .4f,Screen.width * .2f, Screen.height * .1f),"lvl15_waterpark")){
			Application.LoadLevel("lvl15_waterpark");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .5f,Screen.width * .2f, Screen.height * .1f),"lvl16_BBQ")){
			Application.LoadLevel("lvl16_BBQ");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .6f,Screen.width * .2f, Screen.height * .1f),"lvl17_Rose_Garden")){
			Application.LoadLevel("lvl17_Rose_Garden");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .7f,Screen.width * .2f, Screen.height * .1f),"lvl18_Blue_Queens_Lair")){
			Application.LoadLevel("lvl18_Blue_Queens_Lair");
		}
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .8f,Screen.width * .2f, Screen.height * .1f),"lvl19_redqueens_lair")){
			Application.LoadLevel("lvl19_redqueens_lair");
		}
		// The last row holds a scene outside the numbered levels; it loads the same way.
		if(GUI.Button(new Rect(Screen.width * .7f,Screen.height * .9f,Screen.width * .2f, Screen.height * .1f),"JALRARA_SPlash_Movie")){
			Application.LoadLevel("JALRARA_SPlash_Movie");
		}
		
		
		
	}
}
