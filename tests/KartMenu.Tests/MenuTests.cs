/*
 * Tests the loading scene and the main menu through GameTest. The areas covered are the loading
 * scene's server check, the stats of new and returning saves, the stage and difficulty pickers,
 * race launching, panels and popups, logged notifications and Facebook answers, minion dress-up
 * and skin textures, and the invite flicker. Most tests build the menu with Menu, drive it by
 * clicks and timed waits through Program.Run, and assert on object activity, texts, sprite and
 * mesh names, saved stats or log lines. Stats set before Menu act as an existing save, because
 * every test starts with an empty save folder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LoadingSceneGoesToTheMenuOnceTheServerAnswers()
    {
        // Only the loading scene runs here: after 0.5 s the lost-connection banner must still be
        // hidden, and by 2.5 s in total the menu must have appeared.
        Program.Start();
        Program.Run("wait 0.5");
        Assert.False(Active("ConnectionLost"));
        Program.Run("wait 2");
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void LoadingSceneWithoutServerShowsConnectionLostAndStays()
    {
        // With nothing listening on the released port, the loading scene must show ConnectionLost
        // and never switch to the menu.
        Program.ServerURL = "http://localhost:" + FreePort() + "/";
        Program.Start();
        Program.Run("wait 3");
        Assert.True(Active("ConnectionLost"));
        Assert.Null(Find("MainMenu"));
    }

    [Fact]
    public void FirstLaunchGivesTheStartingStats()
    {
        Menu();
        Assert.Equal("50", TextOf("PlayerGold"));
        Assert.Equal("0", TextOf("PlayerDiamonds"));
        Assert.Equal("icondefault", Get<Image>("PlayerIcon").sprite.name);
        Assert.True(Active("Kart1"));
        Assert.False(Active("Kart2"));
        Assert.Equal(new[] { "kart1", "icondefault", "effectnone" }, Stats.GetStringList("Purchases"));
        // A first launch also creates RankedRating, on top of the defaults above.
        Assert.True(Stats.HasKey("RankedRating"));
    }

    [Fact]
    public void ReturningSaveKeepsItsStatsAddsRankedRatingAndFallsBackToIconFive()
    {
        // Seeding stats without Purchases makes this a returning save: values are kept, and
        // Purchases must not be added.
        Stats.SetValue("Gold", 70);
        // KartIndex counts from zero, so 2 shows Kart3, and Effect 1 shows EffectFire.
        Stats.SetValue("KartIndex", 2);
        Stats.SetValue("Effect", 1);
        // An icon with no matching sprite must be replaced by iconkart, both on screen and in the
        // saved stats.
        Stats.SetValue("Icon", "gone");
        Stats.SetValue("Username", "Rex", true);
        Stats.SetValue("HeadType", 2);
        Stats.SetValue("BodyType", 1);
        Menu();
        var character = Find("MenuCharacter").transform;
        Assert.Equal("Body1", character.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
        Assert.Equal("Head2", character.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head").GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Equal("70", TextOf("PlayerGold"));
        Assert.Equal("Rex", TextOf("PlayerName"));
        Assert.True(Active("Kart3"));
        Assert.True(Active("EffectFire"));
        Assert.Equal("iconkart", Get<Image>("PlayerIcon").sprite.name);
        Assert.Equal("iconkart", Stats.GetValue<string>("Icon"));
        Assert.Equal(0, Stats.GetValue<int>("RankedRating"));
        Assert.True(Stats.HasKey("RankedRating"));
        Assert.False(Stats.HasKey("Purchases"));
    }

    [Fact]
    public void NegativeRankedRatingGoesBackToZero()
    {
        // A negative rating is reset to 0 when the menu loads.
        Stats.SetValue("RankedRating", -40);
        Menu();
        Assert.Equal(0, Stats.GetValue<int>("RankedRating"));
    }

    [Theory]
    [InlineData("Circuit", "BestTotalTimeCircuit")]
    [InlineData("Checkpoint", "BestTotalTimeCheckpointsStage")]
    public void PickerWrapsWithLockStateAndStats(string kind, string bestKey)
    {
        Stats.SetValue("LevelUnlockedStage6", 1);
        Stats.SetValue("RankingHardCircuitStage6", 3);
        Stats.SetValue(bestKey + "6", "1:02:03");
        Menu();
        // The picker starts on a stage that has no stats; one step left wraps to stage 6,
        // Candyland, which shows its Hard rank 3 and best time.
        Assert.Equal("Stats\nHard: Unranked\nMedium: Unranked\nEasy: Unranked\nBest Time: --:--:--", TextOf(kind + "StatsText"));
        Click(kind + "StageLeft");
        Assert.Equal("Candyland", TextOf(kind + "StageText"));
        Assert.Equal(kind + "Stage6", Get<Image>(kind + "StageImage").sprite.name);
        Assert.Equal("Stats\nHard: 3\nMedium: Unranked\nEasy: Unranked\nBest Time: 1:02:03", TextOf(kind + "StatsText"));
        Assert.False(Active(kind + "LockIcon"));
        // Two steps right wrap through stage 1 to The dunes, which is locked: lock icon shown,
        // play button disabled and image alpha 0.25.
        Click(kind + "StageRight");
        Click(kind + "StageRight");
        Assert.Equal("The dunes", TextOf(kind + "StageText"));
        Assert.True(Active(kind + "LockIcon"));
        Assert.False(Get<Button>(kind + "Play").interactable);
        Assert.Equal(.25f, Get<Image>(kind + "StageImage").color.a);
        // Difficulty wraps both ways: two steps right end on Easy, and one step left from Easy
        // gives Hard.
        Click(kind + "DifficultyRight");
        Click(kind + "DifficultyRight");
        Assert.Equal("Easy", TextOf(kind + "DifficultyText"));
        Assert.StartsWith("Rewards:\n1st - 6 gold", TextOf(kind + "RewardsText"));
        Click(kind + "DifficultyLeft");
        Assert.Equal("Hard", TextOf(kind + "DifficultyText"));
    }

    [Theory]
    [InlineData("Circuit", "CircuitDifficultyLeft", "RaceType Circuit, AIDifficulty Easy")]
    [InlineData("Checkpoint", "CheckpointDifficultyRight", "RaceType Checkpoints, AIDifficulty Hard")]
    [InlineData("TimeTrial", "CircuitDifficultyRight", "RaceType TimeTrial, AIDifficulty Medium")]
    public void PlayLoadsTheStageWithRaceTypeAndDifficulty(string kind, string difficulty, string race)
    {
        // AIDifficulty is static, so it is reset to Medium first; one click then changes it to
        // Easy or Hard.
        MenuScript.AIDifficulty = RGSK.OpponentControl.AiDifficulty.Medium;
        Menu();
        Click(difficulty);
        Click(kind + "Play");
        // Every row plays Stage1, the picker's starting stage; the time-trial row clicks the
        // circuit arrow, yet Medium must be logged, so a time trial does not take that choice.
        Assert.Contains("Race scene Stage1 (not built here): " + race + ", isCharity False", Log.ToString());
        Assert.Null(Find("MainMenu"));
    }

    [Fact]
    public void FriendsPanelSwapsWithItsButton()
    {
        Menu();
        Click("FriendsButton");
        Assert.True(Active("FriendsList"));
        Assert.False(Active("FriendsButton"));
        Click("HideFriends");
        Assert.False(Active("FriendsList"));
        Assert.True(Active("FriendsButton"));
    }

    [Fact]
    public void AchievementNotificationNeedsAMatchingSprite()
    {
        Menu();
        // A sprite name with no match logs nothing; a matching one logs the title followed by the
        // sprite name.
        MenuScript.ShowNotification("First race", "nothing");
        Assert.DoesNotContain("Notification", Log.ToString());
        MenuScript.ShowNotification("First race", "FirstWin");
        Assert.Contains("Notification: Achievement: First race! [FirstWin]", Log.ToString());
    }

    [Fact]
    public void FacebookCallsLogTheSignInAnswer()
    {
        Menu();
        // Without a Facebook sign-in, both calls must log the error answer, one as Result and one
        // as Response.
        Click("FindFacebookFriends");
        Click("InviteFacebookFriends");
        Assert.Contains("Result: {\"error\":\"not signed in\"", Log.ToString());
        Assert.Contains("Response: {\"error\":\"not signed in\"", Log.ToString());
    }

    [Theory]
    [InlineData("MinionBlaze", 3, "Head1", "Body2", "BlazeSkin")]
    [InlineData("MinionFrost", 4, "Head2", "Body1", "FrostSkin")]
    public void ChoosingAMinionDressesTheMenuCharacter(string button, int id, string head, string body, string skin)
    {
        Menu();
        // Each minion sets MinionID and HeadType, dresses the body and head meshes and both
        // materials in its skin, and hides the login panel.
        Click(button);
        Assert.Equal(id, Stats.GetValue<int>("MinionID"));
        Assert.Equal(head, "Head" + Stats.GetValue<int>("HeadType"));
        var character = Find("MenuCharacter").transform;
        var micro = character.FindChild("MicroMale").GetComponent<SkinnedMeshRenderer>();
        var headPart = character.FindChild("Root/Spine/Spine1/Spine2/Neck/Head/Head");
        Assert.Equal(body, micro.sharedMesh.name);
        Assert.Equal(head, headPart.GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Equal(skin, micro.material.mainTexture.name);
        Assert.Equal(skin, headPart.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.False(Active("LoginPanel"));
    }

    [Fact]
    public void MinionWithoutMenuLogsTheError()
    {
        Menu();
        // With its menu reference cleared, the click must log the error and leave the login panel
        // shown.
        Get<MinionSelected>("MinionBlaze").menuScript = null;
        Click("MinionBlaze");
        Assert.Contains("Error: HERE!", Log.ToString());
        Assert.True(Active("LoginPanel"));
    }

    [Fact]
    public void AISkinsMixWholeRegionsOfTheMenuSkins()
    {
        Menu();
        // Each menu skin's colour is taken from its first pixel; every arm, body and leg region of
        // an AI skin must be one flat colour from that set, that is, copied whole from a single
        // menu skin.
        var colours = MenuScript.allSkinsStatic.Select(s => s.GetPixels32()[0]).ToList();
        var regions = MenuScript.coordinates.AllArms.Concat(MenuScript.coordinates.AllBody).Concat(MenuScript.coordinates.AllLegs);
        List<Texture2D> skins = MenuScript.GetAISkins(4);
        Assert.Equal(4, skins.Count);
        foreach (var skin in skins)
        {
            Assert.Equal(512, skin.width);
            foreach (var loc in regions)
            {
                // Converted to Color32 so the comparison uses exact byte values rather than
                // floats.
                Color32[] part = skin.GetPixels(loc.x, loc.y, loc.width, loc.height).Select(c => (Color32)c).ToArray();
                Assert.Contains(part[0], colours);
                Assert.All(part, c => Assert.Equal(part[0], c));
            }
        }
    }

    [Fact]
    public void SetPartCopiesOnlyItsRegion()
    {
        var target = new Texture2D(512, 512);
        var source = new Texture2D(512, 512);
        source.SetPixels32(Enumerable.Repeat(new Color32(9, 9, 9, 255), 512 * 512).ToArray());
        // Location(10, 20, 30, 40) is x, y, width, height: exactly 30 × 40 = 1200 pixels get the
        // source red 9, and in the row-major array of 512-pixel rows index 20·512+10 is the corner
        // (10, 20) and 59·512+39 the far corner (39, 59).
        MenuScript.SetPart(target, source, new SkinCoordinates.Location(10, 20, 30, 40));
        Color32[] pixels = target.GetPixels32();
        Assert.Equal(30 * 40, pixels.Count(c => c.r == 9));
        Assert.Equal(9, pixels[20 * 512 + 10].r);
        Assert.Equal(9, pixels[59 * 512 + 39].r);
    }

    [Fact]
    public void InviteButtonPulsesWhileAnInviteIsPending()
    {
        Menu();
        var image = Get<Button>("InviteFacebookFriends").image;
        // The static flag drives the flicker: the alpha must change between the 0.1 s and 0.2 s
        // waits and be back to 1 within 0.05 s after the flag is cleared.
        ColorFlicker.bInvitePending = true;
        Program.Run("wait 0.1");
        float first = image.color.a;
        Program.Run("wait 0.1");
        ColorFlicker.bInvitePending = false;
        Assert.NotEqual(first, image.color.a);
        Assert.InRange(first, 0f, 1f);
        Program.Run("wait 0.05");
        Assert.Equal(1f, image.color.a);
    }

    [Fact]
    public void GoToGoldSwitchesTheShopAndRemovesThePopup()
    {
        Menu();
        // The flag is static, so it is cleared first; the popup must hide at once, and after 0.6 s
        // both it and the GoToGold button must be gone.
        ShopScript.bChangeToGold = false;
        Click("GoToGold");
        Assert.True(ShopScript.bChangeToGold);
        Assert.False(Active("AreYouSure"));
        Program.Run("wait 0.6");
        Assert.Null(Find("AreYouSure"));
        Assert.Null(Find("GoToGold"));
    }

    [Fact]
    public void GoToLandingLoadsSceneZero()
    {
        Menu();
        // Scene 0 is the loading scene, so the menu objects must be gone after the switch.
        Click("GoToLanding");
        Assert.NotNull(Find("LoadingScene"));
        Assert.Null(Find("MainMenu"));
    }
}
