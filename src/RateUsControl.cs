/*
 * Handles the rate prompt. Yes opens the store page and records the time. When the app resumes at
 * least 5 seconds later, the player gets 10 hearts, RateGame is saved and the popup closes. No
 * only hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateUsControl : MonoBehaviour
{

    public Button btn_yes;
    public Button btn_no;

    bool isClickYes = false;

    DateTime pauseTime = DateTime.Now;

    void Start()
    {
        btn_yes.onClick.AddListener(() =>
        {
            Btn_Yes();
        });
        btn_no.onClick.AddListener(() =>
        {
            Btn_No();
        });
    }
    public void Btn_No()
    {
        gameObject.SetActive(false);
    }
    public void Btn_Yes()
    {
        isClickYes = true;

        pauseTime = DateTime.Now;

        Application.OpenURL("market://details?id=" + PlatformTools.getPackageName());
    }
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (isClickYes)
            {
                // Coming back sooner grants nothing and leaves the popup open; a later resume
                // checks again against the same click time.
                if ((DateTime.Now - pauseTime).TotalSeconds >= 5)
                {
                    PlayerData.CurPlayerData.HeartCount += 10;
                    PlayerData.CurPlayerData.RateGame = true;
                    PlayerData.CurPlayerData.Save();

                    gameObject.SetActive(false);
                }
            }
        }
    }

}
