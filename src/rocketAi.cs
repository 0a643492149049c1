using UnityEngine;

/// <summary>
/// Artillery rocket: flies to aimPos and explodes there. Living enemies within radius lose the
/// player's damageShip; the player's ship within radius loses this rocket's damage and flashes.
/// </summary>
public class rocketAi : MonoBehaviour {
	public Transform aimPos;
	public float speed = 50;
	public int damage;
	public float radius = 30;

	void Update () {
		// A target that is gone (its ship sank) ends the flight where the rocket is.
		if (aimPos == null) {
			Explode ();
			return;
		}
		transform.rotation = Quaternion.LookRotation (aimPos.position - transform.position);
		transform.position = Vector3.MoveTowards (transform.position, aimPos.position, speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, aimPos.position) < 1) {
			Explode ();
		}
	}

	void Explode () {
		PlayerControl pl = FindObjectOfType<PlayerControl> ();
		foreach (enemyAI enemy in FindObjectsOfType<enemyAI> ()) {
			if (enemy.currentHealth > 0 && Vector3.Distance (transform.position, enemy.transform.position) <= radius) {
				enemy.currentHealth -= pl.damageShip;
			}
		}
		if (Vector3.Distance (transform.position, pl.transform.position) <= radius) {
			pl.currentHealth -= damage;
			pl.damageInfo.SetActive (true);
		}
		// The smoke trail is left behind; partTimer stops it and removes it once it is done.
		transform.DetachChildren ();
		Destroy (gameObject);
	}
}
