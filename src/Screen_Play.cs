/*
 * Runs the in-level screen. On Start it spawns the chosen role prefab and the current level
 * prefab, then shows the level banner until the first click starts the run. SetUI is the one place
 * that toggles the six menu panels, and the button handlers call it after changing the shared
 * GamePause flag in GameGlobalVariables. Update refreshes the heart, timer and heart-progress
 * labels every frame from PlayerData and the spawned Player component. Replay keeps the same
 * player object and swaps in a fresh level instance, while Home and Next leave by loading another
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Screen_Play : MonoBehaviour 
{
	/// <summary>
	/// Each value maps to one panel that SetUI activates, and Help also pauses the game.
	/// </summary>
	public enum Screen_Play_State
	{
		LevelShow,
		Pause,
		Play,
		Gameover,
		Win,
        Help,
	}


	#region 变量

	public GameObject 				Menu_LevelShow;
	public GameObject 				Menu_Play;
	public GameObject 				Menu_Pause;
	public GameObject 				Menu_Gameover;
	public GameObject 				Menu_Win;
    public GameObject               Menu_Help;

	public Text 					Text_coin_count;
	public Image[]					Image_Stars;
	public Text 					Text_level_string;
	public Text 					Text_time;
	public Text 					Text_herat;
	public Text 					Text_win_coin_count;
    public Text                     Text_play_move_time;
    public Text                     Text_play_eat_heart;


	/// <summary>
	/// Instance of the current level prefab; ResetGame destroys it and GetLevel replaces it.
	/// </summary>
	private GameObject 				curLevel;
	private Transform 				player;
    /// <summary>
    /// Cached Player component of the spawned role, read by Update and Btn_Skill, while other
    /// methods call GetComponent each time.
    /// </summary>
    private Player                  _player_script;


	#endregion

	    
	/// <summary>
	/// InitGame runs first so that player and _player_script are set before the first Update reads
	/// them, and the play counter rises once per level entry.
	/// </summary>
	void Start () 
	{
        MusicManager.instance.PlayGameMusic();
		InitGame();
        
        GameGlobalVariables.CurVariables.LevelShowState = true;
		SetUI(Screen_Play_State.LevelShow);
        PlayerData.CurPlayerData.PlayGameCount ++;
	}

	#region 获取关卡

	private void InitGame()
	{   
        // Clears any pause left over from an earlier level, because GamePause lives in shared
        // global state.
        GameGlobalVariables.CurVariables.GamePause = false;

		// CurRoleIndex picks the prefab from ROLES_PLAY, so an index past the end of the array
		// throws here.
		player = Instantiate(ResourceManager.instance.ROLES_PLAY[PlayerData.CurPlayerData.CurRoleIndex]).transform;
        player.position = new Vector3(0.5f , 1 , -2f);
        _player_script = player.GetComponent<Player>();
		GetLevel();
      
    }

    private void GetLevel()
	{
  		// CurLevelIndex picks the level prefab, and the same index reads LevelDatas in Update and
  		// SetUI.
  		curLevel = Instantiate(ResourceManager.instance.LEVELS[GameGlobalVariables.CurVariables.CurLevelIndex]);
        
	}

	/// <summary>
	/// Restarts in place: the player object is kept and reset through RESET, while the level is
	/// destroyed and instantiated again.
	/// </summary>
	private void ResetGame()
	{
		GameGlobalVariables.CurVariables.GamePause = false;
		player.GetComponent<Player>().RESET();
		Destroy(curLevel);
		GetLevel();
	}

	#endregion

	void Update () 
	{
		Text_coin_count.text = PlayerData.CurPlayerData.HeartCount.ToString();

        // While the banner is up, the first left click clears the flag, starts the RUN animation
        // and shows the play panel, and because the flag is now cleared, later clicks skip this
        // block.
        if(GameGlobalVariables.CurVariables.LevelShowState && Input.GetMouseButtonDown(0))
        {
            GameGlobalVariables.CurVariables.LevelShowState = false;
            player.GetComponent<Animator>().SetTrigger("RUN");
            SetUI(Screen_Play_State.Play);
        }

        // Only at level index 0 does a click dismiss the help panel, which unpauses the game and
        // calls Turn on the player.
        if(GameGlobalVariables.CurVariables.CurLevelIndex == 0)
        {
            if(Input.GetMouseButtonDown(0) && Menu_Help.activeSelf == true)
            {
                GameGlobalVariables.CurVariables.GamePause = false;
                SetUI(Screen_Play_State.Play);
                player.GetComponent<Player>().Turn();
            }
        }

        // For example, a moveTime of 12.34 shows as "12.3s", and the heart label reads collected
        // over the level's HeartCount, such as "2/5".
        Text_play_move_time.text = _player_script.moveTime.ToString("F1") + "s";
        Text_play_eat_heart.text = _player_script.CurLevelEatHeartCount + "/" + PlayerData.CurPlayerData.LevelDatas[GameGlobalVariables.CurVariables.CurLevelIndex].HeartCount;


    }


	#region SetUI

	/// <summary>
	/// Each case sets all six panels so that exactly one stays active; only Help writes GamePause,
	/// setting it to true, and the other states leave the flag as it is.
	/// </summary>
	public void SetUI(Screen_Play_State _state)
	{
		switch(_state)
		{
            case Screen_Play_State.Pause:
                Menu_Play.SetActive(false);
                Menu_Pause.SetActive(true);
                Menu_Gameover.SetActive(false);
                Menu_Win.SetActive(false);
                Menu_LevelShow.SetActive(false);
                Menu_Help.SetActive(false);
                break;
            case Screen_Play_State.Play:
                Menu_Play.SetActive(true);
                Menu_Pause.SetActive(false);
                Menu_Gameover.SetActive(false);
                Menu_Win.SetActive(false);
                Menu_LevelShow.SetActive(false);
                Menu_Help.SetActive(false);
                break;
            case Screen_Play_State.Gameover:
                Menu_Play.SetActive(false);
                Menu_Pause.SetActive(false);
                Menu_Gameover.SetActive(true);
                Menu_Win.SetActive(false);
                Menu_LevelShow.SetActive(false);
                Menu_Help.SetActive(false);
                break;
            case Screen_Play_State.Win:
                Menu_Play.SetActive(false);
                Menu_Pause.SetActive(false);
                Menu_Gameover.SetActive(false);
                Menu_Win.SetActive(true);
                Menu_LevelShow.SetActive(false);
                Menu_Help.SetActive(false);
                // Shows the first CurLevelStarCount of three star images, so a count of 2 shows
                // indices 0 and 1 and hides 2; Image_Stars needs at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    if (i <= player.GetComponent<Player>().CurLevelStarCount - 1)
                    {
                        Image_Stars[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Image_Stars[i].gameObject.SetActive(false);
                    }
                }
                // Formats elapsed time against the level's limit, for example "18.2/30.0".
                Text_time.text = player.GetComponent<Player>().moveTime.ToString("F1") + "/" + PlayerData.CurPlayerData.LevelDatas[GameGlobalVariables.CurVariables.CurLevelIndex].TimeLimit.ToString("F1");
                
                Text_herat.text = 
			    player.GetComponent<Player>().CurLevelEatHeartCount.ToString() +"/"+ PlayerData.CurPlayerData.LevelDatas[GameGlobalVariables.CurVariables.CurLevelIndex].HeartCount;
			    Text_win_coin_count.text = player.GetComponent<Player>().CurLevelGetCoinCount.ToString();
                break;
            case Screen_Play_State.LevelShow:
                Menu_Play.SetActive(false);
                Menu_Pause.SetActive(false);
                Menu_Gameover.SetActive(false);
                Menu_Win.SetActive(false);
                Menu_LevelShow.SetActive(true);
                Menu_Help.SetActive(false);
                // Level numbers on screen are one-based, so index 0 displays "Level  1".
                Text_level_string.text = "Level  " + (GameGlobalVariables.CurVariables.CurLevelIndex+1).ToString() ;
                break;
            case Screen_Play_State.Help:
                Menu_Play.SetActive(false);
                Menu_Pause.SetActive(false);
                Menu_Gameover.SetActive(false);
                Menu_Win.SetActive(false);
                Menu_LevelShow.SetActive(false);
                Menu_Help.SetActive(true);
                GameGlobalVariables.CurVariables.GamePause = true;
                break;
        }
	}

	public void Btn_Pause()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);
		// Sets the shared pause flag, swaps panels and idles the animation, and Btn_Goon undoes
		// each of these steps.
		GameGlobalVariables.CurVariables.GamePause = true;
		SetUI(Screen_Play_State.Pause);
		player.GetComponent<Animator>().SetTrigger("IDLE");
	}

	public void Btn_Goon()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);
		GameGlobalVariables.CurVariables.GamePause = false;
		SetUI(Screen_Play_State.Play);
		player.GetComponent<Animator>().SetTrigger("RUN");
	}


	public void Btn_Replay()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

		// ResetGame clears the pause and rebuilds the level, then the banner state is restored so
		// that the next click starts the run again, as it does after Start.
		ResetGame();
		GameGlobalVariables.CurVariables.LevelShowState = true;
		SetUI(Screen_Play_State.LevelShow);
        PlayerData.CurPlayerData.PlayGameCount++;
		
	}

	public void Btn_Home()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

		SceneManager.LoadScene("Home");

	}


	public void Btn_Next()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

		// Loads the Level scene without changing CurLevelIndex here.
		SceneManager.LoadScene("Level");
	}

    public void Btn_Skill()
    {
        // Passes straight to the Player's Skill method, with no pause check in this method.
        _player_script.Skill();
    }

	#endregion
}
