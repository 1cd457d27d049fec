/*
 * Role selection screen. It spawns every show-role prefab in a row, paints locked roles with
 * blackMat, and slides the row so the role at curIndex sits at the origin. The arrow buttons move
 * curIndex within bounds, and SetUI refreshes the buttons, lock state, price and name from
 * PlayerData after every change. Btn_Select branches on the label text of the select button: it
 * unlocks a role when enough hearts are held, or loads the Level scene for a role that is already
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Screen_Role : MonoBehaviour 
{
	public Button btn_next;
	public Button btn_prev;
    public Text btn_select_text;
    public Text text_price;
    public Text text_coin_count;
    public Text text_role_name;

    public Material blackMat;
    public GameObject image_lock;

    public Transform Roles;
    public GameObject Heaet;

	private Transform[] 	roles;
    /// <summary>
    /// The original body material of each role, saved before any blackMat swap so that an unlock
    /// can put it back.
    /// </summary>
    private Material[]      roleTrueMats;

	private int curIndex ;
	private float roleToRoleMargin = 1f;

	
	void Start () 
	{
		curIndex = PlayerData.CurPlayerData.CurRoleIndex;

		InitRoles();
		SetUI();
	}

	#region 设置人物

	private void InitRoles()
	{
		roles = new Transform[ResourceManager.instance.ROLES_SHOW.Length];
        roleTrueMats = new Material[roles.Length];
		for(int i = 0 ; i < roles.Length ; i ++)
		{	
			roles[i] = Instantiate(ResourceManager.instance.ROLES_SHOW[i]).transform;
			// Role i sits at (curIndex - i) * margin on x, so the current role is at 0; with
			// curIndex 1, role 0 is at x=1 and role 2 is at x=-1.
			roles[i].position = (curIndex - i) * roleToRoleMargin * Vector3.right;
            roles[i].eulerAngles = new Vector3(0 , -25 , 0);
			roles[i].parent = Roles;
            roleTrueMats[i] = roles[i].FindChild("body").GetComponent<SkinnedMeshRenderer>().material;

            if(!PlayerData.CurPlayerData.RoleDatas[i].Unlock)
            {
                roles[i].FindChild("body").GetComponent<SkinnedMeshRenderer>().material = blackMat;
            }
		}
	}


	void Update () 
	{
		for(int i = 0 ; i < roles.Length ; i ++)
		{
			// Moves each role toward its target x by a share of the remaining gap every frame, at
			// a rate of 5 per second, so the row glides into place after curIndex changes.
			roles[i].position += ((curIndex - i) * roleToRoleMargin * Vector3.right-roles[i].position) * Time.deltaTime * 5;
		}
	}

	private void SetUI()
	{
		// The first matching check wins, so with a single role index 0 leaves Next enabled, though
		// Btn_Next's bound check keeps curIndex from moving.
		if(curIndex == 0)
		{
			btn_prev.interactable = false;
			btn_next.interactable = true;
		}
		else if(curIndex == roles.Length -1 )
		{
			btn_prev.interactable = true;
			btn_next.interactable = false;
		}
		else
		{
			btn_next.interactable = true;
			btn_prev.interactable = true;
		}



        if (!PlayerData.CurPlayerData.RoleDatas[curIndex].Unlock)
        {
            Heaet.SetActive(true);
            text_price.gameObject.SetActive(true);
            image_lock.SetActive(true);
            btn_select_text.text = "ACTIVATE";
            text_price.text = PlayerData.CurPlayerData.RoleDatas[curIndex].Price.ToString();     
        }
        else
        {
            Heaet.SetActive(false);
            text_price.gameObject.SetActive(false);
            image_lock.SetActive(false);
            btn_select_text.text = "SELECT";
        }

        text_coin_count.text = PlayerData.CurPlayerData.HeartCount.ToString();
        text_role_name.text = PlayerData.CurPlayerData.RoleDatas[curIndex].Name;
	}


    public void Btn_Select()
    {
        // The action depends on the label SetUI wrote, so these strings must match the ones in
        // SetUI; with too few hearts the only effect is the refresh at the end.
        if (btn_select_text.text == "ACTIVATE")
        {
            if (PlayerData.CurPlayerData.HeartCount >= PlayerData.CurPlayerData.RoleDatas[curIndex].Price)
            {
                PlayerData.CurPlayerData.CurRoleIndex = curIndex;
                PlayerData.CurPlayerData.UnlockRole(curIndex);
                SoundManager.instance.Play(ResourceManager.instance.AUDIO_UNLOCK_ROLE);
                roles[curIndex].FindChild("body").GetComponent<SkinnedMeshRenderer>().material = roleTrueMats[curIndex];
            }
            
        }
        else if (btn_select_text.text == "SELECT")
        {
            PlayerData.CurPlayerData.CurRoleIndex = curIndex;
            SoundManager.instance.Play(ResourceManager.instance.AUDIO_SELECT_ROLE);
            SceneManager.LoadScene("Level");
        }

        SetUI();
    }

	public void Btn_Next()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

		if(curIndex < (roles.Length -1))
		{
			curIndex ++;
		}
		SetUI();
	}

	public void Btn_Prev()
	{
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

		if(curIndex > 0)
		{
			curIndex --;
		}
		SetUI();
	}

    public void Btn_Back()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

        SceneManager.LoadScene("Home");
    }

	#endregion
}
