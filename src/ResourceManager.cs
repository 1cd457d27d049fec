/*
 * Holds the audio clips, prefabs and per-level and per-role tables, and other scripts reach them
 * through the static instance set in Awake. At Start it brings saved progress in line with these
 * tables. It adds RoleData and LevelData entries for any roles or levels the save does not have
 * yet. It then overwrites name, price and speed on every role, and heart count and time limit on
 * every level, and saves. Stars, unlock flags and remaining coins already in the save are kept.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public AudioClip MUSIC_HOME;
    public AudioClip MUSIC_GAME;

    public AudioClip AUDIO_TURN_BODY;
    public AudioClip AUDIO_DEATH;
    public AudioClip AUDIO_BUTTON;
    public AudioClip AUDIO_EAT_HEART;
    public AudioClip AUDIO_OPEN_DOOR;
    public AudioClip AUDIO_SELECT_ROLE;
    public AudioClip AUDIO_SELECT_LEVEL;
    public AudioClip AUDIO_SPRING;
    public AudioClip AUDIO_SUCCESS;
    public AudioClip AUDIO_UNLOCK_ROLE;
    public AudioClip AUDIO_HELP_TIP;
    public AudioClip AUDIO_EAT_WINE;
    public AudioClip AUDIO_REMOVE_WINE;


    /// <summary>
    /// Indexed by level; both arrays must be at least as long as LEVELS, since InitData reads entry
    /// i for every level.
    /// </summary>
    public float[] LEVLE_TIME_LIMIT = new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 };
    public int[] LEVLE_HEART_COUNT = new int[] { 0, 2, 3, 3, 3, 3, 3, 3, 3 };

    public GameObject[] LEVELS;

    public GameObject[] ROLES_SHOW;
    public GameObject[] ROLES_PLAY;

    /// <summary>
    /// Parallel arrays indexed by role; each must be at least as long as ROLES_PLAY and the saved
    /// RoleDatas.
    /// </summary>
    public int[] ROLES_PRICES = new int[] { 0, 10, 20, 30, 40 };
    public float[] ROLES_SPEED = new float[] { 5, 6, 7, 8, 9 };
    public string[] ROLES_NAMES = new string[] { "THE FLASH", "THE SKY", "THE SEA", "THE GROUND", "THE AIR" };

    public float DEBUFFER_WINE_TIME;
    public GameObject DEBUFFER_WINE_EFFECT;
    public GameObject RATE_US_POPUP;

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static ResourceManager instance;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        InitData();
    }
    void InitData()
    {
        //角色初始化
        int count = ROLES_PLAY.Length - PlayerData.CurPlayerData.RoleDatas.Count;

        int index = PlayerData.CurPlayerData.RoleDatas.Count;
        // Adds only the roles the save is missing: a save with 3 roles and 5 ROLES_PLAY entries
        // gets entries 3 and 4.
        if (count > 0)
        {
            Debug.Log("ROLE UPDATE:" + count);
            // Only role 0 starts unlocked.
            for (int i = index; i < ROLES_PLAY.Length; i++)
            {
                RoleData roleData = new RoleData()
                {
                    Price = ROLES_PRICES[i],
                    Unlock = i == 0,
                    Speed = ROLES_SPEED[i],
                    Name = ROLES_NAMES[i]

                };
                PlayerData.CurPlayerData.RoleDatas.Add(roleData);
            }
        }

        int count2 = LEVELS.Length - PlayerData.CurPlayerData.LevelDatas.Count;

        int index2 = PlayerData.CurPlayerData.LevelDatas.Count;
        // New levels start with 0 stars and keep RemainCoinCount's default of 3; only level 0
        // starts unlocked.
        if (count2 > 0)
        {
            Debug.Log("LEVEL UPDATE:" + count2);
            for (int i = index2; i < LEVELS.Length; i++)
            {
                LevelData levelData = new LevelData
                {
                    StarCount = 0,
                    TimeLimit = LEVLE_TIME_LIMIT[i],
                    HeartCount = LEVLE_HEART_COUNT[i],
                    Unlock = i == 0
                };
                PlayerData.CurPlayerData.LevelDatas.Add(levelData);
            }
        }

        // Saved entries always take the current table values, whether they are new or old.
        for (int i = 0; i < PlayerData.CurPlayerData.RoleDatas.Count; i++)
        {
            PlayerData.CurPlayerData.RoleDatas[i].Name = ROLES_NAMES[i];
            PlayerData.CurPlayerData.RoleDatas[i].Price = ROLES_PRICES[i];
            PlayerData.CurPlayerData.RoleDatas[i].Speed = ROLES_SPEED[i];
        }

        for (int i = 0; i < PlayerData.CurPlayerData.LevelDatas.Count; i++)
        {
            PlayerData.CurPlayerData.LevelDatas[i].HeartCount = LEVLE_HEART_COUNT[i];
            PlayerData.CurPlayerData.LevelDatas[i].TimeLimit = LEVLE_TIME_LIMIT[i];
        }


        // Saves once, after both the additions and the refresh.
        PlayerData.CurPlayerData.Save();
    }
}
