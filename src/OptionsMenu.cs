/*
 * Runs the options screen. The panel drops in with a bounce, and each frame Update checks the
 * back, language, credits and tutorial buttons. Switching between the options, credits and
 * language views writes NewMenuController.Instance.MenuState and schedules tween steps with Invoke
 * delays. On enable the volume sliders are filled from mC. Slider values go back into mC, GamePlay
 * and ConvertToES whenever a slider moves or the menu is left. The MenuState string picks which
 * back-button branch runs, so it must read "OPTIONS" or "CREDITS" at the right moments.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {
	public GameObject OptionsPanel;
	public GameObject CreditsPanel;
	public GameObject LanguageMenu;
	public GameObject CreditsBackground;
	public GameObject Credits;
	public GameObject langButton;	
	public GameObject credButton;
	public GameObject BackButton;
	public GameObject tutorialButton;
	public NewMenuController mC;
	public UISlider soundVolSlider;
	public UISlider musicVolSlider;
	
	private void Start()
	{
		// Clearing the flag keeps a click left over from an earlier visit from closing the menu on
		// its first frame.
		BackButton.GetComponent<ClickedOnClick>().clicked = false;
		NewMenuController.Instance.MenuState = "OPTIONS";
		NewMenuController.Instance.currentMenu = this.gameObject;	
		Invoke("SlamOptions",0);
	}
	void OnEnable(){
	BackButton.GetComponent<ClickedOnClick>().clicked = false;
	NewMenuController.Instance.MenuState = "OPTIONS";
	NewMenuController.Instance.currentMenu = this.gameObject;
	// The credits panel is hidden on every enable, so coming back always shows the plain options
	// view; SetVolumes then fills the sliders from mC.
	HideCredits();
	SetVolumes();
	// Even with a zero delay, Invoke runs the drop later rather than inside this call.
	Invoke("SlamOptions",0);
	}
	
	public void SlamOptions(){
	Vector3 newpos = OptionsPanel.transform.localPosition;
	// The panel starts at y 700, above the view, and the tween brings it to 0 over one second.
	newpos.y = 700;
	OptionsPanel.transform.localPosition = newpos;
	iTween.MoveTo(OptionsPanel,iTween.Hash("y",0.0f,"time",1.0,"easetype","easeOutBounce","islocal",true));
	}
	void UnSlamOptions(){
	iTween.MoveTo(OptionsPanel,iTween.Hash("y",700.0f,"time",0.5,"easetype","easeInQuad","islocal",true));
	}
	void LoadTutorial(){
	UnSlamOptions();
	NewMenuController.Instance.MenuState = "TITLE";
	}
	void SlamCredits(){
	Vector3 newpos = CreditsPanel.transform.localPosition;
	CreditsPanel.SetActive(true);
	// The y value is set on a copy of CreditsPanel's local position, but the result is given to
	// CreditsBackground: it starts at 1500 and bounces to 0.
	newpos.y = 1500;
	CreditsBackground.transform.localPosition = newpos;
	iTween.MoveTo(CreditsBackground,iTween.Hash("y",0.0f,"time",1.0,"easetype","easeOutBounce","islocal",true));
	// Resetting the TweenPosition makes the credits roll start from the beginning on each visit.
	Credits.GetComponent<TweenPosition>().Reset();
	Credits.SetActive(true);
	}
	void UnSlamCredits(){
	iTween.MoveTo(CreditsBackground,iTween.Hash("y",1500.0f,"time",0.5,"easetype","easeInQuad","islocal",true));
	Credits.SetActive(false);
	NewMenuController.Instance.MenuState = "OPTIONS";
	// The panel is deactivated 1.5 s later, after the 0.5 s slide-out has finished.
	Invoke("HideCredits",1.5f);
	}
	void HideCredits()
	{
		CreditsPanel.SetActive(false);
	}
	void HideMenu()
	{
		this.gameObject.SetActive(false);
		
	}
	void SlamLanguage(){
		LanguageMenu.SetActive(true);
	}
	void Update()
	{
		// When state is "OPTIONS", this branch clears the flag, so the "CREDITS" branch below
		// cannot also fire on the same click.
		if(BackButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "OPTIONS")
		{	BackButton.GetComponent<ClickedOnClick>().clicked = false;
			SaveVolumes();
			// Timeline: the panel slides out at 0.5 s and the whole menu is deactivated at 2 s.
			Invoke("UnSlamOptions", 0.5f);
			Invoke("HideMenu",2);
		}
		if(BackButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "CREDITS")
		{	BackButton.GetComponent<ClickedOnClick>().clicked = false;
			SaveVolumes();
			// Credits leave at 0.5 s, and UnSlamCredits sets the state back to "OPTIONS"; the
			// options panel drops back in at 1.5 s.
			Invoke("UnSlamCredits",0.5f);
			Invoke("SlamOptions",1.5f);
		}
		// The language and credits buttons are not gated by MenuState.
		if(langButton.GetComponent<ClickedOnClick>().clicked){
			langButton.GetComponent<ClickedOnClick>().clicked = false;
			NewMenuController.Instance.MenuState = "LANGUAGE";
			SaveVolumes();
			Invoke("UnSlamOptions",0);
			Invoke("SlamLanguage",1);
		}
		if(credButton.GetComponent<ClickedOnClick>().clicked){
			credButton.GetComponent<ClickedOnClick>().clicked = false;
			NewMenuController.Instance.MenuState = "CREDITS";
			SaveVolumes();
			Invoke("UnSlamOptions",0);
			Invoke("SlamCredits",1);
		}
		if(tutorialButton.GetComponent<ClickedOnClick>().clicked){
			tutorialButton.GetComponent<ClickedOnClick>().clicked = false;
			NewMenuController.Instance.MenuState = "TITLE";
			Invoke("UnSlamOptions",0);
			// Sequence: shutters close, the controller gets the tutorial settings, and
			// "TutorialScene" loads one second later.
			NewMenuController.Instance.ShutterAssy.SetActive(true);
			NewMenuController.Instance.levelToLoad = "NewMenu";
			NewMenuController.Instance.difficulty = "EASY";
			NewMenuController.Instance.team = "blue";
			NewMenuController.Instance.SetTeams();
			Invoke("LoadLevel",1);
		}
	}
	void LoadLevel()
	{
		Application.LoadLevel("TutorialScene");
	}
	void SetVolumes(){
		// Only reads from mC; nothing is stored through ConvertToES here.
		soundVolSlider.sliderValue = mC.soundVol;
		musicVolSlider.sliderValue = mC.musicVol;
		GamePlay.soundVolume = mC.soundVol;
		GamePlay.musicVolume = mC.musicVol;
		mC.SetSounds();
	}
	public void SaveVolumes(){
		// Flow: sliders to mC, then ConvertToES under "SoundVolume" and "MusicVolume", then
		// GamePlay, then mC.SetSounds.
		mC.soundVol = soundVolSlider.sliderValue;
		mC.musicVol = musicVolSlider.sliderValue;
		ConvertToES.SetFloat("SoundVolume",mC.soundVol);
		ConvertToES.SetFloat("MusicVolume",mC.musicVol);
		GamePlay.soundVolume = mC.soundVol;
		GamePlay.musicVolume = mC.musicVol;
		mC.SetSounds();
	}
	
	public void OnMusicSliderChange(float val)
	{	mC.musicVol = val;
		ConvertToES.SetFloat("MusicVolume",mC.musicVol);
		GamePlay.musicVolume = mC.musicVol;
		mC.SetSounds();
	}
	public void OnSoundSliderChange(float val)
	{	
		mC.soundVol = val;
		ConvertToES.SetFloat("SoundVolume",mC.soundVol);
		// The preview sound starts only when the attached AudioSource is idle, so a drag doesn't
		// restart it on every change; the volume is set only at that start.
		if(!audio.isPlaying){
			audio.volume = val;
			audio.Play();
		}
		GamePlay.soundVolume = mC.soundVol;
		mC.SetSounds();
	}
	
	

}
