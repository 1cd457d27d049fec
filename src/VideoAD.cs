/*
 * Counts enables modulo 5 and calls the ShowVideoAd callback, when it is set, on every fifth
 * enable.
 */
using UnityEngine;
using System;

public class VideoAD : MonoBehaviour {
    public static Action ShowVideoAd;
    public static int number = 0;

    void OnEnable()
    {
        number++;
        number %= 5;

        if(number == 0)
        {
            if(ShowVideoAd != null)
                ShowVideoAd();
        }
    }
	
	void Update () {
	    
	}
}
