/*
 * Plain data classes that hold a list of per-platform version entries, each with a store link, an
 * update message and a force-update flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPlatformGameVersion
{
	public List<PlatformGameVersion> PlatFormGameVersions{ get; set; }
}

public class PlatformGameVersion
{
	public enum Platform
	{
		Android = 0,
		Ios = 1,
        Windowphone = 2,
        Blacberry = 3,

	}
	public Platform PlatformType{ get; set; }
	public string Version{ get; set; }
	public string StoreUrl{ get; set; }
	public bool ForceUpdate{ get; set; }
	public string Message{ get; set; }
}
