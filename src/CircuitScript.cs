/*
 * Stage and difficulty selector for circuit races, stepped left or right through MoveStage and
 * MoveDifficulty. A stage counts as unlocked when UserStats has "LevelUnlockedStage" followed by
 * StageIndex + 1; otherwise the lock icon shows, the image fades and play is disabled. After each
 * stage change, LoadStats rebuilds the stats text from the hard, medium and easy ranking keys plus
 * the best circuit time. Difficulty changes touch only the label and rewards texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircuitScript : MonoBehaviour {

    public Image StageImage;

    public Text DifficultyText;

    public Text RewardsText;

    public Text StageText;

    public Text StatsText;

    public Sprite[] StageImages;

    /// <summary>
    /// Zero-based and wrapped over the length of StageImages; the saved keys are one-based.
    /// </summary>
    public int StageIndex;

    public GameObject LockIcon;

    public Button PlayButton;

    /// <summary>
    /// 0 means Easy, 1 Medium and 2 Hard; the default of Medium matches the texts set in Start.
    /// </summary>
    public int DifficultyIndex = 1;
    // Use this for initialization
    void Start () {
        // Fixed Medium and first-stage texts are written here; the sprite is not changed.
        RewardsText.text = "Rewards:\n1st - 8 gold\n2nd - 6 gold\n3rd - 4 gold\nother - 1 gold";
        DifficultyText.text = "Medium";
        StageText.text = "Motimo track";



        if (!UserStats.Instance.HasKey("LevelUnlockedStage" + (StageIndex + 1)))
        {
            //the stage setting at index is locked
            LockIcon.SetActive(true);
            // Half opacity at startup; MoveStage uses a quarter instead and also fades the button
            // image.
            StageImage.color = new Color(1f, 1f, 1f, .5f);
            PlayButton.interactable = false;

        }
        else
        {
            LockIcon.SetActive(false);
            StageImage.color = new Color(1f, 1f, 1f, 1f);
            PlayButton.interactable = true;
        }

        LoadStats();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void LoadStats()
    {
        string str1;
        string str2;
        string str3;
        // A missing key shows "Unranked", so a fresh save shows "Unranked" for all three
        // difficulties.
        if (!UserStats.Instance.HasKey("RankingHardCircuitStage" + (StageIndex + 1)))
            str1 = "Unranked";
        else
            str1 = UserStats.Instance.GetValue<string>("RankingHardCircuitStage" + (StageIndex + 1));
        if (!UserStats.Instance.HasKey("RankingMediumCircuitStage" + (StageIndex + 1)))
            str2 = "Unranked";
        else
            str2 = UserStats.Instance.GetValue<string>("RankingMediumCircuitStage" + (StageIndex + 1));
        if (!UserStats.Instance.HasKey("RankingEasyCircuitStage" + (StageIndex + 1)))
            str3 = "Unranked";
        else
            str3 = UserStats.Instance.GetValue<string>("RankingEasyCircuitStage" + (StageIndex + 1));


        // Listed from Hard to Easy, with the best time appended last.
        StatsText.text = "Stats\nHard: " + str1 + "\nMedium: " + str2 + "\nEasy: " + str3 + "\nBest Time: " + GetBestTotalTime();
    }

    string GetBestTotalTime()
    {
        // The key is "BestTotalTimeCircuit" plus the stage number, with no "Stage" in it; the
        // placeholder "--:--:--" is shown when it is absent.
        if (UserStats.Instance.HasKey("BestTotalTimeCircuit" + (StageIndex + 1))) 
            return UserStats.Instance.GetValue<string>("BestTotalTimeCircuit" + (StageIndex + 1));

        return "--:--:--";
    }

    public void MoveStage(bool bRight)
    {
        if (bRight)
        {
            StageIndex++;
        }
        else
        {
            StageIndex--;
        }

        // With six images, index 6 wraps to 0 and index -1 wraps to 5.
        if (StageIndex > StageImages.Length - 1)
        {
            StageIndex = 0;
        }
        if (StageIndex < 0)
        {
            StageIndex = StageImages.Length - 1;
        }

        StageImage.sprite = StageImages[StageIndex];

        // Checks the unlock again for the new index so the lock icon and play button match it.
        if (!UserStats.Instance.HasKey("LevelUnlockedStage" + (StageIndex + 1)))
        {
            //the stage setting at index is locked
            LockIcon.SetActive(true);
            StageImage.color = new Color(1f, 1f, 1f, .25f);
            PlayButton.image.color = new Color(1f, 1f, 1f, .25f);
            PlayButton.interactable = false;
        }
        else
        {
            LockIcon.SetActive(false);
            StageImage.color = new Color(1f, 1f, 1f, 1f);
            PlayButton.image.color = new Color(1f, 1f, 1f, 1f);
            PlayButton.interactable = true;
        }
        // Only indices 0 to 5 have a name; higher indices leave the last name in place.
        if (StageIndex == 0)
        {
            StageText.text = "Motimo track";
        }
        if (StageIndex == 1)
        {
            StageText.text = "The dunes";
        }
        if (StageIndex == 2)
        {
            StageText.text = "Roshi shores";
        }
        if (StageIndex == 3)
        {
            StageText.text = "Barren pit";
        }
        if (StageIndex == 4)
        {
            StageText.text = "volcanomo";
        }
        if (StageIndex == 5)
        {
            StageText.text = "Candyland";
        }
        // Refreshes the stats, because every lookup key depends on StageIndex.
        LoadStats();
    }

    public void MoveDifficulty(bool bRight)
    {
        if(bRight)
        {
            DifficultyIndex++;
        }
        else
        {
            DifficultyIndex--;
        }

        // Keeps DifficultyIndex within 0 to 2 by wrapping at both ends.
        if (DifficultyIndex > 2)
            DifficultyIndex = 0;
        if (DifficultyIndex < 0)
            DifficultyIndex = 2;

        //0 == Easy
        //1 == medium
        //2 == hard

        if(DifficultyIndex == 0)
        {
            DifficultyText.text = "Easy";
            // Rewards rise by 2 gold per difficulty for 1st to 3rd place; the other places stay at
            // 1 gold.
            RewardsText.text = "Rewards:\n1st - 6 gold\n2nd - 4 gold\n3rd - 2 gold\nother - 1 gold";
        }
        if (DifficultyIndex == 1)
        {
            DifficultyText.text = "Medium";
            RewardsText.text = "Rewards:\n1st - 8 gold\n2nd - 6 gold\n3rd - 4 gold\nother - 1 gold";
        }
        if (DifficultyIndex == 2)
        {
            DifficultyText.text = "Hard";
            RewardsText.text = "Rewards:\n1st - 10 gold\n2nd - 8 gold\n3rd - 6 gold\nother - 1 gold";
        }


    }
}
