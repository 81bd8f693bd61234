using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton bridge to the native iOS plugin (__Internal) and the Android Java class. The public
/// methods that take one string receive the plugin's callbacks by name, so keep their names.
/// </summary>
public class TeensySocialManager : MonoBehaviour {

	private static TeensySocialManager _instance = null;
	
	public static TeensySocialManager getInstance
			{
				get
				{
					// Lazy lookup. This stays null if no instance exists in the loaded scenes.
					if (_instance == null)
					{
						_instance = (TeensySocialManager)GameObject.FindObjectOfType(typeof(TeensySocialManager));
					}
					return _instance;
				}
					
			}


	//iOS CALLS
	[DllImport ("__Internal")] 
	extern static void HelloFromUnity(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_MediaShare(string text, string encodedMedia); 

	[DllImport ("__Internal")] 
	extern static void Teensy_OpenURL(string url); 

	[DllImport ("__Internal")]
	extern static void Teensy_AddStoreItem(string storeitemid, string isConsumeable); 

	[DllImport ("__Internal")] 
	extern static void Teensy_SetupIApps(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_BuyItemWithItemID(string itemid); 

	[DllImport ("__Internal")] 
	extern static void Teensy_RestorePurchases(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_AuthenticateLocalPlayer(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_ReportScore(string leaderboardIdentifier, string score); 
	
	[DllImport ("__Internal")] 
	extern static void Teensy_ShowLeaderboards(string leaderboardId, string scope); 

	[DllImport ("__Internal")] 
	extern static void Teensy_ShowAchievements(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_ResetAchievements(); 

	[DllImport ("__Internal")] 
	extern static void Teensy_SubmitAchievement(string percentCompleted, string identifier, string notifyComplete); 

	[DllImport ("__Internal")] 
	extern static void Teensy_ShowAlert(string title, string message, string canceltitle, string othertitle); 


	//Data variables

	private string MediaShareTitle;
	private string MediaShareBody;
	public string Base64EncodedPublicKey;
	private AndroidJavaObject jo;
	private PlayStoreItem[] PlayStoreItems;

	public bool AutoLoginPlayGameServices;
	public bool EnablePlayGameServices;

	private string Java_Class = "com.teensystudios.socialplugin.SocialPlugin";

	//data variables
	public StoreItem[] InappItems;
	public string iOSLeaderboardID;
	public string AndroidLeaderboardID;
	public TeensyAchievement[] Achievements;


	private List<PlayStoreItem> StoreInventoryItems = new List<PlayStoreItem>();
	private string PlayerID = string.Empty;
	private bool IsPlayerAuthenticated;

	/// Events

	// Alert Delegate
	public delegate void NativeAlertAction(int index);
	// Raise An Event When The User clicks on any alert button. The parameter is the index of button clicked on.
	public static event NativeAlertAction OnNativeAlertButtonClicked;

	// DidFinishPurchaseRequest : Delegate
	public delegate void InAppPurchaseRequestFinishedAction(string itemsku, bool success);
	// Raise An Event When an Inapp purchase returns 
	public static event InAppPurchaseRequestFinishedAction OnInAppPurchaseRequestFinishedEvent;

	// DidRestorePurchasedItems : Delegate
	public delegate void RestorePurchasesRequestFinishedAction(string[] purchaseditems);
	// Raise An Event When full item list is returned back. The parameter is an array of strings that contains total ammount of purchased items.
	public static event  RestorePurchasesRequestFinishedAction OnRestorePurchasesRequestFinishedEvent;





	/// C# METHODS

	void Awake ()
	{

		// A copy arriving with a later scene is destroyed, and the first instance survives scene
		// loads.
		if(_instance && _instance != this)
		{		
			DestroyImmediate (gameObject);

		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			// Add Priducts to the store for iOS
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Awake runs before Start, so every item is added before SetupInapps is called, as
				// iOS requires.
				if(InappItems.Length>0)
				{
					foreach(var item in InappItems){
						
						AddStoreItem(item.itemSKU, item.isConsumeable);		
						
						
					}
				}
			}
			else if(Application.platform == RuntimePlatform.Android)
			{

				// Steps run in order: copy the items, create jo, register the items, then set up
				// billing and game services. Every jo.Call below depends on jo, which is created
				// only on this Android path.
				PlayStoreItems = new PlayStoreItem[InappItems.Length];
				
				int counter = 0;
				foreach(var item in InappItems){
					
					PlayStoreItems[counter] = new PlayStoreItem(item.itemSKU,item.isConsumeable);

					counter++;
					
				}
				jo = new AndroidJavaObject(Java_Class);

				for(int i =0;i <PlayStoreItems.Length; i++)
				{
					setStoreItem(PlayStoreItems[i].ItemID, PlayStoreItems[i].isConsumeable);
				}
				
				// An empty key skips billing setup.
				if(Base64EncodedPublicKey != string.Empty)
				{
					InitializeGooglePlayInappBilling(Base64EncodedPublicKey);
				}

				if(EnablePlayGameServices)
				{
					InitializePlayGameServices(AutoLoginPlayGameServices);
				}
			
			}
		}

	
	}

	// Use this for initialization
	void Start () {

		// Setup Inapp for iOS
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SetupInapps();
		}
	
	}

	/// <summary>
	/// Shows the native alert with the given data
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="cancelbtntitle">Cancelbtntitle.</param>
	/// <param name="otherbtntitle">Otherbtntitle.</param>
	public void ShowNativeAlert(string title, string message,string cancelbtntitle,string otherbtntitle)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Teensy_ShowAlert(title,message,cancelbtntitle,otherbtntitle);
		}
	}
	// just for now
	public void TestFunction()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			HelloFromUnity();
		}
		
		
	}
	/// <summary>
	/// Opens the native media share view and shares a message.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="title">Title.</param>
	public void MediaShareWithText(string message, string title)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			// A text-only share sends an empty string as the media.
			Teensy_MediaShare(message,string.Empty);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			MediaShareBody = message;
			MediaShareTitle = title;
			ShareHighScore();
			
		}
		
		
	}

	/// <summary>
	/// Opens the native social share view with a screenshot attchment.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="picture">Picture. The screenshot you want to attach.</param>
	/// <param name="title">Title. Used on Android</param>
	public void MediaShareWithTextAndScreenshots(string message, Texture2D picture, string title)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			// The screenshot crosses to native code as a base64 PNG string.
			byte[] bytes = picture.EncodeToPNG();
			
			string encodedText = Convert.ToBase64String (bytes);
			Teensy_MediaShare(message,encodedText);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			MediaShareBody = message;
			MediaShareTitle = title;

			PlayMediaShareWithTexture(picture);
			
		}
		
	}


	/// <summary>
	/// Open the specified URL in safari.
	/// </summary>
	/// <param name="url">URL.</param>
	public void OpenUrl(string url)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			Teensy_OpenURL(url);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			OpenUrl_Play(url);
		}
		
		
	}

	/// <summary>
	/// iOS only. The StoreItems in the iTunes Connect Store need to be setup once and added to the Ssore Inventory on game launch before a user make a purchase. 
	/// All you need to do is add all the Store item SKU's to the inapp manager before setting up the inapps. If you are doing this manually, call this method before calling SetupInapps()
	/// </summary>
	/// <param name="storeitemid">IAPP SKU that you filled in the Itunes Connect</param>
	/// <param name="isConsumeable">State if the item is consumeable or of the user buys the item and owns it forever.</param>
	void AddStoreItem(string storeitemid, bool isConsumeable)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			// Flags cross the native boundary as "0"/"1" strings. The same convention is used
			// below.
			string value = "0";

			if(isConsumeable)
			{
				value = "1";
			}

			Teensy_AddStoreItem(storeitemid,value);
		}
		
	}

	/// <summary>
	/// iOS only. Setup the inapp purchases when the game loads. Required for iOS
	/// </summary>
	void SetupInapps()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			Teensy_SetupIApps();
		}
		
	}
	
	/// <summary>
	/// Make a purchase with the given itemID
	/// </summary>
	/// <param name="itemID">Item I.</param>
	public void BuyItemWithID(string itemID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			Teensy_BuyItemWithItemID(itemID);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			
			// Every purchase sends the same fixed payload.
			BuyItemFromPlayStore(itemID,"Teensy786");
		}
		
	}

	/// <summary>
	/// Makes a purchase  with the given itemName
	/// </summary>
	/// <param name="itemName">Item name.</param>
	public void BuyItemWithName(string itemName)
	{
		string itemsku = string.Empty;

		// If names repeat, the last match wins. An unknown name does nothing.
		for(int i = 0; i< InappItems.Length; i++)
		{
			if(InappItems[i].itemName == itemName)
			{
				itemsku = InappItems[i].itemSKU;
			}
		}

		if(itemsku != string.Empty)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{	
				Teensy_BuyItemWithItemID(itemsku);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				
				BuyItemFromPlayStore(itemsku,"Teensy786");
			}
		}

	}

	/// <summary>
	/// Restores the previously purchased inapps. Required for iOS
	/// </summary>
	public void RestorePurchases()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			Teensy_RestorePurchases();
		}
	}

	/// <summary>
	/// Authenticate the player with Apple's gamecenter/ Google play game services.
	/// </summary>
	public void AuthenticateLocalPlayer()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Teensy_AuthenticateLocalPlayer();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			ConnectToPlayGameServices();
		}
	}

	public void ReportScore(int score)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Teensy_ReportScore(iOSLeaderboardID, score.ToString());
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			SubmitScore_Play(AndroidLeaderboardID,score);
		}
	}

	public void ShowLeaderboards()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The scope is sent as the enum member's name.
			LEADERBOARDSCOPE scope = LEADERBOARDSCOPE.GKLEADERBOARDTIMESCOPEDEFAULT;

			Teensy_ShowLeaderboards(iOSLeaderboardID,scope.ToString());
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			ShowLeaderboards_Play(AndroidLeaderboardID);
		}
	}

	public void ShowAchievements()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Teensy_ShowAchievements();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			ShowAchievements_Play();
		}
	}

	public void ResetAchievements()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Teensy_ResetAchievements();
		}
	}

	public void SubmitAchievement(double percentCompleted, string identifier, bool notifyComplete)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			int notify = 0;
			
			if(notifyComplete)
			{
				notify = 1;
			}
			// ToString uses the current culture, so a fraction such as 50.5 may be written with a
			// comma.
			Teensy_SubmitAchievement(percentCompleted.ToString(), identifier, notify.ToString());
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			
			// The percent is truncated and sent as increment steps, so 99.9 becomes 99.
			IncrementAchievement_Play(identifier,(int)percentCompleted);

			// An explicit unlock is sent only when notification is requested and the percent has
			// reached 100.
			if(notifyComplete && percentCompleted >= 100)
			{
				UnlockAchievement_Play(identifier);
			}

		}
	}

	public void SubmitAchievementWithName(double percentCompleted, string achievementName, bool notifyComplete)
	{
		string identifier = string.Empty;
		
		foreach(var item in Achievements)
		{
			if(item.Name == achievementName)
			{
				// Every non-Android platform takes the iOS id. If names repeat, the last match
				// wins. With no match, nothing is sent.
				if(Application.platform == RuntimePlatform.Android)
				{
					identifier = item.androidID;
				}
				else
				{
					identifier = item.iOSID;
				}
			}
		}
		
		if(identifier != string.Empty)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				int notify = 0;
				

				
				if(notifyComplete)
				{
					notify = 1;
				}
				Teensy_SubmitAchievement(percentCompleted.ToString(), identifier, notify.ToString());
			}
			else if(Application.platform == RuntimePlatform.Android)
			{

				IncrementAchievement_Play(identifier,(int)percentCompleted);
				if(notifyComplete && percentCompleted >= 100)
				{
					UnlockAchievement_Play(identifier);
				}
				
			}
		}
	}


	/// INAPP EVENT LISTENERS

	// THIS IS iOS ONLY! Event Listener for IApp Setup, called from plugin
	public void OnInAppSetupRequestFinished(string products)
	{
		Debug.Log("OnInAppSetupRequestFinished "+products);
	}

	// Event Listener for purchase request. Parameter Stirng: itemsku|success
	public void OnInAppPurchaseRequestFinished(string itempurchased)
	{
		// Expects "sku|flag". Only the exact text "true" counts as success.
		string[] arraydata = itempurchased.Split('|');

		if(arraydata.Length >0)
		{
			string itemsku = arraydata[0];
			string ispurchased = arraydata[1];
			bool success = false;
			if(ispurchased == "true")
			{

				success = true;
			}
			else
			{
				success = false;
			}

			// This is skipped when nothing is subscribed.
			if(OnInAppPurchaseRequestFinishedEvent != null)
			{
				OnInAppPurchaseRequestFinishedEvent.Invoke(itemsku,success);
			}

		}

		Debug.Log("OnInAppPurchaseRequestFinished "+itempurchased);
	}

	// THIS IS iOS ONLY! Event Listener for restore purchases request. Parameter string: itemid1|itemid2|itemid3 etc (Total ammount of purchased items).
	public void OnRestorePurchasesRequestFinished(string itemspurchased)
	{
		// Every pipe-separated id is passed on. An empty string produces one empty element.
		string[] purchaseditems = itemspurchased.Split('|');

		if(OnRestorePurchasesRequestFinishedEvent != null)
		{
			OnRestorePurchasesRequestFinishedEvent.Invoke(purchaseditems);
		}
	}


	/// ACHIEVEMENT EVENTS

	// GAMECENTER AUTHENTICATION EVENT (on iOS liste for authentication change as well). 
	public void onAuthenticateLocalPlayer(string playerdata)
	{
		//Parameter string: player id | player display name

		string[] arraydata = playerdata.Split('|');
		// Only the player id (first field) is kept. The display name is ignored.
		if(arraydata.Length>0)
		{
			PlayerID = arraydata[0];
			IsPlayerAuthenticated = true;
		}



	}

	// GAMECENTER AUTHENTICATION FAILED ON iOS,  (On Android called is lisiting for play store connection changed event)
	public void onAuthenticationFailed(string error)
	{
		// Any failure callback clears the authenticated flag.
		IsPlayerAuthenticated = false;
	}

	public void onAchievementsLoaded(string achivementsarray)
	{
	}

	public void onAchievementsLoadedFailed()
	{
	}

	public void onScoreSubmittedEvent(string response)
	{
	}

	public void onScoreSubmittedFailed(string error)
	{
	}


	/// OTHER EVENTS

	public void OnCancelAlert(string response)
	{
		// Cancel always reports index 0, whatever the response text.
		if(OnNativeAlertButtonClicked != null)
		{
			OnNativeAlertButtonClicked.Invoke(0);
		}
	}

	public void OnOtherBtnClickAlert(string response)
	{
		if(OnNativeAlertButtonClicked != null)
		{
			// The other button always reports index 1.
			OnNativeAlertButtonClicked.Invoke(1);
		}
	}

	// Not Used
	public IEnumerator ShareDataWithImage()
	{

		// Waits until the frame has finished rendering, so ReadPixels captures the full image.
		yield return new WaitForEndOfFrame();

		// Full-screen RGB24 texture with mipmaps.
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0,0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The texture is destroyed once it has been encoded, so each capture frees its memory.
		Destroy(screenTexture);
		string screenshotdata = Convert.ToBase64String(dataToSave);

	}







	//////////// ANDROID CODE //////////////////


	/// <summary>
	/// Initializes the google play game services plugin
	/// </summary>
	/// <param name="autologin">If set to <c>true</c> autologin.</param>
	public void InitializePlayGameServices(bool autologin)
	{
		// "1" turns autologin on.
		string autologin_string = "0";

		if(autologin)
		{
			autologin_string = "1";
		}

		jo.Call("InitPlayGameServices",autologin_string);
	}

	/// <summary>
	/// Connectes to Google Play Game services
	/// </summary>
	public void ConnectToPlayGameServices()
	{
		jo.Call("SignInToPlayGameServices");
	}

	public void DisconnectPlayGameServices()
	{
		jo.Call("SignInToPlayGameServices");
	}

	public void SubmitScore_Play(string leaderboardID, int score)
	{
		// The score is sent as a decimal string.
		jo.Call("SubmitScore",leaderboardID,score.ToString());
	}

	public void UnlockAchievement_Play(string achievementID)
	{
		jo.Call ("UnlockAchievement",achievementID);
	}

	/// <summary>
	/// Increments the achievement. Achievement will be unlocked when stepsToUnlock = 100; Example: stepsToUnlock = 10; 10/100 = 10%
	/// </summary>
	/// <param name="achievementID">Achievement I.</param>
	/// <param name="incSteps">Inc steps.</param>
	public void IncrementAchievement_Play(string achievementID, int incSteps)
	{
		// Per the summary above, 100 steps unlocks the achievement. For example, 10 steps is 10%.
		jo.Call ("IncrementAchievement",achievementID,incSteps.ToString());
	}

	public void ShowAchievements_Play()
	{
		jo.Call ("ShowAchievements");
	}

	public void ShowLeaderboards_Play(string leaderboardID)
	{
		jo.Call("ShowLeaderboards",leaderboardID);
	}

	public void InitializeGooglePlayInappBilling(string publickey)
	{
		jo.Call("InitializeGooglePlayInappBilling",publickey);
	}


	/// <summary>
	/// Buy item from play store. If your app is not connected with the play store, this method will throw an error.
	/// </summary>
	/// <param name="itemid">Item sku that you filled in the play store portal.</param>
	/// <param name="payload">A Payload that you will identify the purchase by.</param>
	public void BuyItemFromPlayStore(string itemid, string payload)
	{	
		jo.Call("BuyItemFromStore",itemid,payload);
	}

	public void setStoreItem(string itemid, bool isConsumeable)
	{
		string isconsumeable_string = "0";

		if(isConsumeable)
		{
			isconsumeable_string = "1";
		}

		jo.Call("setStoreItem", itemid, isconsumeable_string);

	}

	// Schedules a notification
	public void ScheduleNotification(string title, string msg, int seconds, int messageid, string smalliconname, bool vibration, bool showifAppisforground, Texture2D icontexture)
	{
		string vibration_string = "0";
		string showifAppisforground_string = "0";
		
		if(vibration)
		{
			vibration_string = "1";
		}
		
		if(showifAppisforground)
		{
			showifAppisforground_string = "1";
		}

		byte[] bytes = icontexture.EncodeToPNG();
		
		string encodedText = Convert.ToBase64String (bytes);

		// Every argument crosses to Java as a string. icontexture must be non-null because it is
		// PNG-encoded.
		jo.Call("ScheduleNotification",title,msg,seconds.ToString(),messageid.ToString(),smalliconname,vibration_string,showifAppisforground_string,encodedText);
	}

	/// <summary>
	/// OPeneds the URL in chrome.
	/// </summary>
	/// <param name="url">URL.</param>
	public void OpenUrl_Play(string url)
	{	
		jo.Call("OpenUrl",url);
	}

	public void ShowToast(string msg)
	{
		jo.Call("ShowToast",msg);
	}

	// Shares media on google plus as well as other social share options. Since there is no media share option allowing for sharing messages with text attachment, we will attack an image that the user can access via a url
	public void ShareHighScore()
	{

		StartCoroutine(ShareDataWithImage_Play());
	}

	public void PlayMediaShareWithTexture(Texture2D screenTexture)
	{
		
		string subject = MediaShareTitle;
		string msgbody = MediaShareBody;
		
		byte[] dataToSave = screenTexture.EncodeToPNG();
		
		// The file name is local time to the second, so two shares within the same second write to
		// the same file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);
		// The file is written on every platform, but the share intent is only built on Android.
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),msgbody);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),subject);
			// This setType replaces the earlier "text/plain", so the intent goes out as
			// image/jpeg.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity",intentObject);
		}
	}
	
	
	// opens the media share view
	public IEnumerator ShareDataWithImage_Play()
	{
		
		// Same end-of-frame wait as ShareDataWithImage, so the capture sees the finished frame.
		yield return new WaitForEndOfFrame();
		
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0,0);
		screenTexture.Apply();
		
		string subject = MediaShareTitle;
		string msgbody = MediaShareBody;
		
		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		
		// Same per-second file naming as PlayMediaShareWithTexture.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),msgbody);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),subject);
			// The final type is image/jpeg. The earlier setType is overwritten.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity",intentObject);
			
		}
		
		
		
		
	}


	// Called when items are found in the store
	public void onQueryInventoryFinished(string response)
	{
		// Each newly reported item is stored once and passed to restore listeners as a one-element
		// array.
		if(!StoreInventoryItems.Contains(new PlayStoreItem(response)))
		{
			PlayStoreItem item = new PlayStoreItem(response);
			StoreInventoryItems.Add(item);

			if(OnRestorePurchasesRequestFinishedEvent != null)
			{
				string[]itmesku = new string[1];
				itmesku[0] = item.ItemID;
				OnRestorePurchasesRequestFinishedEvent.Invoke(itmesku);
			}
		}
		
	}


	// Called when a purchase request is finished. (Item is Purchased or Consumed)
	public void OnIabPurchaseFinished(string response)
	{

		// Expects "itemid|flag". Only "0" means failure. Any other flag value counts as success.
		string[] data = response.Split('|');

		string itemid = data[0];
		string success_string = data[1];

		bool success = false;

		if(success_string == "0")
		{
			Debug.Log("Purchase Failed");
			success = false;
		}
		else
		{
			success = true;

			// Only non-consumable configured items are recorded as owned. Consumables and unknown
			// ids still report success.
			for(int i= 0; i<PlayStoreItems.Length; i++)
			{
				PlayStoreItem storeitem = PlayStoreItems[i];

				if(storeitem.ItemID == itemid)
				{
					if(!storeitem.isConsumeable && !StoreInventoryItems.Contains(new PlayStoreItem(response)))
					{
						
						StoreInventoryItems.Add(new PlayStoreItem(response));	
						
					}
					break;
				}
			}

		}

		// Listeners are told of both successful and failed purchases.
		if(OnInAppPurchaseRequestFinishedEvent != null)
		{
			OnInAppPurchaseRequestFinishedEvent.Invoke(itemid,success);
		}
	}
	
	
}
