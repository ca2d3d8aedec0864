/*
 * Initializes the UnityEngine.Advertisements SDK on supported platforms. PlayVideAds shows an ad
 * when one is ready and grants 2 crystals through NewMenuController when it finishes. Button
 * presses are throttled for five seconds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAds : MonoBehaviour {
	
	public string appVersion = "1.0";
	string appId = "YOUR_APP_ID";
	string zoneId = "YOUR_ZONE_ID";
	
	string V4VC = "YOUR_V4VC_ZONE_ID";
	
	public int currencyAmount;
	
	bool buttonEnabled = true;
	
	void Awake(){
		if(Advertisement.isSupported){
			Advertisement.Initialize("YOUR_GAME_ID", Debug.isDebugBuild);
		}else{
			Debug.Log("Platform not supported");
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Returns 2 when the default placement (null id) is ready, otherwise 0.
	/// </summary>
	private int CheckForAdAvailability()
	{
		     
		     if(Advertisement.IsReady(null))  
		     		return 2;
 
		return 0;
	}
	
	void EnableButtonAgain () {
		buttonEnabled = true;	
	}
	
	/// <summary>
	/// The first press disables the button and schedules EnableButtonAgain in 5 seconds. Presses
	/// inside that window are ignored, even if no ad was shown.
	/// </summary>
	public void PlayVideAds ()
	{
		if(!buttonEnabled){
			return;
		}else{
			buttonEnabled = false;
			Invoke("EnableButtonAgain",5f);	
		}
		
		Debug.Log ("PlayVideoAds");
		
		int adFlag = CheckForAdAvailability();
		Debug.Log (adFlag);
		
		
		if(adFlag == 0)
		{
			return;	
		}
			
		if(adFlag == 1)
		{
		}
			
		
		
		//v4vc
		if(adFlag == 2){
			
			ShowOptions options = new ShowOptions();
       
        	// Only a Finished result grants crystals; skipped or failed results are just logged.
        	options.resultCallback = delegate(ShowResult result){
				
				if(result == ShowResult.Finished){
					
					NewMenuController.Instance.AddCrystals(2);
					
					NewMenuController.Instance.ShowCoinPopup();
					
				}
				
				Debug.Log(result.ToString());
				
			};
			
			Advertisement.Show(null,options);
		}
		
	}
	
	void OnVideoFinished(bool ad_was_shown)
	{
		Debug.Log("On Video Finished");

		NewMenuController.Instance.UpdateCrystals();
	}

	/// <summary>
	/// On success the reported amount is added as given, and the popup is shown.
	/// </summary>
	void OnV4VCResult(bool success, string name, int amount) {
	 
	   // The user has completed a v4vc event, so show their normal reward and/or give them the appropriate virtual currency 
	 	 
	   if(success) {
	      Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
	     
	    
	      
	      int iCrystals = ConvertToES.GetInt("Player_Crystals");
	 
	      NewMenuController.Instance.AddCrystals(amount);
			NewMenuController.Instance.ShowCoinPopup();
			
	    }
	}	
	
}
