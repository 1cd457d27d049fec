/*
 * Counts enables of this object, with number cycling 1,2,3,4,0, and on each fifth one shows a
 * Unity Ads ad if one is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AndriodAd : MonoBehaviour
{

    public int number;
	
	void OnEnable()
	{
		number++;
		number=number%5;
		if(number==0)
		{
			ShowAd();
		}
	}

	public static void ShowAd(){

		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}
}
