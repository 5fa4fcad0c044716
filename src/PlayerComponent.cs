/*
 * Keeps the player's build money, high score, fbid and isDonated, and stores the last three with
 * ES2. Awake keeps a single static instance. Start sets money to 20 and loads the save or creates
 * it, then calls LoginFb when a stored fbid exists. isLoadingOrSaving is raised around loads and
 * saves, and while it is raised SaveHighscore and SaveFbId update the value without writing.
 */
using UnityEngine;

public class PlayerComponent : MonoBehaviour
{
	public static PlayerComponent instance;

	public float buildMoney = 0f;
	public float highScore = 0f;
	
	public string saveFile;
	public bool isLoadingOrSaving = false;
	
	public string fbid;
	public bool isDonated = false;
	
	// Use this for initialization
    void Awake()
    {
        if(instance != null && instance != this)
        {
	        // A second copy destroys its whole game object and leaves the first as instance.
	        Destroy(this.gameObject);
	        return;
        }
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitMoney();
        if(LoadSaveData())
        {
        	if(!string.IsNullOrEmpty(fbid))
        	{
				GlobalHelper.instance.LoginFb();
			}
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void InitMoney()
    {
    	buildMoney = 20;
    }
    
    public void SetBuildMoney(float val)
    {
    	buildMoney = val;
    	DisplayBuildMoney();
    }
    
    public void AddBuildMoney(float val)
    {
    	buildMoney += val;
    	DisplayBuildMoney();
    }
    
    public void DisplayBuildMoney()
    {
    	// The # format prints zero as an empty string, hence the explicit "0"; 12345 shows with
    	// group separators, such as 12,345.
    	GeneralHelper.instance.ChangeText(GameEngine.instance.buildMoneyText, (buildMoney == 0) ? "0" : buildMoney.ToString("#,#,#"));
    }
	
	public void SaveHighscore(float newHighscore)
	{
		highScore = newHighscore;
		if(isLoadingOrSaving) return;
    	SaveNow(saveFile);
	}
	
	public void SaveFbId(string theId)
	{
		fbid = theId;
		if(isLoadingOrSaving) return;
    	SaveNow(saveFile);
	}
	
	public bool LoadSaveData()
	{
		// In the macOS editor nothing is loaded or created, and Start skips the login.
		if(Application.platform == RuntimePlatform.OSXEditor)
			return false;
		
		if(ES2.Exists(saveFile))
		{
			Debug.Log("loading data");
			// Raised here and cleared at the end of LoadNow.
			isLoadingOrSaving = true;
			LoadNow(saveFile);
			return true;
        }
        else
        {
	        Debug.Log("creating data");
	        CreateNewUser();
	        return false;
        }
	}

	public void CreateNewSaveData()
	{
		if(!ES2.Exists(saveFile))
        {
	        // Writes only when no file exists, so an existing save is not overwritten.
	        SaveNow(saveFile);
        }
	}

	public void CreateNewUser()
	{
        highScore = 0f;
        CreateNewSaveData();
	}
	
	public void SaveNow(string fileName)
	{
		isLoadingOrSaving = true;
		using (ES2Writer writer = ES2Writer.Create(fileName))
		{
			writer.Write(highScore, "u_highscore");
			writer.Write(isDonated, "u_donated");
			writer.Write(fbid, "u_fbid");

			writer.Save();
			Debug.Log("saved");
		}
		isLoadingOrSaving = false;
	}

	public void LoadNow(string fileName)
	{
		using (ES2Reader reader = ES2Reader.Create(fileName))
		{
			// Each tag is read only if present, so a missing tag keeps the current value.
			if (ES2.Exists(fileName + "?tag=" + "u_highscore"))     
			{
			    highScore = reader.Read<float>("u_highscore");
			}
			
			if (ES2.Exists(fileName + "?tag=" + "u_donated"))     
			{
			    isDonated = reader.Read<bool>("u_donated");
			}
			
			if (ES2.Exists(fileName + "?tag=" + "u_fbid"))     
			{
			    fbid = reader.Read<string>("u_fbid");
			}
		}
		isLoadingOrSaving = false;
	}
}
