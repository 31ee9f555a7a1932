/*
 * Shows the first entered-charity button when its PlayerPrefs key exists and fills leaderboard
 * rows with placeholder places, names and scores.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class CharityList : MonoBehaviour {
	
	public Text CharityLeaderboardText;
	public Button[] CharitiesEntered;
	public Transform[] LeaderboardScores;
	
	
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey("Big Brothers Big Sisters")){
			CharitiesEntered[0].gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void RefreshList(){
		
	}
	
	public void LoadCharityInfo(){
		
		
		for(int i = 0; i < LeaderboardScores.Length; i++){
			// Each row needs children named Place, Name and Score; with 3 rows the scores are
			// concatenated as "1003", "1002", "1001", so the top row shows the highest.
			LeaderboardScores[i].FindChild("Place").GetComponent<Text>().text = "  " + (i + 1).ToString();
			LeaderboardScores[i].FindChild("Name").GetComponent<Text>().text = "Player " + (i + 1);
			LeaderboardScores[i].FindChild("Score").GetComponent<Text>().text = "100" + (LeaderboardScores.Length - i) + "  ";
		}
	}
	
	
}
