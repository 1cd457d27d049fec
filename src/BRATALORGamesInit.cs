/*
 * Loads the cross-promotion ad list once per app run and hands out weighted random entries. The
 * first instance survives scene loads and, one second after Start, downloads a platform-specific
 * JSON file; later instances destroy themselves. The parsed list, minus the entry whose gameKey
 * equals this game's key, is cached in PlayerPrefs and reused when the download is empty or
 * unparsable. OnLoadJsonComplete then notifies listeners such as Ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 初始化组件
/// </summary>
public class BRATALORGamesInit : MonoBehaviour
{
	//本地缓存键
	private const string SmallReptileAd_File="_SmallReptileAd_AdData";

	//游戏key
	public string _GAMEKEY;
	//平台类型
	public PlatformType _PlatformType;

	//对象只生成一次
	private static BRATALORGamesInit _BRATALORGamesInit;


	//数据类
	private AdDataArray _AdDataArray;


	// Use this for initialization
	void Start()
	{
		//创建图片保存目录
		try
		{
			// Creates the image cache folder that Ad reads and writes; a failure here is ignored.
			if(!System.IO.Directory.Exists(Application.persistentDataPath+"/ImageCache/"))
			{
				System.IO.Directory.CreateDirectory(Application.persistentDataPath+"/ImageCache/");
			}
		}
		catch(Exception e)
		{
			
		}

		//只存在一次
		if(_BRATALORGamesInit==null)
		{ 
				_BRATALORGamesInit=this;
				//创建静态对象
				DontDestroyOnLoad(this.gameObject);


				//delay 1s
				Invoke("DelayStart",1f);
		}else
		{
			// A duplicate from a reloaded scene removes itself, so only the static instance
			// downloads and serves data.
			DestroyObject(this.gameObject);
				//释放对象
		}
	}	

	void DelayStart()
	{
		string surl="http://ads-storage.example/Tuijian%2Fpeizhi%2F";



		switch(_PlatformType)
		{
			case PlatformType.Android:
			surl+="recommd_Android.json";
			break;
			case PlatformType.IOS:
			surl+="recommd_IPhone.json";
			break;

			case PlatformType.WP8:
			surl+="recommd_Win_8_1.json";
			break;

			case PlatformType.WIN8:
			surl+="recommd_Win_Store_8_1.json";
			break;

			default:
			surl+="recommd.json";
			break;
		}



		StartCoroutine(DownloadJson(surl));
	}


	/// <summary>
	/// 应用刷新数据
	/// </summary>
	public AdData OnRefresh()
	{
		//是否存在数据
		if(_AdDataArray==null||_AdDataArray.Ads.Count<=0)
			return null;


		//按权重随机选择
		var _total=0;
		foreach(var item in _AdDataArray.Ads)
		{
			_total+=item.width;
		}

		// This is a weighted pick. With widths 3 and 1 the total is 4; r of 0 to 2 ends at index 0
		// and r of 3 at index 1, so the first entry wins three times in four.
		var r=new System.Random().Next(_total);

		var _index=0;
		
		for (_index = 0; _index < _AdDataArray.Ads.Count; _index++)
		{
			r-=_AdDataArray.Ads[_index].width;

			if(r<0)
				break;
		}

		return _AdDataArray.Ads[_index];
	}

	/// <summary>
	/// 下载Json数据
	/// </summary>
	/// <param name="surl"></param>
	/// <returns></returns>
	IEnumerator DownloadJson(string surl)
	{
		var _www=new WWW(surl);
		
		yield return _www;
		
		var result=_www.text;
		//下载失败时拿本地数据
		if(string.IsNullOrEmpty(result))
			result=PlayerPrefs.GetString(SmallReptileAd_File);

		if(!string.IsNullOrEmpty(result))
		{
			try
			{
				//转化数据
				_AdDataArray=JsonUtility.FromJson<AdDataArray>(result);
				//过滤掉自己的游戏
				var _self= _AdDataArray.Ads.Find(e=>e.gameKey==_GAMEKEY);
					_AdDataArray.Ads.Remove(_self);

				// The raw text is saved only after it parsed, so the cache holds the last usable
				// list.
				PlayerPrefs.SetString(SmallReptileAd_File,result);
				PlayerPrefs.Save();
			}
			catch(Exception e)
			{
				//拿本地数据
				result=PlayerPrefs.GetString(SmallReptileAd_File);
				_AdDataArray=JsonUtility.FromJson<AdDataArray>(result);
			}

			//通知加载完成
			if(OnLoadJsonComplete!=null)
					OnLoadJsonComplete.Invoke(this,EventArgs.Empty);
		}
	}

	public event EventHandler OnLoadJsonComplete;
}
