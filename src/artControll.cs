/*
 * Turns a gun toward the player's aim target and slides an aim marker along its local z toward
 * DistanceZ at 80 units per second. The marker is tinted red when it is within 100 units of the
 * gun and white otherwise. Shot spawns shotPart at shotPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class artControll : MonoBehaviour {
	public Transform aimTr;
	public float DistanceZ;
	private float currentDistance;
	private Vector3 posZ;
	private PlayerControl pl;
	public int MaxY;
	public int MinY;
	public Quaternion targetRotation;
	private Transform aimTarget;
	public int step;
	private float rotNow;
	public Transform shotPos;
	public GameObject shotPart;
	void Start () {
		pl = FindObjectOfType<PlayerControl> ();
		aimTarget = pl.aimTarget;
	}

	void Update () {
		targetRotation = Quaternion.LookRotation(aimTarget.position - transform.position);
		// Zeroing the x and z components of the look rotation drops most of its pitch and roll
		// before the slerp.
		targetRotation.x = 0;
		targetRotation.z = 0;
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, step * Time.deltaTime*2);

		// The ±1 dead band keeps currentDistance from swinging back and forth around DistanceZ.
		if (DistanceZ - currentDistance > 1) {
			currentDistance += Time.deltaTime*80;
		} else if (DistanceZ - currentDistance < -1) {
			currentDistance -= Time.deltaTime*80;
		}

		posZ = aimTr.localPosition;
		posZ.z = currentDistance;
		aimTr.localPosition = posZ;
		if (Vector3.Distance (transform.position, aimTr.position) <= 100) {
			aimTr.GetComponentInChildren<Image> ().color = Color.red;
		} else {
			aimTr.GetComponentInChildren<Image> ().color = Color.white;
		}
	}
	public void Shot(){
		Instantiate (shotPart, shotPos.position, shotPos.rotation);
	}
}
