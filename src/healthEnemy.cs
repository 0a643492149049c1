using UnityEngine;

/// <summary>
/// An enemy's info panel; enemyAI fills the Image of barEnemy with the enemy's health.
/// </summary>
public class healthEnemy : MonoBehaviour {
	public GameObject barEnemy;
}
