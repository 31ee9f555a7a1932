using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharityTests : GameTest
{
    /// <summary>
    /// Builds the menu scene and clicks the charities button once.
    /// </summary>
    void OpenCharities()
    {
        Menu();
        Click("ShowCharities");
    }

    [Fact]
    public void ShowCharitiesFillsThePanelFromTheServer()
    {
        OpenCharities();
        // A second click follows OpenCharities's first; after it, the loading panel must still be
        // hidden and the filled panel shown.
        Click("ShowCharities");
        Assert.False(Active("LoadingCharityPanel"));
        Assert.True(Active("PanelCharity"));
        // Two button clones are expected, and the first charity, Big Brothers Big Sisters, is
        // shown by default.
        Assert.Equal(2, Engine.Find("CharityButton(Clone)").Count());
        Assert.Equal("Big Brothers Big Sisters", TextOf("CharityName"));
        Assert.Equal(8, Get<Image>("CharityIcon").sprite.texture.width);
        // The regex accepts negative day, hour and minute counts, so it passes whether the event's
        // end lies before or after the current time; only the mode, map and fee lines are fixed.
        Assert.Matches(@"^Ends in:\n-?\d+ days, -?\d+ hours, -?\d+ minutes\n\nMode: Time Trial\nMap: The dunes\n\nEntry Fee:\n20 Diamonds$", TextOf("CharityInfo"));
        Assert.Equal("1:23:45", TextOf("Score"));
        // Takes the first three leaderboard children in order: two active rows, then an inactive
        // one.
        Assert.Equal(new[] { true, true, false }, Find("CharityLeaderboard").transform.Cast<Transform>().Take(3).Select(r => r.gameObject.activeSelf));
        Assert.True(Active("EnterCharityEvent"));
    }

    [Fact]
    public void EnterButtonIsHiddenForAJoinedEvent()
    {
        // Recording ev-bbbs as joined before the menu opens is enough to hide the enter button for
        // the default charity.
        Stats.AddToStrList("EventsJoined", "ev-bbbs");
        OpenCharities();
        Assert.False(Active("EnterCharityEvent"));
    }

    [Fact]
    public void ShowCharitiesWithTheServerDownNotifies()
    {
        // Nothing answers on the released port, so the request fails; a notification must be
        // logged and the panel must stay hidden.
        Program.ServerURL = "http://localhost:" + FreePort() + "/";
        OpenCharities();
        Assert.Contains("Notification: Currently unable to retrieve charities", Log.ToString());
        Assert.False(Active("PanelCharity"));
    }

    [Fact]
    public void PickingACharityShowsItsEvent()
    {
        OpenCharities();
        // The name with suffix 2 must select Red Cross, whose button is the last clone found by
        // name.
        Click("CharityButton(Clone) 2");
        Assert.Equal("Red Cross", TextOf("CharityName"));
        Assert.Contains("\nMap: Candyland\n\nEntry Fee:\n10 Diamonds", TextOf("CharityInfo"));
        Assert.Equal("Eve", Find("CharityLeaderboard").transform.FindChild("Row3/Name").GetComponent<Text>().text);
        // Same instance: the panel icon reuses the chosen button's sprite.
        Assert.Same(Engine.Find("CharityButton(Clone)").Last().GetComponent<Image>().sprite, Get<Image>("CharityIcon").sprite);
        // Entering and playing read this static id, as EnteringNeedsASignInAndTheServersYes shows
        // by overwriting it.
        Assert.Equal("ev-redcross", MenuScript.CurrentEventID);
    }

    [Fact]
    public async System.Threading.Tasks.Task EnteringAnEventJoinsAndUploadsTheStats()
    {
        // The id is set with the flag true; the last assertion expects it to stay out of the
        // serialized stats that are uploaded.
        Stats.SetValue("UserID", "u-enter", true);
        OpenCharities();
        Click("EnterCharityEvent");
        Assert.Equal(new List<string> { "ev-bbbs" }, Stats.GetStringList("EventsJoined"));
        Assert.False(Active("EnterCharityEvent"));
        string uploaded = await new HttpClient().GetStringAsync("http://localhost:" + Port + "/stats/u-enter");
        Assert.Equal(JsonConvert.SerializeObject(Stats.stats), uploaded);
        Assert.DoesNotContain("u-enter", uploaded);
    }

    [Fact]
    public void EnteringNeedsASignInAndTheServersYes()
    {
        OpenCharities();
        Click("EnterCharityEvent");
        Assert.Contains("Notification: You must be logged into an account to enter events!", Log.ToString());
        Stats.SetValue("UserID", "u-refused", true);
        MenuScript.CurrentEventID = "no-such-event";
        Click("EnterCharityEvent");
        Assert.Empty(Stats.GetStringList("EventsJoined"));
        Assert.True(Active("EnterCharityEvent"));
    }

    [Fact]
    public void PlayingAJoinedEventRunsATimeTrialOnItsStage()
    {
        // Only Red Cross's event is joined, so playing the default first charity must log the
        // entry-fee notice and playing the second must start the race.
        Stats.AddToStrList("EventsJoined", "ev-redcross");
        OpenCharities();
        Click("PlayCharityEvent");
        Assert.Contains("Notification: You must pay the entry fee", Log.ToString());
        Click("CharityButton(Clone) 2");
        Click("PlayCharityEvent");
        // Race scenes are only logged, not loaded; Red Cross's Candyland is Stage6.
        Assert.Contains("Race scene Stage6 (not built here): RaceType TimeTrial", Log.ToString());
        Assert.True(MenuScript.isCharity);
    }

    [Fact]
    public void CharityChallengeJoinsWithTwentyDiamonds()
    {
        // 25 diamonds minus the 20-diamond fee leaves the 5 checked below.
        Stats.SetValue("Diamonds", 25);
        Menu();
        Assert.Equal("Big Brothers Big Sisters", TextOf("Page2Title"));
        Assert.Equal("BigBrothersBigSisters", Get<Image>("CharityChallengeIcon").sprite.name);
        Assert.False(Active("OpenCharity"));
        Click("JoinCharity");
        Click("NoButton");
        Assert.False(Active("CharityAreYouSure"));
        Click("JoinCharity");
        Click("YesBuyItem");
        Assert.Equal(5, Stats.GetValue<int>("Diamonds"));
        // The join is recorded as a PlayerPrefs key named after the charity, not in UserStats.
        Assert.True(PlayerPrefs.HasKey("Big Brothers Big Sisters"));
        Assert.False(Active("CharityAreYouSure"));
        Assert.True(Active("OpenCharity"));
        Assert.False(Active("JoinCharity"));
    }

    [Fact]
    public void CharityChallengeUnderTwentyDiamondsDoesNothing()
    {
        // One diamond short of the fee, so confirming changes nothing and the popup stays open.
        Stats.SetValue("Diamonds", 19);
        Menu();
        Click("JoinCharity");
        Click("YesBuyItem");
        Assert.Equal(19, Stats.GetValue<int>("Diamonds"));
        Assert.True(Active("CharityAreYouSure"));
        Assert.False(PlayerPrefs.HasKey("Big Brothers Big Sisters"));
    }

    [Fact]
    public void CharityListShowsTheEnrolmentAndFillsTheLeaderboard()
    {
        // Sets the enrolment key directly, as a paid join would.
        PlayerPrefs.SetInt("Big Brothers Big Sisters", 1);
        Menu();
        Assert.True(Active("EnteredBigBrothersBigSisters"));
        Assert.True(Active("OpenCharity"));
        Click("LoadCharityInfo");
        Transform rows = Find("CharityListScores").transform;
        // Place and score texts keep their padding spaces, leading for place and trailing for
        // score, so those spaces are part of the comparison.
        Assert.Equal("  1", rows.FindChild("Row1/Place").GetComponent<Text>().text);
        Assert.Equal("Player 3", rows.FindChild("Row3/Name").GetComponent<Text>().text);
        Assert.Equal("1003  ", rows.FindChild("Row1/Score").GetComponent<Text>().text);
    }
}
