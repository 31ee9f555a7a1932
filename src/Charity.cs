/*
 * Plain data holders for a charity, its events and each event's ranked users; CharityPrefab reads
 * the first event's id, end date, title, stage, fee and users to fill the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Charity{
	
	public string type;
	public bool verified;
	public string name;
	public string __v;
	public bool active;
	public List<Event> events;
	public string icon;
	public Sprite iconSprite;
	
	public class Event{
		public string _id;
		public string charity;
		public string title;
		public string game;
		public int stage;
		public int entry_fee_diamonds;
		public int total_merit;
		public string __v;
		public List<Users> users;
		public DateTime end_date;
		public DateTime start_date;
		
	}
	
	public class Users{
		public double score;
		public string username;
		public string user_id;
	}
	
	
}
