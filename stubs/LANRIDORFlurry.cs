// Stand-in for the analytics service that the shop reports to (the service can't be had here):
// each event is written to the log.
using UnityEngine;

public class LANRIDORFlurry
{
	public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

	public void pSetEventKeyVal(string key, string value)
	{
		Debug.Log("analytics: " + key + value);
	}
}
