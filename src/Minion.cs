/*
 * Serializable record of a minion's appearance, with every value kept as a string;
 * MenuScript.MinionSelected parses index, head_type and body_type as integers, which default to
 * "0".
 */
using System;
using UnityEngine;

[System.Serializable]
public class Minion
{
	public string name;
	public string head;

	public string body;

	public string legs;

	public string arms;

	public string index;

	public string head_type = "0";

	public string body_type = "0";

	public Minion(string Name, string Head, string Body, string Legs, string Arms, string Head_Type, string Body_Type, string Index)
	{
		name = Name;
		head = Head;
		body = Body;
		legs = Legs;
		arms = Arms;
		head_type = Head_Type;
		body_type = Body_Type;
		index = Index;

	}
}
