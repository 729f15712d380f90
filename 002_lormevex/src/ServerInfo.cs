/*
 * Serializable settings for one server, tied to a SERVER enum value; other fields keep their
 * declared defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class ServerInfo
{
	[HideInInspector]
	public string name;
	public int bundleVer = 0;
	public string URL = "empty";
	public string gameCode = "empty";
	public string version = "0.0";
	public bool isSyncBundleVer = true;
	[HideInInspector]
	public LormevexServer.SERVER targetServer;
	public ServerInfo(LormevexServer.SERVER s)
	{
		// ToString yields the enum member's identifier, which becomes name.
		this.name = s.ToString();
		this.targetServer = s;
	}
}
