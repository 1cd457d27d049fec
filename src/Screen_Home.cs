/*
 * Controls the home screen. It starts the home music, shows the selected role's model, and keeps a
 * pair of toggle buttons in step with the music switch. Its buttons lead to the Role and Level
 * scenes or the store page. Start may also create the rate popup under the canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Screen_Home : MonoBehaviour
{
    public Button btn_music_on, btn_music_off;
    public Transform role_btn_transform;
    public Transform Canvas;

    void Start()
    {
        MusicManager.instance.PlayHomeMusic();

        ShowRole();
        SetMusicButton();
        if (GameGlobalVariables.CurVariables.CanUnlockRoleNow())
        {
            role_btn_transform.GetComponent<ShankeController>().enabled = true;
        }
        // The rate popup appears only when the game is not yet rated, the play count is a nonzero
        // multiple of 3, and ShowRateUs is false. Setting the flag stops it appearing again on
        // later visits to Home until the flag is cleared.
        if (!PlayerData.CurPlayerData.RateGame && PlayerData.CurPlayerData.PlayGameCount % 3 == 0 && PlayerData.CurPlayerData.PlayGameCount!=0 && !GameGlobalVariables.CurVariables.ShowRateUs)
        {
            GameObject popUp = Instantiate(ResourceManager.instance.RATE_US_POPUP);
            popUp.transform.parent = Canvas;
            popUp.transform.localPosition = Vector3.zero;
            GameGlobalVariables.CurVariables.ShowRateUs = true;
        }

        Debug.Log(PlayerData.CurPlayerData.PlayGameCount);
    }
    void ShowRole()
    {
        GameObject role = Instantiate(ResourceManager.instance.ROLES_SHOW[PlayerData.CurPlayerData.CurRoleIndex]);
        role.transform.position = new Vector3(0f, -0.045f, 0f);
        role.transform.eulerAngles = new Vector3(0f, -20f, 0f);
    }
    void SetMusicButton()
    {
        // Only one of the two buttons is visible, matching the current switch.
        btn_music_on.gameObject.SetActive(PlayerData.CurPlayerData.MusicSwitch);
        btn_music_off.gameObject.SetActive(!PlayerData.CurPlayerData.MusicSwitch);
    }

    public void Btn_Music()
    {
        // Toggled and saved at once; Player checks MusicSwitch before playing its clips.
        PlayerData.CurPlayerData.MusicSwitch = !PlayerData.CurPlayerData.MusicSwitch;
        PlayerData.CurPlayerData.Save();
        SetMusicButton();
    }
    public void Btn_Role()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);
        SceneManager.LoadScene("Role");
    }
    public void Btn_Rate()
    {
        Application.OpenURL("market://details?id=" + PlatformTools.getPackageName());
    }
    public void Btn_Play()
    {
        SoundManager.instance.Play(ResourceManager.instance.AUDIO_BUTTON);
        SceneManager.LoadScene("Level");
    }
}
