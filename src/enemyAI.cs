/*
 * Enemy ship behaviour. It moves on the navmesh to random points near the player, and while in
 * range it fires one rocket from each art muzzle on a timer. It keeps a health-bar panel under the
 * infoEnemy object in step with its health. At zero health it removes its navigation, target and
 * panel and sinks; once below y −5 it credits the kill and 20·lvlEnemy money to GameController and
 * saves. If it touches a layer-10 collider while not visible, it respawns at a random offset with
 * its current health.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyAI : MonoBehaviour {
	public int lvlEnemy;
	public int maxHealth;
	public float currentHealth;
	public GameObject rocket;
	public GameObject aimTarget;
	public Transform[] art;
	public GameObject eInfo;
	public float attackRate;
	public float attackRateTimeMax;
	public GameObject star;
	private Image hpBar; 
	private PlayerControl pl;
	private GameController gc;
	private NavMeshAgent nagent;
	private float distance;
	private Vector3 toThisPos;
	private GameObject infoPanel;
	public GameObject moneyInfo;
	private bool vis = false;

	void Start () {
		gc = FindObjectOfType<GameController> ();

		pl = FindObjectOfType<PlayerControl> ();
		nagent = GetComponent<NavMeshAgent> ();
		infoPanel = Instantiate (eInfo);
		infoPanel.transform.parent = FindObjectOfType<infoEnemy> ().transform;
		hpBar = infoPanel.GetComponent<healthEnemy> ().barEnemy.GetComponent<Image> ();
		infoPanel.transform.localPosition = Vector3.zero;
		infoPanel.transform.localRotation = Quaternion.Euler (Vector3.zero);
		infoPanel.transform.localScale = new Vector3 (1, 1, 1);

		// The first destination lies up to 300 units from the player on x and on z. Later ones lie
		// within 150 and are picked once the enemy comes within 30 units of the current
		// destination.
		toThisPos = new Vector3 (pl.transform.position.x + Random.Range (-300, 300), pl.transform.position.y, pl.transform.position.z + Random.Range (-300, 300));
		attackRate = attackRateTimeMax;
	}

	void Update () {
		
		// Example: 30 of 120 health fills the bar to 0.25.
		hpBar.fillAmount = currentHealth/maxHealth;

		// Holding the S key makes this enemy fire every frame, whatever its range or timer.
		if (Input.GetKey (KeyCode.S)) {
			Shot ();
		}
		if (currentHealth > 0) {
			
			nagent.SetDestination (toThisPos);

			if (Vector3.Distance (transform.position, toThisPos) < 30) {
				toThisPos = new Vector3 (pl.transform.position.x + Random.Range (-150, 150), pl.transform.position.y, pl.transform.position.z + Random.Range (-150, 150));
			}
		} else {
			star.SetActive (false);
			GetComponent<BoxCollider> ().enabled = false;
			// The agent is destroyed just below, so this check passes only on the first frame
			// after death and the "+money" popup is created once. Example: lvlEnemy 3 shows "+60".
			if (nagent != null) {
				GameObject moneyPls = Instantiate (moneyInfo);
				moneyPls.transform.SetParent (gc.wndWin.transform.parent, false);
				moneyPls.GetComponent<upMe> ().moneyText.text = "+" + (20 * lvlEnemy).ToString ();
			}
			
			Destroy (nagent);
			Destroy (GetComponent<SetTarg> ());
			Destroy (infoPanel);
			// Sinks at 1 unit per second until it drops below y −5.
			transform.position += Vector3.up * -Time.deltaTime;
			if (transform.position.y < -5) {
				gc.currentKill += 1;
				gc.moneyAmount += 20 * lvlEnemy;
				gc.SavePlayerPrefs ();
				Destroy (gameObject);
			}
		}

		// Fires only while afloat and between 100 and 700 units from the player, so it neither
		// shoots point-blank nor from far away.
		if (currentHealth > 0 && Vector3.Distance(transform.position, pl.transform.position) <= 700 && Vector3.Distance(transform.position, pl.transform.position) >= 100) {
			attackRate -= Time.deltaTime;
			if (attackRate <= 0) {
				Shot ();
				// With int arguments Random.Range(-1, 2) returns -1, 0 or 1, so the next shot
				// comes attackRateTimeMax ±1 seconds later.
				attackRate = attackRateTimeMax + Random.Range (-1, 2);
			}
		}

	}

	public void Shot(){
		for (int i = 0; i< art.Length; i++) {
			GameObject exObj;
			exObj = Instantiate (rocket, art[i].position, transform.rotation) as GameObject;
			// The target point is jittered up to 40 units on x and z around the player.
			aimTarget.transform.position = new Vector3 (pl.transform.position.x + Random.Range (-40, 40), pl.transform.position.y, pl.transform.position.z + Random.Range (-40, 40));
			exObj.GetComponent<rocketAi> ().aimPos = aimTarget.transform;
		}
	}


	void OnTriggerEnter(Collider coll){
		if(!vis && coll.gameObject.layer == 10) {
			Vector3 newPos = new Vector3(transform.position.x + Random.Range(-50, 50),transform.position.y, transform.position.z + Random.Range(-50, 50));
			// The clone runs its own Start and builds a new info panel, which is why this object's
			// panel is destroyed.
			GameObject newEnemy = (GameObject)Instantiate (gameObject, newPos, Quaternion.identity);
			newEnemy.GetComponent<enemyAI> ().currentHealth = currentHealth;
			Destroy (this.gameObject);
			Destroy (infoPanel);
			GetComponent<BoxCollider> ().enabled = false;

		}
	}

	void OnBecameInvisible() {
		vis = false;
	}
	void OnBecameVisible() {
		vis = true;
	}
	
}
