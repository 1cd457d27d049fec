/*
 * Runs the player character during a level. Each frame it counts down debuff timers, moves the
 * player along one of four headings, drops it when nothing is below, and turns it when the screen
 * is tapped. Trigger and collision callbacks handle hearts, springs, help tips and the wine
 * debuff, and they end the run through Dead or MissionComplete. Those two set death or complete,
 * which stops Update and the callbacks until RESET clears them. MissionComplete also grades the
 * run in stars and writes rewards into PlayerData. Start must run before Update, because it builds
 * the ground probe and the debuff list and reads the role speed.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{
    [HideInInspector]
    public bool death = false, complete = false;
    [HideInInspector]
    public float moveTime;
    [HideInInspector]
    public float CurLevelEatHeartCount;
    [HideInInspector]
    public int targetAngle;
    [HideInInspector]
    public int CurLevelStarCount, CurLevelGetCoinCount;
    [HideInInspector]
    public List<PlayerDebuffer> Debuffers;
    /// <summary>
    /// Child probe 0.25 units above the pivot; OnGrounded casts downward from it.
    /// </summary>
    Transform groundcheck;
    /// <summary>
    /// Spawn position captured in Start and restored by RESET.
    /// </summary>
    Vector3 initPos;
    AudioSource audioS;
    /// <summary>
    /// True only while the body is within 1 degree of targetAngle, so a tap cannot start a new turn
    /// until the previous rotation has finished.
    /// </summary>
    bool canTurnBody = false;

    /// <summary>
    /// Units per second for the selected role, read from PlayerData in Start.
    /// </summary>
    float speed;
    Screen_Play playControl;

    /// <summary>
    /// Visual attached while the wine debuff is active; the WINE handler creates one only when none
    /// exists.
    /// </summary>
    GameObject _debuffer_wine_effect;

    void Start()
    {
        // The probe is created only if it is missing, so one child is made per component.
        if (groundcheck == null)
        {
            groundcheck = new GameObject("GROUNDCHECK").transform;
            groundcheck.parent = transform;
            groundcheck.localPosition = new Vector3(0, 0.25f, 0);
        }

        initPos = transform.position;

        audioS = GetComponent<AudioSource>();

        playControl = GameObject.Find("ScreenControl").GetComponent<Screen_Play>();
        // CurRoleIndex must be a valid index into RoleDatas, which ResourceManager.InitData fills.
        speed = PlayerData.CurPlayerData.RoleDatas[PlayerData.CurPlayerData.CurRoleIndex].Speed;

        InitState();
    }
    void Update()
    {
        // Nothing happens while the level intro is showing, while the game is paused, or after the
        // run has ended.
        if (
            GameGlobalVariables.CurVariables.LevelShowState
            || GameGlobalVariables.CurVariables.GamePause
            || complete
            || death) return;

        // Each debuff's timer counts down by frame time; once it reaches zero or below, its expiry
        // branch runs on every frame after that, and for WINE this removes the effect if one is
        // attached.
        for (int i = 0; i < Debuffers.Count; i++)
        {
            if (Debuffers[i].time > 0)
            {
                Debuffers[i].time -= Time.deltaTime;
            }
            else
            {
                switch (Debuffers[i].type)
                {
                    case PlayerDEBUFFERType.WINE:
                        if (_debuffer_wine_effect != null)
                        {
                            Destroy(_debuffer_wine_effect);
                            _debuffer_wine_effect = null;
                        }
                        break;
                }
                continue;
            }
        }

        Move();

        moveTime += Time.deltaTime;

        // Reaching y = 0 or lower means the player has left the track; Dead sets death, so this
        // fires only once.
        if (transform.position.y <= 0)
        {
            Dead();
        }

        // Tap turning is off on level index 0, and taps in the top 100 pixels of the screen are
        // ignored.
        if (Input.GetMouseButtonDown(0)
            && GameGlobalVariables.CurVariables.CurLevelIndex != 0)
        {
            if (Input.mousePosition.y < Screen.height - 100
                && canTurnBody)
            {
                Turn();
            }
        }

        // This runs after Move, so the body eases toward the heading and canTurnBody is up to date
        // for the next frame's tap check.
        RoleRotate();
    }
    void OnTriggerEnter(Collider col)
    {
        if (death || complete) return;
        if (col.tag == "COMPLETE")
        {
            MissionComplete();
        }
        else if (col.tag == "HEART")
        {
            CurLevelEatHeartCount++;
            SoundManager.instance.Play(ResourceManager.instance.AUDIO_EAT_HEART);
        }
        else if (col.tag == "MYSPRING")
        {
            // A spring reverses the heading: 90 becomes 270, and 270 becomes 450, which wraps to
            // 90.
            targetAngle += 180;
            if (targetAngle >= 360)
            {
                targetAngle -= 360;
            }

            // Moves the player 0.15 units along the new heading straight away.
            float offset = 0.15f;
            if (targetAngle == 90) transform.position += Vector3.right * offset;
            else if (targetAngle == 180) transform.position += Vector3.back * offset;
            else if (targetAngle == 270) transform.position += Vector3.left * offset;
            else if (targetAngle == 0) transform.position += Vector3.forward * offset;
        }
        else if (col.tag == "HELP")
        {
            // The tip object is destroyed, so each placed tip opens the help screen only once.
            Destroy(col.gameObject);
            playControl.SetUI(Screen_Play.Screen_Play_State.Help);
            SoundManager.instance.Play(ResourceManager.instance.AUDIO_HELP_TIP);
        }
        else if (col.tag == "WINE")
        {
            // Touching wine restarts the debuff timer at the full configured time even if the
            // player is already drunk; the effect is created only when none is attached.
            Debuffers[0].time = ResourceManager.instance.DEBUFFER_WINE_TIME;
            if (_debuffer_wine_effect == null)
            {
                _debuffer_wine_effect = Instantiate(ResourceManager.instance.DEBUFFER_WINE_EFFECT);
                _debuffer_wine_effect.transform.parent = transform;
                _debuffer_wine_effect.transform.localPosition = new Vector3(0, .5f, 0);
            }
            SoundManager.instance.Play(ResourceManager.instance.AUDIO_EAT_WINE);
        }
        else if (col.tag == "WINE_REMOVE")
        {
            Destroy(col.gameObject);
            // Setting the timer to zero lets the next Update take the expiry branch, which removes
            // the wine effect.
            Debuffers[0].time = 0;
            SoundManager.instance.Play(ResourceManager.instance.AUDIO_REMOVE_WINE);
        }
    }
    void OnCollisionEnter(Collision coll)
    {
        if (death || complete) return;
        // Any collision with an object not tagged GROUND kills the player.
        if (coll.transform.tag != "GROUND")
        {
            Dead();
        }
    }
    void InitState()
    {
        // The list holds one entry, the WINE debuff, with no time left; the rest of the class
        // depends on index 0 being this entry.
        Debuffers = new List<PlayerDebuffer>(){
            new PlayerDebuffer(){ time=0, type =PlayerDEBUFFERType.WINE },
        };
    }
    void Move()
    {
        if (!OnGrounded())
        {
            // The fall speed is a constant 0.5 × gravity.y units per second and does not build up;
            // with Unity's default gravity of -9.81 that is about 4.9 units per second.
            transform.position += new Vector3(0, 0.5f * Physics.gravity.y * Time.deltaTime, 0);
        }

        // Movement is along world axes: 0 is +Z, 90 is +X, 180 is -Z and 270 is -X. At speed 5, a
        // 0.02 s frame moves 0.1 units.
        if (targetAngle == 90) transform.position += Vector3.right * speed * Time.deltaTime;
        else if (targetAngle == 180) transform.position += Vector3.back * speed * Time.deltaTime;
        else if (targetAngle == 270) transform.position += Vector3.left * speed * Time.deltaTime;
        else if (targetAngle == 0) transform.position += Vector3.forward * speed * Time.deltaTime;
    }
    void RoleRotate()
    {
        float _curY = transform.eulerAngles.y;
        // Turn rate grows with role speed: at speed 5 the body turns up to 1200 degrees per
        // second, so a 90-degree turn takes about 0.075 s.
        float _tarY = Mathf.MoveTowardsAngle(_curY, targetAngle, 240 * speed* Time.deltaTime);
        transform.eulerAngles = new Vector3(0, _tarY, 0);

        if (Mathf.Abs(transform.eulerAngles.y - targetAngle) < 1f)
        {
            canTurnBody = true;
        }
        else
        {
            canTurnBody = false;
        }
    }
    bool OnGrounded()
    {
        RaycastHit hit;
        // Casts 0.52 units straight down from the probe, which sits 0.25 above the pivot, so
        // ground up to about 0.27 units below the pivot counts as standing.
        if (Physics.Raycast(groundcheck.position, Vector3.down, out hit, 0.52f))
        {
            return true;
        }
        return false;
    }
    void Dead()
    {
        // death is set first, so later triggers, collisions and Update do nothing.
        death = true;
        audioS.clip = ResourceManager.instance.AUDIO_DEATH;
        // The death clip plays only when the music switch is on; the animation, game-over screen
        // and save happen either way.
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            audioS.Play();
        }

        transform.GetComponent<Animator>().SetTrigger("DIE");

        playControl.SetUI(Screen_Play.Screen_Play_State.Gameover);

        // Saves progress as it is; dying grants no stars or coins.
        PlayerData.CurPlayerData.Save();
    }
    void MissionComplete()
    {
        complete = true;

        // Finishing gives one star, and meeting the time goal and the heart goal each add one, for
        // at most three. Example: 18 s against a 20 s limit with 2 of 3 hearts gives 2 stars.
        CurLevelStarCount = 1;

        int index = GameGlobalVariables.CurVariables.CurLevelIndex;
        if (moveTime <= PlayerData.CurPlayerData.LevelDatas[index].TimeLimit)
        {
            CurLevelStarCount++;
        }
        if (CurLevelEatHeartCount >= PlayerData.CurPlayerData.LevelDatas[index].HeartCount)
        {
            CurLevelStarCount++;
        }

        // Rewards are paid only when this run beats the stored best. The coins granted equal the
        // new star count, but never more than the coins left in the level.
        if (CurLevelStarCount > PlayerData.CurPlayerData.LevelDatas[index].StarCount)
        {
            PlayerData.CurPlayerData.LevelDatas[index].StarCount = CurLevelStarCount;

            // Examples: 1 star with 3 coins left gives 3 - 1 = 2 > 0, so 1 coin; 3 stars with 2
            // left gives -1, so 2 coins; 3 stars with 3 left gives 0, so 3 coins.
            CurLevelGetCoinCount = (PlayerData.CurPlayerData.LevelDatas[index].RemainCoinCount - CurLevelStarCount) <= 0 ? PlayerData.CurPlayerData.LevelDatas[index].RemainCoinCount : CurLevelStarCount;
            PlayerData.CurPlayerData.LevelDatas[index].RemainCoinCount -= CurLevelGetCoinCount;
            // Coins are added to HeartCount, which the level screen shows as the coin count.
            PlayerData.CurPlayerData.HeartCount += CurLevelGetCoinCount;
        }



        transform.GetComponent<Animator>().SetTrigger("JUMP");

        audioS.clip = ResourceManager.instance.AUDIO_SUCCESS;
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            audioS.Play();
        }

        // Unlocking the next level also saves the data; on the last level there is nothing to
        // unlock, so it saves directly.
        if (GameGlobalVariables.CurVariables.CurLevelIndex < ResourceManager.instance.LEVELS.Length - 1)
        {
            PlayerData.CurPlayerData.UnlockLevel(GameGlobalVariables.CurVariables.CurLevelIndex + 1);
        }
        else
        {
            PlayerData.CurPlayerData.Save();
        }

        playControl.SetUI(Screen_Play.Screen_Play_State.Win);
    }

    public void Turn()
    {
        // Turning only works while the player stands on ground, so taps in mid-air do nothing.
        if (!OnGrounded()) return;

        // The wine debuff reverses the turn: normally +90 (from +Z toward +X), and while drunk
        // -90.
        if (Debuffers[0].time > 0)
        {
            targetAngle -= 90;
        }
        else
        {
            targetAngle += 90;
        }

        // Wraps the heading into 0 to 270: 270 + 90 gives 360, which becomes 0, and 0 - 90 gives
        // -90, which becomes 270.
        if (Mathf.Abs(targetAngle) == 360) targetAngle = 0;
        else if (targetAngle < 0) targetAngle += 360;

        audioS.clip = ResourceManager.instance.AUDIO_TURN_BODY;
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            audioS.Play();
        }
    }
    /// <summary>
    /// Puts the player back in its spawn state for a retry; death and complete must be cleared
    /// here, or Update and the callbacks stay stopped.
    /// </summary>
    public void RESET()
    {
        transform.position = initPos;
        death = false;
        complete = false;
        canTurnBody = false;
        targetAngle = 0;
        transform.eulerAngles = Vector3.zero;
        moveTime = 0;
        CurLevelEatHeartCount = 0;
        CurLevelStarCount = 0;
        CurLevelGetCoinCount = 0;

        transform.GetComponent<Animator>().Play("idle@loop");

        for (int i = 0; i < Debuffers.Count; i++)
        {
            Debuffers[i].time = 0;
        }
        if (_debuffer_wine_effect != null)
        {
            Destroy(_debuffer_wine_effect);
            _debuffer_wine_effect = null;
        }
    }
    public void Skill()
    {
    }
}
/// <summary>
/// A timed penalty: Player counts time down in Update, and the effect ends once it reaches zero.
/// </summary>
public class PlayerDebuffer
{
    public PlayerDEBUFFERType type;
    public float time;
}
