/*
 * On click, a charity list entry copies its charity's first event into the main menu's detail
 * panel and rebuilds the menu's leaderboard from that event's users. The event id goes into a
 * static on MenuScript, and the enter button is hidden if that id is already in the user's joined
 * events.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharityPrefab : MonoBehaviour {
	
	public Image CharityImage;
	public Charity thisCharity;
	public MenuScript MainMenuRef; 
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Button>().onClick.AddListener(()=> CharityClicked());
	}
	
	public void CharityClicked(){
		MainMenuRef.CharityName.text = thisCharity.name;
		MenuScript.CurrentEventID = thisCharity.events[0]._id;
		
		if(UserStats.Instance.GetStringList("EventsJoined").Contains(MenuScript.CurrentEventID))
			MainMenuRef.EnterButton.SetActive(false);
		else
			MainMenuRef.EnterButton.SetActive(true);
		
		// Time left is the end date minus the menu's current time, e.g. "1 days, 3 hours, 20
		// minutes".
		var TimeGap = thisCharity.events[0].end_date - MainMenuRef.CurrentTime;
		
		MainMenuRef.CharityIcon.sprite = CharityImage.sprite;
		MainMenuRef.CharityInfo.text = string.Format("Ends in:\n{0}\n\nMode: {1}\nMap: {2}\n\nEntry Fee:\n{3} Diamonds", string.Format("{0} days, {1} hours, {2} minutes", TimeGap.Days, TimeGap.Hours, TimeGap.Minutes), thisCharity.events[0].title, MainMenuRef.GetStageName(thisCharity.events[0].stage), thisCharity.events[0].entry_fee_diamonds);
		MainMenuRef.StageNum = thisCharity.events[0].stage;
		
		// All rows are hidden first so rows from a previously clicked charity vanish; then one row
		// per user is shown in list order.
		foreach (RectTransform rect in MainMenuRef.CharityLeaderboardContent){
			rect.gameObject.SetActive(false);
		}
		
		var idx = 0;
		foreach(var user in thisCharity.events[0].users){
			var trans = MainMenuRef.CharityLeaderboardContent.GetChild(idx);
			var FinishTime = System.TimeSpan.FromSeconds(user.score);
			// Seconds become minutes:seconds:hundredths, e.g. 75.5 gives "1:15:50"; whole hours
			// are not shown.
			var finalTime = string.Format("{0}:{1:00}:{2:00}",FinishTime.Minutes, FinishTime.Seconds, (FinishTime.Milliseconds / 10));
			
			trans.FindChild("Place").GetComponent<Text>().text = (idx + 1).ToString();
			trans.FindChild("Name").GetComponent<Text>().text = user.username;
			trans.FindChild("Score").GetComponent<Text>().text = finalTime;
			trans.gameObject.SetActive(true);
			idx++;
		}
		
		
	}
	
	/// <summary>
	/// Stages 1 to 5 have names; any other index returns an empty string.
	/// </summary>
	public string GetStageName(int StageIndex){
		string StageName = string.Empty;
		
		if(StageIndex == 1){
			StageName = "Motimo track";
		}
		else if(StageIndex == 2){
			StageName = "The dunes";
		}
		else if(StageIndex == 3){
			StageName = "Roshi shores";
		}
		else if(StageIndex == 4){
			StageName = "Barren pit";
		}
		else if(StageIndex == 5){
			StageName = "volcanomo";
		}
		
		return StageName;
	}
	
}
