/*
 * Plain classes matching the story JSON, filled by Newtonsoft.Json through field names.
 * TwisonTools reads each passage's text, name, pid and links, and each link's name and pid.
 */
using UnityEngine;
using Newtonsoft.Json;

public class TwisonObject
{
	public string name;
	public int startnode;
	public string creator;
	public string creator_version;
	public string ifid;
	public TwisonPassage[] passages;
}

public class TwisonPassage

{
	public string text;
	public TwisonLink[] links;
	public string name;
	public int pid;
	public Vector2 position;
}

public class TwisonLink
{
	public string name;
	public string link;
	public int pid;
}
