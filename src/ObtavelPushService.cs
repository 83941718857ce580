/*
 * Wraps an Android Java push plugin through AndroidJavaClass calls and exposes its news item to
 * the game. Awake makes the first component the static Instance and, only when neither scene
 * object is assigned, calls PSInit, which starts the plugin and then PSStart. PSStart reads the
 * six-field news record, starts the image download and raises OnDataUpdated, which fires again
 * once the sprite is built. Every plugin call sits in a try/catch that logs the error and returns
 * the default value, so off Android the methods return empty strings, zero or nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObtavelPushService : MonoBehaviour
{
	/// <summary>
	/// Receives the news icon, title and description; the icon is null until the image download
	/// finishes.
	/// </summary>
	public delegate void NewsDataCallback(Sprite icon, string title, string description);

	public static event NewsDataCallback OnDataUpdated;
	public static ObtavelPushService Instance;

	public GameObject PNMainScene;
	public GameObject PNNewsScene;
	private GameObject currentnews_scene;
	/// <summary>
	/// Set from field 0 of the news record; "1" makes PSStart show the news and "-1" makes
	/// PSShowNews do nothing.
	/// </summary>
	public string psisnews = string.Empty;
	public string pstitle = string.Empty;
	public string psimgurl = string.Empty;
	public string psdescr = string.Empty;
	public string psflag = string.Empty;
	public string pstargeturl = string.Empty;
	public Sprite pssprite;
	public float PushNewsScale = 1;
	/// <summary>
	/// Only set by PSShowNews in the scene-less mode and never cleared in this class.
	/// </summary>
	private bool show_news = false;
	private bool NewsOpened = false;

	/// <summary>
	/// A second instance only logs an error and keeps running; Instance stays the first one.
	/// </summary>
	void Awake(){
		if (Instance == null) {
			Instance = this;
			if (SceneSystem ()) {
				string analytics_id = FenveFen.ProjectSettingsManager.settings.android_analytics_id;
				string client_id = Utils.GetUID ();

				PSInit ("icon_app", "New Message!", string.Empty, analytics_id, client_id);
			}
		} else
			Debug.LogError ("ObtavelPushService: you have multiple instances of module in your scene");
	}

	public bool AreNewsAvailable(){
		return show_news;
	}

	/// <summary>
	/// True when no scene objects are assigned, which selects the flag-only news mode instead of
	/// toggling scene objects.
	/// </summary>
	private bool SceneSystem(){
		return PNMainScene == null && PNNewsScene == null;
	}

	/// <summary>
	/// With scene objects assigned, true hides PNMainScene and shows the news object, created on
	/// first use and reused afterwards, and false reverses that; without them only a true request
	/// sets show_news. The return value is show_news, so in scene mode it stays false.
	/// </summary>
	public bool PSShowNews(bool setscene){
		if (! psisnews.Equals ("-1")) {
			if (SceneSystem () && setscene) {
				show_news = true;
				Debug.Log ("ObtavelPushService: have to show news");
			} else if (! SceneSystem ()) {
				PNMainScene.SetActive (!setscene);
				if (setscene) {
					if (currentnews_scene == null) {
						currentnews_scene = GameObject.Instantiate (PNNewsScene);
					} else {
						currentnews_scene.SetActive (true);
					}
					NewsOpen (setscene);

				} else {
					NewsOpen (setscene);
					if (currentnews_scene != null)
						currentnews_scene.SetActive (false);			
				}
			}
		}
		return show_news;
	}

	public bool isNewsOpened(){
		return NewsOpened;
	}

	public void NewsOpen(bool isopen){
		NewsOpened = isopen;
	}

	public void PSStart(){   
		// When the plugin call fails this is the six empty strings from PSGetNews, so every field
		// ends up empty.
		string[] ds = PSGetNews();
		psisnews = ds[0];
		pstitle = ds[1];
		psimgurl = ds[2];
		psdescr = ds[3];
		psflag = ds[4];

		Debug.Log("ObtavelPushService: " + ConvertToString(ds));

		// Field 5 is appended to a market URL; with an empty field the URL ends at "id=".
		pstargeturl = "market://details?id=" + ds[5];

		if (psimgurl.Length > 0)
        {
            try
            {
                if (!psimgurl.StartsWith("http://") && !psimgurl.StartsWith("https://"))
                {
                    psimgurl = "http://" + psimgurl;
                    StartCoroutine(PNLoadImg(psimgurl));
                }
            }
            catch (UnityException e)
            {
                print("UnityException:" + e);
            }
    }
        
		// Starts the download for the current URL; PNLoadImg returns at once for an empty URL, so
		// with no image this only yields.
		StartCoroutine(PNLoadImg(psimgurl));
		if (psisnews.Equals ("1")) {
			PSShowNews (true);
			PSSetIsNews ();
		}
		// Fires with the text fields right away; the sprite arrives in a later notification from
		// PNLoadImg.
		Notify ();	
	}

	public string PSInit(string s_icon
                         , string blank_title = "New Message!"
                         , string uid = ""
                         , string analytics_id = "UA-00000000-0"
                         , string client_id = ""){
		string result = string.Empty;
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			result = pushClass.CallStatic<string>("PSStart", context, s_icon, blank_title, uid, analytics_id, client_id);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}

		// Runs even when the plugin call threw, so the news fields are still read and listeners
		// notified.
		PSStart ();
		
		return result; 
	}

	public string[] PSGetNews(){
		string[] values = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty  };
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			values = pushClass.CallStatic<string[]>("GetPSNews", context);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
		return values; 
	}

	public int PSTimeZone(){
		int tz = 0;
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			tz = pushClass.CallStatic<int>("gcmtimezone", context);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
		return tz; 
	}

	public string PSCurrentDateTime(){
		string dt = string.Empty;
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			dt = pushClass.CallStatic<string>("currentdatetime", context);		
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
		return dt; 
	}

	public string PSRandomString(int UIDlength, bool useSpecial, bool useUpper){
		string str = string.Empty;
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			str = pushClass.CallStatic<string>("RandomString", UIDlength, useSpecial, useUpper);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
		return str; 
	}

	public void PSShowNotif(long delay, string title, string text, bool sound = false, bool vibrate = true, string small_icon_name = "", string big_icon_name  = ""){
		try{
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pluginReceiver = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			// The delay is multiplied by 1000 before being passed, e.g. 5 becomes 5000, and the
			// sound and vibrate flags are sent as 1 or 0.
			pluginReceiver.CallStatic("SetNotification", context, delay*1000, title, text, string.Empty, sound?1:0, vibrate?1:0, 0, small_icon_name, big_icon_name, 11167436);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
	}

	public void PSNotifRepeating(long delay, long timeout, string title, string text, bool sound = false, bool vibrate = true, string small_icon_name = "", string big_icon_name  = ""){
		try{
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pluginReceiver = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			// Delay and timeout are both multiplied by 1000, e.g. a timeout of 60 becomes 60000.
			pluginReceiver.CallStatic("SetRepeatingNotification", context, delay*1000, title, text, string.Empty, timeout*1000, sound?1:0, vibrate?1:0, 0, small_icon_name, big_icon_name, 11167436);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
	}

	public void PSCancelNotif(){
		try{
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pluginReceiver = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			pluginReceiver.CallStatic("CancelNotification", context);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
	}

	public void PSRunAction(){
		// Only a news flag of "1" opens the target URL and reports the click to the plugin.
		if (psflag.Equals ("1")) {
			Application.OpenURL (pstargeturl);
			try{
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
				AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
				pushClass.CallStatic("PSSendClick", context, pstargeturl);
			}catch(Exception e){
				Debug.LogError ("PSInit exception:" + e.Message);
			}
		}
	}

	public void PSSetIsNews(){
		try{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass pushClass  = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			pushClass.CallStatic("PSSetIsNews", context);
		}catch(Exception e){
			Debug.LogError ("PSInit exception:" + e.Message);
		}
	}

	/// <summary>
	/// After the download completes, wraps the whole texture in a sprite with a centred pivot and
	/// notifies listeners again so they receive the icon.
	/// </summary>
	IEnumerator PNLoadImg(string psimgurl)
	{
		if (!String.IsNullOrEmpty (psimgurl)) {
			WWW wwwimg = new WWW (psimgurl);
			yield return wwwimg;
			Texture2D tex = wwwimg.texture;
			Rect rec = new Rect(0, 0, tex.width, tex.height);
			Vector2 pivot = new Vector2(0.5f, 0.5f); 
			pssprite = Sprite.Create(tex, rec, pivot);
			Notify ();
		}
	}

	private void Notify(){
		// The null check skips the call when nobody has subscribed.
		if(OnDataUpdated != null) 
			OnDataUpdated(pssprite, pstitle, psdescr);
	}

	/// <summary>
	/// Builds a debug dump, e.g. {"1","Hi"} gives "Length = 2\n0:\t1\n1:\tHi\n".
	/// </summary>
	private string ConvertToString(string[] arr){
		string ret = "Length = " + arr.Length + "\n";
		for (int i = 0; i < arr.Length; ++i) {
			ret += i + ":\t" + arr [i] + "\n";
		}
		return ret;
	}
}
