/*
 * Stores the player's progress as one JSON string in PlayerPrefs. The string is loaded into a
 * single shared instance the first time CurPlayerData is read. Callers change that instance in
 * place and call Save to write it back; UnlockLevel and UnlockRole save by themselves.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    const string fileName = "__MR_RIGHT_BETA_41";

    /// <summary>
    /// Currency earned from level stars and from rating the game.
    /// </summary>
    public int HeartCount;
    public bool MusicSwitch;
    public int CurRoleIndex;
    public List<LevelData> LevelDatas;
    public List<RoleData> RoleDatas;
    public int PlayGameCount;
    public bool RateGame;

    static PlayerData playerData;

    public static PlayerData CurPlayerData
    {
        get
        {
            if (playerData == null)
            {
                // Loaded only once; after that, all callers share the same object.
                string playerDataString = PlayerPrefs.GetString(fileName);
                if (!string.IsNullOrEmpty(playerDataString))
                {
                    playerData = JsonUtility.FromJson<PlayerData>(playerDataString);
                }
                else
                {
                    // With nothing stored, the defaults have music on and empty lists, which
                    // ResourceManager.InitData then fills.
                    playerData = new PlayerData
                    {
                        MusicSwitch = true,
                        CurRoleIndex = 0,
                        HeartCount = 0,
                        LevelDatas = new List<LevelData>(),
                        RoleDatas = new List<RoleData>()
                    };
                }
            }
            return playerData;
        }
    }
    public void Save()
    {
        // Serializes every public field, including the nested LevelData and RoleData lists, and
        // writes them to disk immediately.
        string playerDataString = JsonUtility.ToJson(this);

        PlayerPrefs.SetString(fileName, playerDataString);
        PlayerPrefs.Save();
    }
    public void UnlockLevel(int levelIndex)
    {
        // Does nothing, and does not save, while the list is empty.
        if (LevelDatas.Count == 0) return;
        LevelDatas[levelIndex].Unlock = true;

        Save();
    }
    public void UnlockRole(int roleIndex)
    {
        if (RoleDatas.Count == 0) return;
        RoleDatas[roleIndex].Unlock = true;

        Save();
    }
}



[System.Serializable]
public class LevelData
{
    public int StarCount;
    public float TimeLimit;
    public int HeartCount;
    public bool Unlock;
    /// <summary>
    /// Coins still obtainable from this level; MissionComplete reduces it each time the best star
    /// count improves.
    /// </summary>
    public int RemainCoinCount = 3;
}
[System.Serializable]
public class RoleData
{
    public bool Unlock;
    public float Speed;
    public int Price;
    public string Name;
}
