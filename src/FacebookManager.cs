/*
 * Handles Facebook SDK initialization, login, friend invites and screenshot sharing, with crystal
 * rewards stored through ConvertToES. Start initializes the SDK and then polls login status every
 * second to relabel two login labels. Before any login redirect, the action field records what the
 * user asked for, so LoggedIn can resume a pending invite. ShareScores captures the screen in a
 * coroutine and posts it with a message to me/photos; TookAScreenshot pays a bonus once per run.
 * Invite results are summed across requests and unlock an achievement and a one-time 100-crystal
 * reward at 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour {

    public bool fbEndabled;
    public bool loggedIn;
    public enum LastAction{none,picture,invite}
    public LastAction action;

    public int frindesneeded =10;

    public UILabel loginText1;
    public UILabel loginText2;

    public GameObject gems;
  

    public static bool fbShared;

    /// <summary>
    /// Looks up the labels and gem object by name, so they must exist in the scene when this object
    /// wakes.
    /// </summary>
    void Awake()
    {
        loginText1 = GameObject.Find("FB_LOGIN_1").GetComponent<UILabel>();
        loginText2 = GameObject.Find("FB_LOGIN_2").GetComponent<UILabel>();
        gems = GameObject.Find("FB_gems");
    }

    public static FacebookManager instance = null;

    // Use this for initialization
    void Start ()
    {
        instance = this;
        // FB.Init is skipped when fbEndabled is already true; SetInit sets it once initialization
        // completes.
        if(fbEndabled==false)
        {
          FB.Init(SetInit,null,null );
        }
        TextSwitch();
        // Repeats every second after a one-second delay, so the labels follow login changes made
        // anywhere.
        InvokeRepeating("TextSwitch", 1, 1);
	}

    void TextSwitch()
    {
        if (FB.IsLoggedIn)
        {
            loginText1.text = "Invite to Earn Crystals!";
            loginText2.text = "Invite to Earn Crystals!";
        }
        else
        {
            loginText1.text = "Log-in";
            loginText2.text = "Log-in";
        }
    }

    /// <summary>
    /// Logged-in users go straight to invites; others get the menu's Facebook popup instead of a
    /// direct login prompt.
    /// </summary>
    public void ClickedLogin()
    {
        if (FB.IsLoggedIn)
        {
            SendInvites();
        }
        else
        {
            NewMenuController.Instance.facebookPopup.SetActive(true);
        }


    }

    public void Login()
    {
        if (FB.IsLoggedIn)
        {
            SendInvites();
        }
        else
        {
            FB.Login("email,user_friends,publish_actions", LoggedIn);
        }
        
    }

    public void SendInvites()
    {
        // Recorded before the login check so LoggedIn can resume the invite once login succeeds.
        action = LastAction.invite;
        
            if(FB.IsLoggedIn == false)
            {
                 Login();
                 return;
        }
        List<object> filters = new List<object>();
        filters.Add("app_non_users");

        // Only friends who do not use the app are offered, at most 25 per request; SentARequest
        // receives the result.
        FB.AppRequest("Come Play Army Antz!", null, filters, null,25, string.Empty, "Invite!", SentARequest);
    }

    public void ShareScores()
    {
        // The message uses EndMenu's star count and the display name of the last level saved in
        // PlayerPrefs.
        string levelName = PlayerPrefs.GetString("LastLevelPlayed");
        levelName = GetlevelName(levelName);

        action = LastAction.picture;
        if (FB.IsLoggedIn == false)
        {
            Login();
            return;
        }

        StartCoroutine(TakeScreenshot("Wooaah! I have got " + EndMenu.instance.newStars + " stars in " 
                         + levelName + " level in #armyantz. Download Army Antz™ exclusively on https://fb.me/YOUR_APP_LINK_ID"));

    }

    /// <summary>
    /// Case-sensitive substring checks in fixed order, first match wins: a name containing both
    /// "rush" and "table" yields "Picnic Blanket". An unmatched name gives an empty string, leaving
    /// a gap in the share text.
    /// </summary>
    string GetlevelName(string levelName)
    {
        if (levelName.Contains("rush"))
        {
            return "Picnic Blanket";
        }
        if (levelName.Contains("muddy"))
        {
            return "Muddy Tracks";
        }
        if (levelName.Contains("sidewalk"))
        {
            return "Trashy Side-Walk";
        }
        if (levelName.Contains("sandbox"))
        {
            return "SandBox";
        }
        if (levelName.Contains("shallowcreek"))
        {
            return "Shallow Creek";
        }
        if (levelName.Contains("brokenlog"))
        {
            return "Broken Log";
        }
        if (levelName.Contains("PlayGround"))
        {
            return "Playground";
        }
        if (levelName.Contains("toolshed"))
        {
            return "ToolShed";
        }
        if (levelName.Contains("foodstand"))
        {
            return "Food Stands";
        }
        if (levelName.Contains("Parkinglot"))
        {
            return "Parking Lot";
        }
        if (levelName.Contains("Island"))
        {
            return "Island";
        }
        if (levelName.Contains("soapy"))
        {
            return "Bubbly Fountain";
        }
        if (levelName.Contains("baseball"))
        {
            return "Bench Warmers";
        }
        if (levelName.Contains("waterpark"))
        {
            return "Birthday Party";
        }
        if (levelName.Contains("BBQ"))
        {
            return "BBQ";
        }
        if (levelName.Contains("rose"))
        {
            return "Garden";
        }
        if (levelName.Contains("Queens"))
        {
            return "Red Queens Lair";
        }
        if (levelName.Contains("table"))
        {
            return "Picnic Table";
        }

        return "";
    }

    public void GiveExtraCoins()
    {
        EndMenu.instance.AddPercent();
    }

    IEnumerator TakeScreenshot(string message)
    {
        // Pixels can only be read once the frame has finished rendering, hence the wait before
        // ReadPixels.
        yield return new WaitForEndOfFrame();
        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        // Encode texture into PNG
        var screenshot = tex.EncodeToPNG();
        // The PNG bytes are already held in screenshot, so the texture is destroyed to release its
        // memory.
        Destroy(tex);

        var wwwForm = new WWWForm();

        //Share Image
        wwwForm.AddBinaryData("image", screenshot, "armyantz.png");

        //Share Text
        wwwForm.AddField("message", message);
        
        // The post result arrives later in TookAScreenshot; the popup below is shown right away
        // whenever a network is reachable, not on success.
        FB.API("me/photos", HttpMethod.POST, TookAScreenshot, wwwForm);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            NewMenuController.Instance.ShowFBPopup();
        }
    }

    void SetInit()
    {
        fbEndabled = true;
        FB.ActivateApp();
    }

    void DeferredLink(FBResult result)
    {
        if(result.Error==null)
        {
        
           print(result + "|" + result.Text + "|" + result.Error);
            IOSNativePopUpManager.showMessage("Link" , "Thank you for downloading");
        }
    }

    /// <summary>
    /// Login callback that resumes a pending invite and grants 25 crystals on the first successful
    /// login, remembered by a nonzero PlayerLoggedIntoFB.
    /// </summary>
    void LoggedIn(FBResult result)
    {
        if(FB.IsLoggedIn)
        {
            Debug.Log(FB.UserId);
            loggedIn = true;
            if(action==LastAction.invite)
            {
                SendInvites();
            }
            if(action == LastAction.picture)
            {

            }

            if (ConvertToES.GetInt("PlayerLoggedIntoFB", 0) == 0)
            {
                ConvertToES.SetInt("PlayerLoggedIntoFB", 25);
                NewMenuController.Instance.AddCrystals(25);
            }
        }
        else
            Debug.Log("User cancelled login");

        // Refreshes the labels now instead of waiting for the next repeat.
        TextSwitch();
    }


    void SentARequest(FBResult response)
    {
        if ( response != null)
         {
            // The response text is JSON; without a "to" list, nothing is counted.
            var responseObject = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
            if (responseObject == null || !responseObject.ContainsKey("to"))
            {
                return;
            }
             var invited = (List<object>)responseObject["to"];
            if (invited.Count >= frindesneeded)
            {
                
            }

            // Invites accumulate across requests: 4 now and 7 later make 11, which passes the
            // threshold of 10.
            ConvertToES.SetInt("FacebookInvitesSent", ConvertToES.GetInt("FacebookInvitesSent", 0) + invited.Count);

            if(ConvertToES.GetInt("FacebookInvitesSent")>=10)
            {

                GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_inviteFB, 100.0f, true);

                // Got_FB_Reward marks the 100-crystal reward as given, so it is paid once, while
                // the achievement is resubmitted on every qualifying request.
                if (ConvertToES.GetInt("Got_FB_Reward", 0) == 0)
                {
                    ConvertToES.SetInt("Got_FB_Reward", 10);
                    NewMenuController.Instance.AddCrystals(100);
                }
            }
                
        }
    }
    public void TookAScreenshot(FBResult result)
    {
        // fbShared is static, so a successful share pays the bonus at most once while the app
        // runs, across all instances.
        if (result.Error == null && fbShared == false)
        {
            fbShared = true;
            GiveExtraCoins();
        }
        Debug.Log("ScreenShoted! " + result.Text + " maybe");
    }

}
