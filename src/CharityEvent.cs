/*
 * A MonoBehaviour that holds one event and its host as nested serializable classes, with
 * JsonProperty mapping the JSON keys "event" and "host" onto its fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class CharityEvent : MonoBehaviour{
	[JsonProperty ("event")]
	public ThisEvent thisEvent;
	[JsonProperty ("host")]
	public ThisHost thisHost;
	
	[System.Serializable]
	public class ThisEvent{
		/// <summary>
		/// Every field starts as an empty string or list, so a key missing from the JSON leaves an
		/// empty value instead of null; dates, reward and the active flag stay raw strings.
		/// </summary>
		public string title = string.Empty;
		public string host = string.Empty;
		public string description = string.Empty;
		public string reward_moola = string.Empty;
		public string end_date = string.Empty;
		public string _id = string.Empty;
		public string __v = string.Empty;
		public List<string> participants = new List<string>();
		public string active = string.Empty;
		public string start_date = string.Empty;
	}
	
	[System.Serializable]
	public class ThisHost{
		public string __v = string.Empty;
		public string _id = string.Empty;
		public string avatar = string.Empty;
		public string name = string.Empty;
		public string website = string.Empty;
		public List<string> events = new List<string>();
	}
	
}
