/*
 * Checks gameplay and data rules against a stepped engine: fireball hits, its trigger filter and
 * lifetime, the profanity censor, user stats that persist per data folder, and parsing of server
 * JSON records. Each test builds its objects fresh and advances time only through Engine.Frame, so
 * any destroy or timeout becomes visible only after a frame.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// Counts each FireBallHit message so the test can check that a hit reaches the kart exactly
    /// once.
    /// </summary>
    class Kart : MonoBehaviour
    {
        public int hits;
        void FireBallHit() { hits++; }
    }

    /// <summary>
    /// Gives the fireball a HitParticle because the hit test expects a clone of it to be spawned,
    /// and runs one frame before returning, so lifetime counts start after that frame.
    /// </summary>
    static FireBallScript Fireball()
    {
        var fireball = new GameObject("Fireball").AddComponent<FireBallScript>();
        fireball.HitParticle = new GameObject("Spark");
        Engine.Frame();
        return fireball;
    }

    /// <summary>
    /// Puts the collider on a child object so a case can tag the body and its parent differently.
    /// </summary>
    static Collider Collider(string parentTag, string tag, int layer)
    {
        var body = new GameObject("Body") { tag = tag, layer = layer };
        body.transform.SetParent(new GameObject("Parent") { tag = parentTag }.transform);
        return body.AddComponent<Collider>();
    }

    [Fact]
    public void FireballHitsAKartAndEndsItself()
    {
        var kart = new GameObject("Kart") { tag = "Opponent" };
        var hit = kart.AddComponent<Kart>();
        var body = new GameObject("Body") { layer = 8 };
        body.transform.SetParent(kart.transform);
        var fireball = Fireball();
        // Takes a baseline count so sparks left over from other objects don't break the plus-one
        // check.
        int sparks = Engine.Find("Spark(Clone)").Count();
        fireball.SendMessage("OnTriggerEnter", body.AddComponent<Collider>());
        Engine.Frame();
        Assert.Equal(1, hit.hits);
        Assert.Equal(sparks + 1, Engine.Find("Spark(Clone)").Count());
        // Unity's overloaded == reports a destroyed object as null, which is why the frame above
        // must run first.
        Assert.True(fireball == null);
    }

    /// <summary>
    /// Layers 0 and 10 end the fireball on their own; layer 4 ends it only with a Spikes tag on the
    /// body or a Player tag on the parent.
    /// </summary>
    [Theory]
    [InlineData("Untagged", "Untagged", 0, true)]
    [InlineData("Untagged", "Untagged", 10, true)]
    [InlineData("Untagged", "Untagged", 4, false)]
    [InlineData("Untagged", "Spikes", 4, true)]
    [InlineData("Player", "Player", 4, true)]
    public void FireballEndsOnGroundSpikesAndKarts(string parentTag, string tag, int layer, bool ends)
    {
        var fireball = Fireball();
        fireball.SendMessage("OnTriggerEnter", Collider(parentTag, tag, layer));
        Engine.Frame();
        Assert.Equal(ends, fireball == null);
    }

    [Fact]
    public void FireballGoesAfterTenSeconds()
    {
        var fireball = Fireball();
        // With a step of 0.02 this runs 495 frames (9.9 s) and the fireball must still exist; the
        // next loop adds 10 frames, reaching 10.1 s, after which it must be gone.
        for (int i = 0; i < 9.9f / Engine.Step; i++)
            Engine.Frame();
        Assert.False(fireball == null);
        for (int i = 0; i < 0.2f / Engine.Step; i++)
            Engine.Frame();
        Assert.True(fireball == null);
    }

    /// <summary>
    /// Covers digit and symbol swaps, spaces and punctuation inside a word, and an acronym, with
    /// clean text and the empty string as non-matches.
    /// </summary>
    [Theory]
    [InlineData("what the fuck", true)]
    [InlineData("sh1t happens", true)]
    [InlineData("$hit", true)]
    [InlineData("f.u c-k", true)]
    [InlineData("d4mn", true)]
    [InlineData("just GTFO", true)]
    [InlineData("nice race 99", false)]
    [InlineData("", false)]
    public void CensorFindsListedWordsThroughSwapsAndInsertions(string text, bool profane)
    {
        Assert.Equal(profane, Censor.HasProfanity(text));
    }

    [Fact]
    public void UserStatsKeepValuesListsAndTheAccountApartAfterAReload()
    {
        Stats.SetValue("Gold", 12);
        Stats.AddToStrList("Purchases", "kart1");
        Stats.AddToStrList("Purchases", "kart2");
        Stats.SetValue("UserID", "u-1", true);
        string folder = Application.persistentDataPath;
        // Pointing the data path at another folder must make Stats show that folder's empty data;
        // switching back must bring the saved values back.
        Application.persistentDataPath = folder + "-other";
        Assert.False(Stats.HasKey("Gold"));
        Assert.Null(Stats.GetValue<string>("Username", true));
        Assert.Empty(Stats.GetStringList("Purchases"));
        Application.persistentDataPath = folder;
        Assert.Equal(12, Stats.GetValue<int>("Gold"));
        // A value stored as an int must also read back as its string form.
        Assert.Equal("12", Stats.GetValue<string>("Gold"));
        Assert.Equal(new List<string> { "kart1", "kart2" }, Stats.GetStringList("Purchases"));
        Assert.Equal("u-1", Stats.GetValue<string>("UserID", true));
        // A key set with the account flag must be kept apart from the ordinary stats and never
        // appear in their JSON.
        Assert.False(Stats.HasKey("UserID"));
        Assert.DoesNotContain("u-1", JsonConvert.SerializeObject(Stats.stats));
    }

    [Fact]
    public void DataRecordsTakeTheServersJsonAndTheKartTable()
    {
        var karts = new GameObject("Stats").AddComponent<KartStats>().Karts;
        Assert.Equal(12, karts.Length);
        Assert.Equal(new[] { 0, 250, 250, 250, 350, 350, 350, 400, 500, 500, 500, 700 }, karts.Select(k => k.Price));
        Assert.Equal(10, karts[8].Power);
        // The JSON keys "event" and "host" must map to thisEvent and thisHost, and a missing
        // end_date must read as an empty string rather than null.
        var entry = JsonConvert.DeserializeObject<CharityEvent>("{\"event\":{\"title\":\"Run\",\"participants\":[\"a\"]},\"host\":{\"name\":\"Host\"}}");
        Assert.Equal("Run", entry.thisEvent.title);
        Assert.Equal(new[] { "a" }, entry.thisEvent.participants);
        Assert.Equal(string.Empty, entry.thisEvent.end_date);
        Assert.Equal("Host", entry.thisHost.name);
        var score = JsonConvert.DeserializeObject<HighScoreObject>("{\"_id\":\"h1\",\"__v\":\"0\",\"username\":\"Ana\",\"time\":\"1:23:45\",\"rank\":2}");
        Assert.Equal(new object[] { "h1", "0", "Ana", 2 }, new object[] { score._id, score.__v, score.username, score.rank });
        // Numeric-looking fields are expected to stay strings.
        var minion = JsonConvert.DeserializeObject<Minion>("{\"name\":\"Blaze\",\"head_type\":\"1\",\"body_type\":\"0\",\"index\":\"3\"}");
        Assert.Equal(new[] { "Blaze", "1", "0", "3" }, new[] { minion.name, minion.head_type, minion.body_type, minion.index });
    }
}
