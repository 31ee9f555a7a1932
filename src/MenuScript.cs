/*
 * Drives the main menu: it loads saved player data into the menu character, kart, icon and effect,
 * and starts races by writing static settings that outlive the scene load. Awake caches the
 * inspector lists into static fields once, so static helpers such as GetAISkins and
 * ShowNotification keep working after the menu scene reloads. ShowCharities fetches the charity
 * list, fills a pooled row list, and stores the first charity's event in CurrentEventID and
 * StageNum. EnterCharityEvent and PlayCharityEvent read those two fields, so ShowCharities must
 * have succeeded before either is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RGSK;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;
using System.Linq;


public class MenuScript : MonoBehaviour {
	public GameObject[] TheKarts;
    public CircuitScript CircuitRef;
    public CheckpointScript CheckpointRef;
    public TimeTrialScript TimeTrialRef;
    /// <summary>
    /// Static race settings are read after the menu has loaded a stage scene; Play and
    /// PlayCharityEvent write them just before switching.
    /// </summary>
    public static bool singlePlayer = true;
    public static OpponentControl.AiDifficulty AIDifficulty;
    public static RaceManager.RaceType RaceType;
    public Text PlayerName;
    public Text PlayerGold;
    public Text PlayerDiamonds;
    public Text AccountPlayerName;
    public Text AccountPlayerStats;
    public Image PlayerIcon;
    public List<Sprite> PossibleIcons;
    public GameObject[] EffectObjects;
    public GameObject menuCharacter;
	/// <summary>
	/// Texture on the menu character's body. It is read from the material on first load and
	/// replaced whenever a minion is selected.
	/// </summary>
	public static Texture2D CharSkin = null;
	
	public List<Texture2D> allSkins = new List<Texture2D> ();
	/// <summary>
	/// Static copy of allSkins, filled once in Awake; GetAISkins draws every random skin from it.
	/// </summary>
	public static List<Texture2D> allSkinsStatic = new List<Texture2D> ();
	public static bool isCharity = false;
	public static float CharityScore = 0f;
	/// <summary>
	/// Texture regions for arms, body and legs; GetAISkins overwrites each region separately.
	/// </summary>
	public static SkinCoordinates coordinates = new SkinCoordinates();
	

	/// <summary>
	/// These static lists are filled only when StaticIcons is still null, so they keep the lists
	/// from the first menu instance that loaded.
	/// </summary>
	public static List<Sprite> StaticIcons;
    public static List<Mesh> StaticHeads;
    public static List<Mesh> StaticBodies;

    [Space(10)]
    public List<Sprite> PossibleAchievements; 
    public static List<Sprite> StaticAchievements;

    [Space(10)]
    [Header("Friends")]
    public GameObject FriendsButton;
    public GameObject FriendsList;
    public ScreenManager screenManager;

    [Space(10)]
    [Header("Charity")]
    public Transform CharityListingContent;
    public Transform CharityLeaderboardContent;
    public Transform CharityPrefab;
    public Text CharityName;
    public Image CharityIcon;
    public Text CharityInfo;
    public GameObject EnterButton;
    public int StageNum;

    public static GameObject EnterButtonStatic;

    /// <summary>
    /// Event id of the charity event shown in the panel. It is empty until ShowCharities succeeds,
    /// and it decides what EnterCharityEvent joins and what PlayCharityEvent checks.
    /// </summary>
    public static string CurrentEventID;

    /// <summary>
    /// Time returned together with the charity list; the remaining event time is measured from it
    /// rather than from the device clock.
    /// </summary>
    public System.DateTime CurrentTime;

    void Awake()
    {
        // Charity state is cleared on every menu load so that a normal race started later is not
        // scored as a charity run.
        isCharity = false;
        CharityScore = 0f;

        CurrentEventID = string.Empty;

        if (StaticIcons == null)
        {
            StaticIcons = new List<Sprite>(PossibleIcons);

            CharSkin = menuCharacter.transform.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().material.mainTexture as Texture2D;
            // mhc is only set here on the first load; on later loads this block is skipped, so
            // every other method looks the controller up itself when it is still null.
            mhc = GetComponent<MinionHeroesController>();
            StaticHeads = new List<Mesh>(mhc.HeadList);
            StaticBodies = new List<Mesh>(mhc.BodyList);
			allSkinsStatic = new List<Texture2D> (allSkins);
        }

            // EnterCharityEvent's join callback reaches the Enter button through this static copy.
            EnterButtonStatic = EnterButton;

		// if the user hasn't already
		// opened this app before, open
		// the "FirstTimeInApp" method
		if (!ES2.Exists ("userStats"))
		{
            this.FirstTimeInApp();
        }
        else if (!UserStats.Instance.HasKey("RankedRating", false))
        {
            // Older saves without RankedRating get it backfilled at 0, so later reads of the key
            // find a value.
            UserStats.Instance.SetValue("RankedRating", 0, false);
        }
	}

	void Start()
    {
        // set the current player's name,
        // skin, coins and diamonds in the
        // main menu
        SetEverything();

        // Achievements are cached in Start, not Awake, so ShowNotification only works after a
        // MenuScript instance has started.
        if (StaticAchievements == null)
        {
            StaticAchievements = new List<Sprite>(PossibleAchievements);
        }
    }

	
	/// <summary>
	/// Seeds a fresh save: 50 gold, the first kart, the default icon and no effect, which SetEffect
	/// treats as index 0. Only stage 1 is unlocked.
	/// </summary>
	public void FirstTimeInApp()
    {
        // set the starting stats
        // of the user
        UserStats.Instance.SetValue("Gold", 50, false);
        UserStats.Instance.SetValue("Diamonds", 0, false);
        UserStats.Instance.SetValue("KartIndex", 0, false);

        UserStats.Instance.AddToStrList("Purchases", "kart1");
        UserStats.Instance.AddToStrList("Purchases", "icondefault");
        UserStats.Instance.AddToStrList("Purchases", "effectnone");

        UserStats.Instance.SetValue("Icon", "icondefault", false);
        UserStats.Instance.SetValue("Effect", 0, false);

        UserStats.Instance.SetValue("LevelUnlockedStage1", 1, false);

        UserStats.Instance.SetValue("RankedRating", 0, false);
	}

    public void SetHeadAndBody()
    {
        // put the saved head and body meshes on the menu character
        if (mhc == null)
        {
            mhc = GetComponent<MinionHeroesController>();
        }

        // The saved BodyType and HeadType are used directly as indices into the controller's mesh
        // lists, so they must stay within those lists' bounds.
        menuCharacter.transform.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().sharedMesh = mhc.BodyList[UserStats.Instance.GetValue<int>("BodyType", false)];
        menuCharacter.transform.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshFilter>().sharedMesh = mhc.HeadList[UserStats.Instance.GetValue<int>("HeadType", false)];
    }

    /// <summary>
    /// SetHeadAndBody runs before the labels are filled; it finds mhc by itself when Awake skipped
    /// the cache block.
    /// </summary>
    public void SetEverything()
    {
        SetIcon();
        SetHeadAndBody();
        SetEffect();
        SetKart();

        if (!string.IsNullOrEmpty(UserStats.Instance.GetValue<string>("Username", true)))
        {
            PlayerName.text = UserStats.Instance.GetValue<string>("Username", true);
        }
        PlayerGold.text = UserStats.Instance.GetValue<int>("Gold", false).ToString();
        PlayerDiamonds.text = UserStats.Instance.GetValue<int>("Diamonds", false).ToString();

        // A negative ranked rating is clamped back to 0 each time the menu refreshes.
        if (UserStats.Instance.GetValue<int>("RankedRating", false) < 0)
        {
            UserStats.Instance.SetValue("RankedRating", 0, false);
        }
    }

	/// <summary>
	/// Hides every kart and then shows only the saved KartIndex, so exactly one kart model stays
	/// visible; the index must be inside TheKarts.
	/// </summary>
	public void SetKart()
	{
		int kartIndex;
		for (kartIndex = 0; kartIndex < TheKarts.Length; kartIndex++) {
			TheKarts [kartIndex].SetActive (false);
		}

		TheKarts [UserStats.Instance.GetValue<int> ("KartIndex", false)].SetActive (true);
    }


    public void SetIcon()
    {
        // find the icon that matches 
        // the saved icon string in UserStats
        int objIndex = PossibleIcons.FindIndex(x => x.name == UserStats.Instance.GetValue<string>("Icon", false));

        // if found, set the icon image
        // in the menu as the found icon
        if(objIndex >= 0)
        {
            // A saved icon name with no match falls back to the sprite at index 5, so
            // PossibleIcons needs at least six entries.
            PlayerIcon.sprite = PossibleIcons[objIndex];
        }
        else // not found?
        {
            // set to default
            PlayerIcon.sprite = PossibleIcons[5];
        }

        // The displayed sprite's name is written back, so a missing saved icon is replaced by the
        // fallback in the save as well.
        UserStats.Instance.SetValue("Icon", PlayerIcon.sprite.name, false);
    }

    public void SetEffect()
    {
        Debug.Log(UserStats.Instance.GetValue<int>("Effect", false));
        // just in case a new effect is added ever,
        // set all to inactive first
        for(int i = 0; i < EffectObjects.Length; i++)
        {
            EffectObjects[i].SetActive(false);
        }

        // only try to set active the object
        // if it's NOT the "NO EFFECT"
        if (UserStats.Instance.GetValue<int>("Effect", false) > 0)
        {
            // set the effect in the menu carved
            // as one that user currently has active
            EffectObjects[UserStats.Instance.GetValue<int>("Effect", false)].SetActive(true);
        }
    }

    //  Uploads the current user stats
    public static void UploadData()
	{
		if (UserStats.Instance.HasKey ("UserID", true)) {
			Account.Instance.StartCoroutine ( Account.Instance.PullSendKartStats(true, Newtonsoft.Json.JsonConvert.SerializeObject(UserStats.Instance.stats), (bool succes, string response) => {
				
				if(succes) {
					Debug.LogError("Uploaded successfully!");
				}
			}));
		}
	}

    //   Sets the Friends UI object as active,
    //  while the friends button object
    // is set inactive
    public void ShowFriends()
    {
        FriendsButton.SetActive(false);
        FriendsList.SetActive(true);
    }

    // same as above
    public void HideFriends()
    {
        FriendsButton.SetActive(true);
        FriendsList.SetActive(false);
    }

    /// <summary>
    /// Shows the first achievement sprite whose name equals iconName for 3 seconds. If no sprite
    /// matches, nothing is shown at all.
    /// </summary>
    public static void ShowNotification(string text, string iconName)
    {
        for (int i = 0; i < StaticAchievements.Count; i++)
        {
            if (StaticAchievements[i].name == iconName)
            {
                DoozyUI.UIManager.ShowNotification("Example_1_Notification_1_NoEffect", 3, true, "Achievement: " + text + "!",
                     StaticAchievements[i]);
                break;
            }
        }
    }
    
    

	/// <summary>
	/// GameType must be exactly "Circuit", "Checkpoint" or "TimeTrial"; any other value changes
	/// only singlePlayer and isCharity. A difficulty index outside 0 to 2 keeps the previous
	/// AIDifficulty, and time trials leave it untouched.
	/// </summary>
	public void Play(string GameType){
        singlePlayer = true;
        isCharity = false;
        if (GameType == "Circuit") {
			RaceType = RGSK.RaceManager.RaceType.Circuit;
            if (CircuitRef.DifficultyIndex == 0)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Easy;
            }
            else if (CircuitRef.DifficultyIndex == 1)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Medium;
            }
            else if (CircuitRef.DifficultyIndex == 2)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Hard;
            }

            // Stage indices are zero-based here: StageIndex 0 loads "Stage1".
            screenManager.GoToStage("Stage" + (CircuitRef.StageIndex + 1));
        }

        if (GameType == "Checkpoint") {
			RaceType = RGSK.RaceManager.RaceType.Checkpoints;
            if (CheckpointRef.DifficultyIndex == 0)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Easy;
            }
            else if (CheckpointRef.DifficultyIndex == 1)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Medium;
            }
            else if (CheckpointRef.DifficultyIndex == 2)
            {
                AIDifficulty = RGSK.OpponentControl.AiDifficulty.Hard;
            }

            screenManager.GoToStage("Stage" + (CheckpointRef.StageIndex + 1));
        }
        if (GameType == "TimeTrial") {
			RaceType = RGSK.RaceManager.RaceType.TimeTrial;
			screenManager.GoToStage("Stage" + (TimeTrialRef.StageIndex + 1));
		}
	}

	/// <summary>
	/// Builds numSkins random skins. Each starts as a copy of one random skin, then its arms, body
	/// and legs regions are overwritten from three separately chosen random skins. Every call
	/// creates new textures.
	/// </summary>
	public static List<Texture2D> GetAISkins(int numSkins){
		List<Texture2D> toReturn = new List<Texture2D>();

		for (int i = 0; i < numSkins; i++)
		{
			// SetPixels32 needs exactly 512 times 512 pixels, so every source skin must be 512x512
			// and readable.
			Texture2D TempTex = new Texture2D
				(512, 512, TextureFormat.ARGB32, false);
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count - 1 can be picked; allSkinsStatic must not be empty.
			TempTex.SetPixels32(allSkinsStatic[UnityEngine.Random.Range(0, allSkinsStatic.Count)].GetPixels32());
			TempTex.Apply(false);

			//add arms
			Texture2D texture = allSkinsStatic[UnityEngine.Random.Range(0, allSkinsStatic.Count)];
			foreach (SkinCoordinates.Location loc in coordinates.AllArms)
			{
				SetPart(TempTex, texture, loc);
			}

			//add body
			texture = allSkinsStatic[UnityEngine.Random.Range(0, allSkinsStatic.Count)];
			foreach (SkinCoordinates.Location loc in coordinates.AllBody)
			{
				SetPart(TempTex, texture, loc);
			}

			//add legs
			texture = allSkinsStatic[UnityEngine.Random.Range(0, allSkinsStatic.Count)];
			foreach (SkinCoordinates.Location loc in coordinates.AllLegs)
			{
				SetPart(TempTex, texture, loc);
			}
			toReturn.Add(TempTex);
		}
		return toReturn;
	}


	/// <summary>
	/// Copies the same rectangle from selectedTexture into tex at identical coordinates, so both
	/// textures have to share one UV layout. Apply after each part uploads the texture again.
	/// </summary>
	public static void SetPart(Texture2D tex, Texture2D selectedTexture, SkinCoordinates.Location location)
	{
		tex.SetPixels(location.x, location.y, location.width, location.height,
			selectedTexture.GetPixels(location.x, location.y, location.width, location.height));
		tex.Apply(false);
	}

	/// <summary>
	/// Saves the chosen minion's ids first, then puts tex on both the body and head materials and
	/// swaps in the matching meshes. CharSkin is updated so the current skin can be read elsewhere.
	/// </summary>
	public void MinionSelected(int index, Texture2D tex, string username, string id, int headType , int bodyType){
		
		UserStats.Instance.SetValue ("MinionID", index, false);
		UserStats.Instance.SetValue ("HeadType", headType, false);
		UserStats.Instance.SetValue ("BodyType", bodyType, false);
		

		if (mhc == null) {
			mhc = GetComponent<MinionHeroesController> ();
		}
       

		//set skin on body

		menuCharacter.transform.FindChild ("MicroMale").GetComponent<SkinnedMeshRenderer> ().material.mainTexture = tex;
		menuCharacter.transform.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().sharedMesh = mhc.BodyList[bodyType];

		//set skin and head on head
		menuCharacter.transform.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshRenderer>().material.mainTexture = tex;
		menuCharacter.transform.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshFilter>().sharedMesh = mhc.HeadList[headType];
		
		CharSkin = tex;
	}

    /// <summary>
    /// Controller holding HeadList and BodyList; it is null until Awake's first-load block or a
    /// lazy lookup assigns it.
    /// </summary>
    private MinionHeroesController mhc;

    // @overload the above function
    // if all you needed to do is to
    // set the skin in the custom style
    // ie: a minion character, hero character
    public void MinionSelected(Minion minion, Texture2D tex)
    {
        print("Minion's index is: " + minion.index);
        // Minion keeps its numbers as strings; int.Parse throws on a non-numeric value before
        // anything is saved or applied.
        UserStats.Instance.SetValue("MinionID", int.Parse(minion.index), false);
        UserStats.Instance.SetValue("HeadType", int.Parse(minion.head_type), false);
        UserStats.Instance.SetValue("BodyType", int.Parse(minion.body_type), false);


        if (mhc == null)
        {
            mhc = GetComponent<MinionHeroesController>();
        }


        //set skin on body

        menuCharacter.transform.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().material.mainTexture = tex;
        menuCharacter.transform.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().sharedMesh = mhc.BodyList[int.Parse(minion.body_type)];

        //set skin and head on head
        menuCharacter.transform.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshRenderer>().material.mainTexture = tex;
        menuCharacter.transform.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshFilter>().sharedMesh = mhc.HeadList[int.Parse(minion.head_type)];

        CharSkin = tex;
    }



    /// <summary>
    /// The loading panel stays up until the server callback runs. The callback hides every existing
    /// row and reuses rows by position, instantiating only when a charity has no row yet: 3 rows
    /// and 5 charities reuse 3 rows and create 2.
    /// </summary>
    public void ShowCharities()
    {
        DoozyUI.UIManager.ShowUiElement("LoadingCharityPanel");

        StartCoroutine(Account.Instance.GetCharities( (currentTime, charityList) => {

            DoozyUI.UIManager.HideUiElement("LoadingCharityPanel");

            if (charityList != null)
            {
                int workingIndex = 0;

                foreach (RectTransform tr in CharityListingContent)
                {
                    tr.gameObject.SetActive(false);
                }

                CurrentTime = currentTime;

                CharityPrefab cp = null;

                // create buttons to select charities from
                foreach (Charity charity in charityList)
                {
                    // set icon of charity from base64 image string's bytes
                    byte[] imageBytes = Convert.FromBase64String(charity.icon);
                    // LoadImage resizes the texture to the decoded image, so 256x256 is only a
                    // starting size.
                    Texture2D texture = new Texture2D(256, 256, TextureFormat.RGBA32, true);
                    texture.LoadImage(imageBytes);
                    charity.iconSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);

                    Transform temp = null;

                    // if the count of children in this gameobject
                    // exceeds the index... meaning we already have something there,
                    // we don't want to add more buttons than we really need
                    if(CharityListingContent.childCount > workingIndex)
                    {
                        // take what we have at the transform
                        temp = CharityListingContent.GetChild(workingIndex);
                    } else {
                        // instantiate a new prefab and parent it below the parent transform
                        temp = Instantiate(CharityPrefab, CharityListingContent);
                    }

                    // set active whatever we got
                    temp.gameObject.SetActive(true);

                    // get the charity component
                    CharityPrefab cp_ = temp.GetComponent<CharityPrefab>();
                    // A reused row's previous icon is released before the new one takes its place.
                    if (cp_.thisCharity != null)
                    {
                        // A reused row still holds the previous charity's texture and sprite, so
                        // both are destroyed before the row takes the new charity.
                        Destroy(cp_.thisCharity.iconSprite.texture);
                        Destroy(cp_.thisCharity.iconSprite);
                    }
                    // cp keeps the first row, so the detail panel always opens on the first
                    // charity in the list.
                    if(cp == null)
                    {
                        cp = cp_;
                    }

                    // set the main menu script reference so we can
                    // sent it info about selection of this charity
                    cp_.MainMenuRef = GetComponent<MenuScript>();
                    // set the member to the current selection
                    cp_.thisCharity = charity;
                    // set the charity image to the pure sprite
                    cp_.CharityImage.sprite = charity.iconSprite;

                    // set scales, width, etc
                    temp.localScale = Vector3.one;
                    // Width is set to the content's height, which makes every button square within
                    // the scroll area.
                    temp.GetComponent<LayoutElement>().preferredWidth = CharityListingContent.GetComponent<RectTransform>().rect.height;
                    
                    // increment index so we know how many buttons we already have set
                    workingIndex++;
                }

                // force to first selection
                DoozyUI.UIManager.ShowUiElement("PanelCharity");

                CharityName.text = cp.thisCharity.name;
                // Only the first event of the charity is used; events must not be empty.
                CurrentEventID = cp.thisCharity.events[0]._id;

                if (UserStats.Instance.GetStringList("EventsJoined").Contains(CurrentEventID))
                {
                    EnterButton.SetActive(false);
                }
                else
                {
                    EnterButton.SetActive(true);
                }

                // The difference is split into parts: 1 day, 2 hours and 30 minutes left prints "1
                // days, 2 hours, 30 minutes".
                TimeSpan difference = cp.thisCharity.events[0].end_date - CurrentTime;

                CharityIcon.sprite = cp.thisCharity.iconSprite;

                
                CharityInfo.text =
                    string.Format("Ends in:\n{0}\n\nMode: {1}\nMap: {2}\n\nEntry Fee:\n{3} Diamonds"
                        , string.Format("{0} days, {1} hours, {2} minutes",
                             difference.Days, difference.Hours, difference.Minutes)
                        , cp.thisCharity.events[0].title
                        , GetStageName(cp.thisCharity.events[0].stage)
                        , cp.thisCharity.events[0].entry_fee_diamonds);

                // The event's stage is one-based, unlike the menu stage indices, so
                // PlayCharityEvent uses it without adding 1.
                StageNum = cp.thisCharity.events[0].stage;
                

                foreach (RectTransform tr in CharityLeaderboardContent)
                {
                    tr.gameObject.SetActive(false);
                }

                workingIndex = 0;

                foreach(Charity.Users userscore in cp.thisCharity.events[0].users)
                {
                    // Leaderboard rows are never instantiated; the content must already hold at
                    // least as many rows as the event has users.
                    Transform temp = CharityLeaderboardContent.GetChild(workingIndex);

                    // A score of 83.456 seconds shows as "1:23:45": minutes, seconds, then
                    // hundredths of a second.
                    TimeSpan ts = TimeSpan.FromSeconds(userscore.score);
                    string myTime = string.Format("{0}:{1:00}:{2:00}", ts.Minutes, ts.Seconds,
                        ts.Milliseconds / 10);

                    temp.FindChild("Place").GetComponent<Text>().text = (workingIndex + 1).ToString();
                    temp.FindChild("Name").GetComponent<Text>().text = userscore.username;
                    temp.FindChild("Score").GetComponent<Text>().text = myTime;

                    temp.gameObject.SetActive(true);

                    workingIndex++;
                }
            }
            else
            {
                // show error with word "email"
                DoozyUI.UIManager.ShowNotification("Example_4_Notification_3Email", -1f, false, string.Empty,
                    "Currently unable to retrieve charities, please try again later!");
            }

        }));
    }

    /// <summary>
    /// Maps the one-based stage numbers 1 to 6 to display names; any other value gives an empty
    /// string.
    /// </summary>
    public string GetStageName(int StageIndex)
    {
        string toReturn = string.Empty;
        if (StageIndex == 1)
        {
            toReturn = "Motimo track";
        }
        else if (StageIndex == 2)
        {
            toReturn = "The dunes";
        }
        else if (StageIndex == 3)
        {
            toReturn = "Roshi shores";
        }
        else if (StageIndex == 4)
        {
            toReturn = "Barren pit";
        }
        else if (StageIndex == 5)
        {
            toReturn = "volcanomo";
        }
        else if (StageIndex == 6)
        {
            toReturn = "Candyland";
        }
        return toReturn;
    }

    /// <summary>
    /// Only starts once the event id is in the locally saved EventsJoined list, and it always runs
    /// as a single-player time trial flagged as charity.
    /// </summary>
    public void PlayCharityEvent()
    {
        if (UserStats.Instance.GetStringList("EventsJoined").Contains(CurrentEventID))
        {
            isCharity = true;
            singlePlayer = true;
            RaceType = RGSK.RaceManager.RaceType.TimeTrial;
            screenManager.GoToStage("Stage" + StageNum);
        }
        else
        {
            DoozyUI.UIManager.ShowNotification("Example_4_Notification_3Email", -1f, false, string.Empty,
                "You must pay the entry fee before you can play in this event!");
        }
    }

    /// <summary>
    /// Needs a stored UserID and does nothing for an already joined event. Only after the server
    /// confirms the join is the event recorded locally, uploaded and the Enter button hidden.
    /// </summary>
    public void EnterCharityEvent()
    {
        if (UserStats.Instance.HasKey("UserID", true))
        {
            if (!UserStats.Instance.GetStringList("EventsJoined").Contains(CurrentEventID))
            {
                StartCoroutine(Account.Instance.JoinEvent(CurrentEventID, (success) => {
                    if (success) {
                        UserStats.Instance.AddToStrList("EventsJoined", CurrentEventID);
                        UploadData();
                        //enable/disable the enter button
                        EnterButtonStatic.SetActive(false);
                    }
                }));
            }
        }
        else
        {
            DoozyUI.UIManager.ShowNotification("Example_4_Notification_3Email", -1f, false, string.Empty,
                    "You must be logged into an account to enter events!");
        }
    }

    public void InviteFacebookFriends()
    {
        Debug.LogError("HERE!");
        FB.Mobile.AppInvite(new Uri("https://fb.me/000000000000000"), new Uri("https://cdn.kartgame.example/invite-preview.png"), InviteResult);
    }

    void InviteResult(IAppInviteResult result)
    {
        Debug.LogError("Response: " + result);
    }

    /// <summary>
    /// Requests up to 100 of the user's friends from the Graph API, with 128x128 pictures. The
    /// callback only logs the result.
    /// </summary>
    public void FindFacebookFriends()
    {
        string query = "/me/friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
        FB.API(query, HttpMethod.GET, GetFriendsCallback);
    }

    void GetFriendsCallback(IResult result)
    {
        Debug.LogError("Result: " + result);
    }
}
