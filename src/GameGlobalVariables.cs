/*
 * Holds lazily created shared game state (level index, level-entry wait, pause, rate prompt) and
 * answers whether the next locked role is affordable.
 */
using System.Linq;

public class GameGlobalVariables {

	private static GameGlobalVariables variables;
	public GameGlobalVariables(){
		
	}

	public static GameGlobalVariables CurVariables
	{
		get{
			if(variables==null)
			{
				variables=new GameGlobalVariables();
				variables.CurLevelIndex=0;
			}
			return variables;
		}

	}

    /// <summary>
    /// 检查当前是否能购买
    /// </summary>
    /// <returns></returns>
    public bool CanUnlockRoleNow()
    {
        try
        {
            // First throws when no role is locked, and the catch turns that into false; otherwise
            // the first locked role's price is compared with the heart count.
            var _roleData = PlayerData.CurPlayerData.RoleDatas.First(p => p.Unlock == false);
            if (_roleData != null)
            {
                if (PlayerData.CurPlayerData.HeartCount >= _roleData.Price)
                {
                    return true;
                }
            }
        }
        catch (System.Exception ex)
        {
        }
        return false;
    }
	
	public int CurLevelIndex;
	//等待进入迷宫的状态
	public bool LevelShowState;

	/// <summary>
	/// 游戏暂停
	/// </summary>
	public bool GamePause;

	public bool ShowRateUs;
}
