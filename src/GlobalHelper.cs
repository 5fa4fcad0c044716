/*
 * Holds game-wide services in one persistent instance: sound effects, Google Play sign-in and
 * leaderboard, Facebook login and screenshot sharing, a tweet link, and a rotation between
 * rewarded video and interstitial ads. Facebook sharing is a chain of calls. ShareToFb either
 * takes a screenshot right away or sets shareScreenshotAfterLogin and starts LoginFb, which
 * initializes the SDK or logs in. A successful login ends in ActionAfterFbLogin calling ShareToFb
 * again. ShowRewardedAd counts calls in timeToWatchVideoAd to decide when to try a video instead
 * of an interstitial.
 */
using UnityEngine;
using Facebook;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GlobalHelper : MonoBehaviour {

    public static GlobalHelper instance;

    public GAME_MENU currentMenu;

    public string appName;

    private string lastResponseFb;

    public bool shareScreenshotAfterLogin;

    public AudioClip soundBuildingDestroyed;
    public AudioClip soundNotEnoughMoney;
    public AudioClip soundTowerUpgraded;
    public AudioClip soundZombieThrough;
    public AudioClip soundUiClicked;
    public AudioClip soundUiPopupMenu;

    public AudioClip[] soundZombiePop;

    public AudioSource musicAudioSource;
    public AudioSource sfxAudioSource;

    public int maxBeforeVideoAd;
    public int timeToWatchVideoAd; //ads by video

    void Awake () {
        if (instance != null && instance != this) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The effect source is created here, replacing any serialized value, and the PlaySound
        // methods play through it.
        this.sfxAudioSource = this.gameObject.AddComponent<AudioSource> ();
        // Starts the ad counter at 2, overriding any serialized value, so the third ShowRewardedAd
        // call is the first to try a video.
        timeToWatchVideoAd = 2;
    }

    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {

    }

    public void PlaySoundUiClick() {
        this.sfxAudioSource.PlayOneShot (this.soundUiClicked, 1);
    }


    public void PlaySoundUiPopUp() {
        this.sfxAudioSource.PlayOneShot (this.soundUiPopupMenu, 1);
    }

    public void PlaySoundBuildingDestroyed() {
        this.sfxAudioSource.PlayOneShot (this.soundBuildingDestroyed, 1);
    }

    public void PlaySoundNotEnoughMoney() {
        this.sfxAudioSource.PlayOneShot (this.soundNotEnoughMoney, 1);
    }

    public void PlaySoundTowerUpgraded() {
        this.sfxAudioSource.PlayOneShot (this.soundTowerUpgraded, 1);
    }

    public void PlaySoundZombieThrough() {
        this.sfxAudioSource.PlayOneShot (this.soundZombieThrough, 1);
    }

    public void PlayOneShotSfx(AudioClip theClip) {
        if (theClip != null)
            this.sfxAudioSource.PlayOneShot (theClip, 1);
    }
    
    public void PlaySoundZombiePop() {

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1.
        // For an empty array it returns 0, the check fails and nothing plays.
        int rand = UnityEngine.Random.Range (0, this.soundZombiePop.Length);
        if (rand >= 0 && rand < this.soundZombiePop.Length)
            this.sfxAudioSource.PlayOneShot (this.soundZombiePop [rand]);
    }

    public bool IsDebugMenuOpen()
    {
        return DebugHelper.instance != null && DebugHelper.instance.debugMenu.activeSelf;
    }

	public void DisplaySettings ()
	{
	}

	/// <summary>
	/// Shows the leaderboard; a player not yet signed in is signed in first and sees it once that
	/// succeeds.
	/// </summary>
	public void DisplayLoaderboards ()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
			return;
		}
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("Google Play login: " + success);
			if (success)
				Social.ShowLeaderboardUI();
		});
	}			

	public void LoginGooglePlay()
    {
        Social.localUser.Authenticate((bool success) => Debug.Log("Google Play login: " + success));
    }    

    public void RequestInterstitialAd()
    {
        if (AdmobHelper.instance.IsInterstitialLoaded()) {
            AdmobHelper.instance.ShowInterstitial();
        }
    }

    public void BackToTitle()
    {
        SceneManager.LoadScene("Title");
        // This object survives the scene change, so the click sound still plays after the load is
        // requested.
        instance.PlaySoundUiClick();
    }

    public void ShareToFb()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            ImageHelper.instance.TakeScreenshot();   

        } else {
            // The flag makes a successful login come back to ShareToFb through ActionAfterFbLogin.
            shareScreenshotAfterLogin = true;
            LoginFb();    
        }
        instance.PlaySoundUiClick();
    }

    public void ShareToTwitter()
    {        
        string message = "Bantu Ahok untuk menyelamatkan Jakarta dari zombie. Unduh game nya di http://short.example/game";
        DoTweet(message);
        instance.PlaySoundUiClick();    
    }

	public void DoTweet(string message)
	{		
		string url = "http://twitter.com/intent/tweet";
		// The message is URL-escaped so spaces and punctuation survive as the text query
		// parameter.
		Application.OpenURL(url + "?text=" + WWW.EscapeURL(message));
	}

    public void PostScreenshotToFacebook(string fieldName, byte[] dataToSave, string fileName)
    {        
        WWWForm wwwForm = new WWWForm();

        // Builds a multipart form with the image bytes under fieldName plus one text field, and
        // posts it to the Graph API photos edge of the logged-in user. The answer arrives in
        // ScreenshotPostedToFacebook.
        wwwForm.AddBinaryData(fieldName, dataToSave, fileName);
        wwwForm.AddField("Ahok vs. Zombie", "Download sekarang juga di Google Play Store http://short.example/game");
        Debug.Log("posting");
        FB.API("me/photos", Facebook.HttpMethod.POST, ScreenshotPostedToFacebook, wwwForm);

    }

    private void ScreenshotPostedToFacebook(FBResult result)
    {
        Texture2D profilePic = null;
        string message = string.Empty;
        string link = string.Empty;
        if (result.Error != null)
        {
            message = "Error Response:\n" + result.Error;
        }
        else if (!link.Contains("/picture"))
        {
            message = "Success Response:\n" + result.Text;
        }
        else
        {
            profilePic = result.Texture;
            message = "Success Response:\n";
        }
            
        Debug.Log("last response : " + message);
        // Whatever the outcome, the screenshot flag on ImageHelper is cleared.
        ImageHelper.instance.isTakingScreenshot = false;
    }

    public void LoginFb()
    {
        
        if (Application.platform == RuntimePlatform.OSXEditor) {
            return;
        }
        
        // Three cases: an already logged-in user gets nothing done. An uninitialized SDK is
        // initialized first, with OnFbInitComplete continuing the flow. An initialized but
        // logged-out SDK goes straight to the login dialog.
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
        }
        else if (!FB.IsInitialized)
        {
            FB.Init(this.OnFbInitComplete);
        }
        else
        {
            this.LoginFbNow();
        }
    }

    public void OnFbInitComplete ()
    {
        if (FB.IsLoggedIn)
        {
            ActionAfterFbLogin ();
        }
        else
        {
            this.LoginFbNow();
        }
    }

    public void ActionAfterFbLogin()  {

        //hide facebookbutton
        if (TitleHelper.instance.facebookButton != null)
            TitleHelper.instance.facebookButton.SetActive (false);

        // The Facebook id is saved only when none is stored yet, so an existing one is not
        // overwritten here.
        if (string.IsNullOrEmpty(PlayerComponent.instance.fbid))
        {
            PlayerComponent.instance.SaveFbId (FB.UserId);
        }           

        if (this.shareScreenshotAfterLogin)
        {
            // The flag is cleared before ShareToFb runs again; since the user is now logged in,
            // that call takes the screenshot instead of starting another login.
            this.shareScreenshotAfterLogin = false;
            ShareToFb();
        }

    }

    public void LoginFbNow()
    {        
        // Asks for the profile, email and birthday permissions; the outcome goes to
        // FbLoginCallback.
        FB.Login ("public_profile,email,user_birthday", this.FbLoginCallback);
    }


    public void FbLoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            this.lastResponseFb = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            this.lastResponseFb = "Login cancelled by Player";
        }
        else
        {
            this.lastResponseFb = "Login was successful!";
            // Only a successful login hides the button, saves the id and goes on to a waiting
            // share; an error or a cancel stops here.
            ActionAfterFbLogin ();
        }
    }


    private bool IsVideoRewardedShown(){
        // Returns true once the video is started, with its outcome reported later to
        // HandleShowResult, and false if no video is ready.
        Advertisement.Initialize("rewardedVideo");

		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo",options);
			return true;
		}
		return false;        
    }

    public void ShowRewardedAd()
    {
        // Counter trace with maxBeforeVideoAd of 3: from 2 the calls leave 1 and 0 and show
        // interstitials, and the third reaches -1, resets to 3 and tries a video. If no video is
        // ready, an interstitial is shown and the counter becomes 1, so one more interstitial
        // follows before the next video attempt.
        timeToWatchVideoAd--;
        if (timeToWatchVideoAd < 0) {
            timeToWatchVideoAd = maxBeforeVideoAd; //set the max before show next

            //trying show video marketplace
            if (!IsVideoRewardedShown())
            {
                //if no video : request admob
                RequestInterstitialAd ();
                timeToWatchVideoAd = 1; //will play video next  
            }            
        } else {
            //trying show interstitial
            RequestInterstitialAd();
        }		
    }


    private void HandleShowResult (ShowResult result)
    {
        // Only a finished video leads on to an interstitial request; skipped or failed ones just
        // log.
        switch(result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                VideoIsCompleted();

                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                //nothing
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                //nothing
                break;
        }
    }

    public void VideoIsCompleted()
    {
        //watch next ad
        RequestInterstitialAd ();
    }




}
