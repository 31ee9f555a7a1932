// Stand-in for InternetReachabilityVerifier, an asset-store plug-in: requests CheckURL and checks again each second until it answers.
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { PendingVerification, Error, NetVerified }

    public static InternetReachabilityVerifier Instance;
    public Status status = Status.PendingVerification;
    public string CheckURL = "http://localhost:5080/";

    static readonly HttpClient http = new HttpClient();

    void Awake()
    {
        Instance = this;
        StartCoroutine(Verify());
    }

    IEnumerator Verify()
    {
        while (status != Status.NetVerified)
        {
            Task<HttpResponseMessage> call = http.GetAsync(CheckURL);
            while (!call.IsCompleted) yield return null;
            status = call.IsCompletedSuccessfully && call.Result.IsSuccessStatusCode ? Status.NetVerified : Status.Error;
            float again = Time.time + 1f;
            while (status != Status.NetVerified && Time.time < again) yield return null;
        }
    }
}
