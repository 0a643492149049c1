using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The money popup of a sunk enemy; enemyAI writes the reward into moneyText.
/// </summary>
public class upMe : MonoBehaviour {
	public Text moneyText;
}
