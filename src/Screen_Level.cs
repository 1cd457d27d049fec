/*
 * Runs the level select screen. A show model of the chosen role walks back and forth through the
 * child points of Role_Move_Points, turning smoothly toward the next point. One button is created
 * per entry in ResourceManager.LEVELS, nine to a cube. Every frame each button is placed at the
 * screen position of its cube's child, so the buttons follow the cubes as Prev and Next slide them
 * along X. Buttons show unlock and star state from PlayerData, and picking one stores its index in
 * GameGlobalVariables and loads Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Screen_Level : MonoBehaviour
{
    public GameObject LevelButton;
    public Transform Role_Move_Points;
    public Transform LEVELS;
    public Transform[] LEVEL_CUBES;
    public Button Btn_next, Btn_prev;
    public Transform role_btn_transform;
    public Text Text_coin_count;


    /// <summary>
    /// ShowRole fills this from the children of Role_Move_Points; Start needs at least two, since
    /// the role first looks at index 1.
    /// </summary>
    Transform[] _move_points;
    Transform role;
    /// <summary>
    /// Index of the waypoint the role walks toward; dir is +1 while moving up the list and -1 while
    /// moving back.
    /// </summary>
    int nextPointIndex = 1;
    int dir = 1;
    float speed = .3f;




    Button[] _level_btns;
    /// <summary>
    /// Index of the cube currently in the center; each cube is a page of nine levels.
    /// </summary>
    int _cur_cube_index;
    /// <summary>
    /// World X spacing between neighboring cubes.
    /// </summary>
    float _cube_x_margin = 5f;


    void Start()
    {
        // ShowRole must run first, because it fills _move_points and sets role, and the next line
        // uses both.
        ShowRole();

        role.LookAt(_move_points[nextPointIndex].position);

        InitUI();



        if (GameGlobalVariables.CurVariables.CanUnlockRoleNow())
        {
            role_btn_transform.GetComponent<ShankeController>().enabled = true;
        }
    }
    void Update()
    {
        // The role keeps walking while it is farther from the point than two frames of travel; at
        // speed 0.3 and a 0.016 s frame that is about 0.01 units.
        if (Vector3.Distance(role.position, _move_points[nextPointIndex].position) > speed * 2 * Time.deltaTime)
        {
            role.position += speed * role.forward * Time.deltaTime;
        }
        else
        {
            // At either end the index stays the same for one frame while dir flips, then moves the
            // other way; with four points the role visits 0, 1, 2, 3, 2, 1, 0.
            if (dir == 1)
            {
                if (nextPointIndex < _move_points.Length - 1)
                {
                    nextPointIndex++;

                }
                else
                {
                    dir = -1;
                }
            }
            else
            {
                if (nextPointIndex > 0)
                {
                    nextPointIndex--;
                }
                else
                {
                    dir = 1;
                }
            }

        }

        RoleRotate(_move_points[nextPointIndex].position);

        UpdateUI();
    }
    void ShowRole()//显示自己选择角色
    {
        _move_points = new Transform[Role_Move_Points.childCount];
        for (int i = 0; i < _move_points.Length; i++)
        {
            _move_points[i] = Role_Move_Points.GetChild(i);
        }

        // This local variable hides the role field until the last line of the method stores its
        // transform.
        GameObject role = Instantiate(ResourceManager.instance.ROLES_SHOW[PlayerData.CurPlayerData.CurRoleIndex]);
        role.transform.position = _move_points[0].position;
        role.transform.eulerAngles = new Vector3(0, 90, 0);
        role.transform.localScale = Vector3.one * 2;

        role.GetComponent<Animator>().SetTrigger("WALK");

        // .material gives this renderer its own material instance, so changing the shader leaves
        // the prefab's shared material as it was.
        role.transform.FindChild("body").GetComponent<SkinnedMeshRenderer>().material.shader = Shader.Find("Unlit/Texture");

        this.role = role.transform;
    }

    void InitUI()
    {
        // Opens on the page that holds the current level: index 13 with nine per cube gives cube
        // 1.
        _cur_cube_index = GameGlobalVariables.CurVariables.CurLevelIndex / 9;

        for (int i = 0; i < LEVEL_CUBES.Length; i++)
        {
            // Places cube i at x = (i - current) × 5, so the current cube sits at the origin; with
            // current 1, cube 0 is at x = -5 and cube 2 at x = 5.
            LEVEL_CUBES[i].position = (_cur_cube_index - i) * _cube_x_margin * Vector3.left;
        }

        int count = ResourceManager.instance.LEVELS.Length;
        _level_btns = new Button[count];

        for (int i = 0; i < count; i++)
        {
            Button btn = Instantiate(LevelButton).GetComponent<Button>();

            btn.transform.parent = LEVELS;
            // The name holds the 1-based level number, which the click handler parses back.
            btn.transform.name = (i + 1).ToString();
            btn.transform.FindChild("Text").GetComponent<Text>().text = (i + 1).ToString();

            // Level i sits on cube i / 9 as child i % 9, so level index 10 is cube 1, child 1; the
            // cubes and their children must cover every level.
            btn.transform.position = Camera.main.WorldToScreenPoint(LEVEL_CUBES[i / 9].GetChild(i % 9).position);
            btn.transform.localScale = Vector3.one;

            // btn is declared inside the loop, so each listener refers to its own button.
            btn.onClick.AddListener(() =>
           {
               Btn_Level(int.Parse(btn.name));
           });

            btn.interactable = PlayerData.CurPlayerData.LevelDatas[i].Unlock;

            if (btn.interactable)
            {
                btn.transform.FindChild("Stars").gameObject.SetActive(true);
                // Shows one white star for each earned star, across the three star slots.
                for (int x = 0; x < 3; x++)
                {
                    if (x < PlayerData.CurPlayerData.LevelDatas[i].StarCount)
                    {
                        btn.transform.FindChild("Stars").FindChild("WHITE").GetChild(x).gameObject.SetActive(true);
                    }
                    else
                    {
                        btn.transform.FindChild("Stars").FindChild("WHITE").GetChild(x).gameObject.SetActive(false);
                    }
                }

            }
            else
            {
                btn.transform.FindChild("Stars").gameObject.SetActive(false);
            }

            _level_btns[i] = btn;
        }

        UpdateButtonState();
    }
    void UpdateUI()
    {
        for (int i = 0; i < LEVEL_CUBES.Length; i++)
        {
            // Each frame a cube moves 5 × deltaTime of its remaining distance toward its target,
            // about 8% at 60 fps.
            LEVEL_CUBES[i].position += ((_cur_cube_index - i) * _cube_x_margin * Vector3.left - LEVEL_CUBES[i].position) * Time.deltaTime * 5f;
        }

        for (int i = 0; i < _level_btns.Length; i++)
        {
            // Buttons are projected again every frame so they stay on the moving cubes.
            _level_btns[i].transform.position = Camera.main.WorldToScreenPoint(LEVEL_CUBES[i / 9].GetChild(i % 9).position);
        }

        Text_coin_count.text = PlayerData.CurPlayerData.HeartCount.ToString();
    }
    void UpdateButtonState()
    {
        // Prev is disabled on the first page and Next on the last.
        if (_cur_cube_index == 0)
        {
            Btn_prev.interactable = false;
            Btn_next.interactable = true;
        }
        else if (_cur_cube_index == LEVEL_CUBES.Length - 1)
        {
            Btn_prev.interactable = true;
            Btn_next.interactable = false;
        }
        else
        {
            Btn_next.interactable = true;
            Btn_prev.interactable = true;
        }
    }

    void RoleRotate(Vector3 pos)
    {
        float _curY = role.eulerAngles.y;
        role.LookAt(pos);
        // LookAt gives the wanted heading, and the body then turns toward it at up to 200 degrees
        // per second instead of snapping.
        float _tarY = Mathf.MoveTowardsAngle(_curY, role.eulerAngles.y, 200 * Time.deltaTime);
        role.eulerAngles = new Vector3(0, _tarY, 0);
    }

    public void Btn_Back()
    {
        SceneManager.LoadScene("Home");
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

    }
    public void Btn_Level(int levelno)
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_SELECT_LEVEL);
        // levelno is 1-based and is stored 0-based.
        GameGlobalVariables.CurVariables.CurLevelIndex = levelno - 1;
        SceneManager.LoadScene("Play");

        // LoadScene switches scenes later in the frame, so this save still runs.
        PlayerData.CurPlayerData.Save();
    }
    public void Btn_Role()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);
        SceneManager.LoadScene("Role");
    }
    public void Btn_Prev()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

        // The index stays within 0 to LEVEL_CUBES.Length - 1, and UpdateButtonState refreshes the
        // button states to match.
        if (_cur_cube_index > 0)
        {
            _cur_cube_index--;
        }
        UpdateButtonState();

        role.GetComponent<Animator>().SetTrigger("JUMP");
    }
    public void Btn_Next()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);

        if (_cur_cube_index < LEVEL_CUBES.Length - 1)
        {
            _cur_cube_index++;

        }
        UpdateButtonState();

        role.GetComponent<Animator>().SetTrigger("JUMP");
    }
}
