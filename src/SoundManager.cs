/*
 * Plays clips through one AudioSource unless MusicSwitch is off, and the static instance is only
 * set in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {
    

    #region 变量

    private AudioSource audioS;
    public static SoundManager instance;

    #endregion

    #region 播放

    void Start()
    {
        instance = this;
        audioS = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        audioS.clip = clip;
        if(PlayerData.CurPlayerData.MusicSwitch)
        audioS.Play();
    }
    #endregion
}
