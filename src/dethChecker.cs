/*
 * Watches the player's health bar. Once its fill reaches 0, it stops the player, hides the aim
 * target, shows the lose window, pauses through _PauseControl(0) and disables itself.
 * _ReturnToLife undoes these steps and restores half of maxHealth.
 */
using UnityEngine;

public class dethChecker : MonoBehaviour {
	private PlayerControl pl;
	public GameObject wndLose;
	private GameController gc;
	void Start () {
		pl = GetComponent<PlayerControl> ();
		gc = FindObjectOfType<GameController> ();
	}

	void Update () {
		if (pl.barHealth.fillAmount <= 0) {
			pl.gc.reclama.GetComponent<GBNHZshow> ().ShowNow ();
			pl.aimTarget.gameObject.SetActive (false);
			pl.enabled = false;
			wndLose.SetActive (true);
			enabled = false;
			gc._PauseControl(0);
		}
	}
	public void _ReturnToLife(){
		pl.currentHealth = pl.maxHealth/2;
		pl.aimTarget.gameObject.SetActive (true);
		pl.enabled = true;
		wndLose.SetActive (false);
		enabled = true;
		gc._PauseControl(1);
	}
}
