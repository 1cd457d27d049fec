/*
 * Plays the home or game track from ResourceManager on one AudioSource, and every frame pauses or
 * resumes it to follow the player's music switch.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour {
	private AudioSource audio;
	public static MusicManager instance;
	
	void Start () {
		instance=this;
		audio=GetComponent<AudioSource>();
	}
	// Update is called once per frame
	void Update () {
		if(!PlayerData.CurPlayerData.MusicSwitch){
			audio.Pause();
		}else{
			audio.UnPause();
		}
	}

	public void PlayHomeMusic() {
		// The clip comparison keeps a repeated call from restarting the track already playing.
		if(audio.clip!=ResourceManager.instance.MUSIC_HOME)
		{
			audio.clip=ResourceManager.instance.MUSIC_HOME;
			audio.Play();
		}
	}

	public void PlayGameMusic() {
			if(audio.clip!=ResourceManager.instance.MUSIC_GAME)
		{
			audio.clip=ResourceManager.instance.MUSIC_GAME;
			audio.Play();
		}
	}
}
