// Stand-in for the ad service shown when a battle is lost (an ad service is not rebuilt here):
// it logs that an ad was shown.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
	public void ShowNow()
	{
		Debug.Log("ad shown");
	}
}
