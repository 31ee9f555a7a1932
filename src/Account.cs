using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Talks to the game server for the signed-in user: charities, event entry and the kart stats.
/// </summary>
public class Account : MonoBehaviour
{
    public static Account Instance;

    public string ServerURL = "http://localhost:5080/";

    static readonly HttpClient http = new HttpClient();

    void Awake()
    {
        Instance = this;
    }

    // Hands over the server's time and its charities, or a null list on any failure.
    public IEnumerator GetCharities(Action<DateTime, List<Charity>> callback)
    {
        return Send("charities", null, (success, response) => {
            List<Charity> charities = null;
            DateTime time = DateTime.MinValue;
            if (success)
            {
                try
                {
                    JObject answer = JObject.Parse(response);
                    time = answer["time"].ToObject<DateTime>();
                    charities = answer["charities"].ToObject<List<Charity>>();
                }
                catch (Exception e)
                {
                    Debug.LogError("Charities: " + e.Message);
                }
            }
            callback(time, charities);
        });
    }

    public IEnumerator JoinEvent(string eventId, Action<bool> callback)
    {
        string body = new JObject { ["user_id"] = UserStats.Instance.GetValue<string>("UserID", true) }.ToString();
        return Send("events/" + Uri.EscapeDataString(eventId) + "/join", body, (success, response) => callback(success));
    }

    // Uploads the stats JSON for the signed-in user when send is true, else pulls it.
    public IEnumerator PullSendKartStats(bool send, string json, Action<bool, string> callback)
    {
        string path = "stats/" + Uri.EscapeDataString(UserStats.Instance.GetValue<string>("UserID", true));
        return Send(path, send ? json : null, callback);
    }

    // GET without a body, POST with one; waits a frame at a time for the answer.
    IEnumerator Send(string path, string body, Action<bool, string> callback)
    {
        Task<HttpResponseMessage> call = body == null
            ? http.GetAsync(ServerURL + path)
            : http.PostAsync(ServerURL + path, new StringContent(body, Encoding.UTF8, "application/json"));
        while (!call.IsCompleted)
            yield return null;
        if (!call.IsCompletedSuccessfully)
        {
            callback(false, string.Empty);
            yield break;
        }
        Task<string> read = call.Result.Content.ReadAsStringAsync();
        while (!read.IsCompleted)
            yield return null;
        callback(call.Result.IsSuccessStatusCode && read.IsCompletedSuccessfully, read.IsCompletedSuccessfully ? read.Result : string.Empty);
    }
}
