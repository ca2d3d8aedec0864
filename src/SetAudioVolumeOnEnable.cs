/*
 * On enable, sets the attached AudioSource volume from the value ConvertToES returns for
 * "MusicVolume" or "SoundVolume", the keys OptionsMenu writes; isMusic picks which one.
 */
using UnityEngine;

public class SetAudioVolumeOnEnable : MonoBehaviour {
	public bool isMusic;
	void OnEnable(){
		float soundvol = ConvertToES.GetFloat("SoundVolume");
		float musicvol = ConvertToES.GetFloat("MusicVolume");
		if(this.audio != null){
		if(isMusic){
			this.audio.volume = musicvol;
		}else{
		this.audio.volume = soundvol;
		}
		}
	}
}
