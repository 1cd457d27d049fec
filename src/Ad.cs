/*
 * Shows a cross-promotion image on a Button. It waits for the BRATALORGamesInit object, found by
 * name, to load the ad list, then asks it for a weighted random AdData and shows that entry's
 * image for the configured _Type. An image comes from the local cache folder when present;
 * otherwise it is downloaded and cached as PNG. A refresh runs on enable, when the list finishes
 * loading, and every 30 seconds, and a click opens the shown entry's store address.
 */
using System;

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


/// <summary>
/// 广告按钮
/// </summary>
/// 
[RequireComponent(typeof(ContentSizeFitter))]
[RequireComponent(typeof(Button))]
public class Ad : MonoBehaviour
{	
	#region 变量声明

	/// <summary>
	/// 广告的类型参数
	/// </summary>
	public BRATALORAdType _Type;  

	//当前展示的对象
	private AdData _Current;
	//初始化的对象
	private BRATALORGamesInit _BRATALORGamesInit;

	private string imageLocalPath;

	#endregion

	#region 生命周期声明

	/// <summary>
	/// 显示的按钮
	/// </summary>
	private Button _Button;
	//是否已经初始化
	private bool initialized;
	//刷新时间
	private float RefreshTime=30f;

	#endregion

	#region 公共方法


	#endregion

	#region 内部方法

	/// <summary>
	/// 初始化
	/// </summary>
	void Init()
	{
		// The trailing slash matters because image names are appended straight to this path; it
		// matches the folder BRATALORGamesInit creates at start.
		imageLocalPath=Application.persistentDataPath+"/ImageCache/";

		// Preferred size lets the button take the native pixel size of each sprite assigned later.
		var _con= GetComponent<ContentSizeFitter>();
		_con.horizontalFit=ContentSizeFitter.FitMode.PreferredSize;
		_con.verticalFit=ContentSizeFitter.FitMode.PreferredSize;

		//获取当前是按钮对象
		_Button=GetComponent<Button>();
		//注册点击事件
		_Button.onClick.AddListener(()=>
		{
					if(_Current!=null)
					{
						//点击逻辑
						_Current.Click();
					}
		});

		//获取必须的初始化组件
		var _BRATALOR_GO= GameObject.Find("CYYGAMES_INIT");
		
		// Without the loader, the component removes itself and initialized stays false, and
		// Refresh returns early because no source is set.
		if(_BRATALOR_GO)
		{
			_BRATALORGamesInit=_BRATALOR_GO.GetComponent<BRATALORGamesInit>();
			_BRATALORGamesInit.OnLoadJsonComplete+=_BRATALORGamesInit_OnLoadJsonComplete;
		}
		else
		{
			Debug.Log("警告：未找到 CYYGAMES_INIT 组件，请手动添加");
			Destroy(this);

			return;
		}
		
		initialized=true;
	}

	/// <summary>
	/// 刷新数据
	/// </summary>
	void Refresh()
	{
		//请求刷新数据
		if(!gameObject.activeInHierarchy||_BRATALORGamesInit==null)
				return;


		// This may return null until the ad list is loaded; the OnLoadJsonComplete handler
		// triggers another refresh once it is.
		var _data=_BRATALORGamesInit.OnRefresh();


		if(_data==null)
				return;

		var _file=getImageLocalFile(_data);
		// getImageLocalFile returns null for an empty image name or for one resolving outside the
		// cache folder, and then nothing changes.
		if(_file==null)
				return;

		//本地有图片则直接获取本地的
		if(System.IO.File.Exists(_file))
		{
			StartCoroutine(LoadLocalImage(_data));
		}
		else
		{
				//下载图片
				StartCoroutine(DownloadImage(_data));
		}
	}

	/// <summary>
	/// 下载图片并更新UI
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	IEnumerator DownloadImage(AdData data)
	{
		var _www=new WWW("http://ads-storage.example/Tuijian%2Ftupian%2F"+getImageName(data));
		
		yield return _www;
		
		Texture2D result=_www.texture;
		
		byte[] pngData = result.EncodeToPNG();
		
		var _file=getImageLocalFile(data);
		// The PNG is cached only when the request had no error, so a failed download is not
		// written to disk as a later local hit.
		if(_file!=null&&string.IsNullOrEmpty(_www.error))
			System.IO.File.WriteAllBytes(_file, pngData);


		//释放上一张图片
		if(_Current!=null)
		{
			// The previous sprite and its texture were created by these coroutines, so they are
			// freed before replacement; _Current is null only before the first image.
			Destroy(_Button.image.sprite.texture);
			Destroy(_Button.image.sprite);
		}

		//现在对象赋值
		_Current=data;
		
		_Button.image.sprite = Sprite.Create(result,new Rect(0,0,result.width,result.height),new Vector2(0,0));
		_Button.image.type=Image.Type.Simple;
	}

	/// <summary>
	/// 加在本地图片
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	IEnumerator LoadLocalImage(AdData data)
	{
		//加载本地图片
		var _www=new WWW("file:///"+imageLocalPath+getImageName(data));
		
			yield return _www;
			
			Texture2D result=_www.texture;


			//释放上一张图片
			if(_Current!=null)
			{
				Destroy(_Button.image.sprite.texture);
				Destroy(_Button.image.sprite);
			}

			//现在对象赋值
			_Current=data;
			
			_Button.image.sprite = Sprite.Create(result,new Rect(0,0,result.width,result.height),new Vector2(0,0));
			
			_Button.image.type=Image.Type.Simple;
	}

	#endregion

	#region 生命周期

	private void Update()
	{
			RefreshTime-=Time.deltaTime;
			if(RefreshTime<=0)
			{
					RefreshTime=30;
					Refresh();
			}
	}


	void _BRATALORGamesInit_OnLoadJsonComplete (object sender, EventArgs e)
	{
			Refresh();
	}

	private void OnEnable()
	{
			if(!initialized)
					Init();

			//刷新广告
			Refresh();
	}

	/// <summary>
	/// 防止切换时回调报错
	/// </summary>
	private void OnDestroy()
	{
		if(_BRATALORGamesInit!=null)
			_BRATALORGamesInit.OnLoadJsonComplete-=_BRATALORGamesInit_OnLoadJsonComplete;
	}

	#endregion

	private string getImageName(AdData _data)
	{
		switch(_Type)
		{
			case BRATALORAdType.Banner:
			return _data.imageBanner;
			case BRATALORAdType.Full:
			return _data.imageFull;
			case BRATALORAdType.Trigger:
			case BRATALORAdType.Trigger_small:
			return _data.image;
		}

		return _data.image;
	}

	private string getImageLocalFile(AdData _data)
	{
		var _name=getImageName(_data);
		if(string.IsNullOrEmpty(_name))
			return null;

		var _base=System.IO.Path.GetFullPath(imageLocalPath);
		var _file=System.IO.Path.GetFullPath(imageLocalPath+_name);
		// Both paths are fully resolved. A name like "a.png" gives <cache>/a.png and passes, while
		// "../a.png" resolves above the folder and yields null, as does a name resolving to the
		// folder itself.
		if(_file.Length<=_base.Length||!_file.StartsWith(_base,StringComparison.Ordinal))
			return null;

		return _file;
	}
}
