using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 网络数据格式
/// </summary>
[System.Serializable]
public class AdData
{
	/// <summary>
	/// 商店地址
	/// </summary>
	public string storeHttp;


	/// <summary>
	/// 图片地址
	/// </summary>
	public string image;

	/// <summary>
	/// 图片
	/// </summary>
	public string imageBanner;


	/// <summary>
	/// 全屏广告（华丽分割线和全屏）使用
	/// </summary>
	public string imageFull;

	/// <summary>
	/// 游戏key
	/// </summary>
	public string gameKey;


	/// <summary>
	/// 权重 
	/// </summary>
	public int width;

	///<summary>
	/// 打开商店地址
	///</summary>
	public void Click() {
		// Opens storeHttp exactly as it came from the JSON; JsonUtility fills these public fields
		// by matching their names to the JSON keys.
		Application.OpenURL(storeHttp);  
	}
}


#region 解析JSON数据

/// <summary>
/// 解析WebJSON
/// </summary>
[System.Serializable]
public class AdDataArray
{
	/// <summary>
	/// 商店图片 名称名称
	/// </summary>
	public List<AdData> Ads;
}
#endregion
