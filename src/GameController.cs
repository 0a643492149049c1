/*
 * Loads saved progress in Awake, activates and upgrades the chosen ship, and places every ship at
 * the start point; Start then spawns enemies near that ship's level. Update shows the win window
 * once kills reach the target. UI buttons forward to the active ship's PlayerControl, set
 * Time.timeScale and load scenes. The next-level paths also save progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	
	public int missionLevel;
	public int sheepId;
	public GameObject[] playerShips;
	public GameObject[] enemys;
	public Transform cam;
	private Vector3 randLocPos;
	public int moneyAmount;
	public int lvlUpgrade;
	private int needKill;
	public int currentKill;

	public GameObject wndWin;
	public GameObject wndLose;
	public Transform startPos;
	public GameObject reclama;
	public GameObject wndTutor;
	
	void Awake()
	{
		// A stored 0, which is also the default when the key was never saved, shows the tutorial
		// and freezes time until _TutorOK.
		if(PlayerPrefs.GetInt("tutor") == 0)
		{
			wndTutor.SetActive(true);
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
		moneyAmount = PlayerPrefs.GetInt("moneyAmount");
		sheepId = PlayerPrefs.GetInt("sheepId");
		missionLevel = PlayerPrefs.GetInt("missionLevel");
		lvlUpgrade = PlayerPrefs.GetInt("lvlUpgrade");
		playerShips[sheepId].SetActive(true);
		cam.parent = playerShips[sheepId].GetComponent<PlayerControl>().cam.transform;
		// Each upgrade level adds 10 damage and 4 rocket speed, so level 3 gives +30 and +12.
		playerShips[sheepId].GetComponent<PlayerControl>().damageShip += lvlUpgrade*10;
		playerShips[sheepId].GetComponent<PlayerControl>().speedRocket += lvlUpgrade*4;
		// The target grows by two per mission: level 0 needs 2 kills and level 3 needs 8.
		needKill = 2 + missionLevel*2;
		foreach(GameObject obj in playerShips)
		{
			obj.transform.position = startPos.position;
			obj.transform.rotation = startPos.rotation;
		}
	}
	
	// Use this for initialization
	void Start () {
		for(int i = 0; i < 2 + missionLevel*2; i++)
		{
			if(sheepId > 0)
			{
				// Integer Random.Range excludes its maximum, so ship 2 gets enemy level 1, 2 or 3.
				SpawnEnemy(Random.Range(sheepId-1,sheepId+2));
			}
			else
			{
				// Ship 0 has no lower level, so only enemy level 0 or 1 is picked.
				SpawnEnemy(Random.Range(sheepId,sheepId+2));
			}
		}
	}
	
	public void Return()
	{
		playerShips[sheepId].GetComponent<dethChecker>()._ReturnToLife();		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.P))
		{
			playerShips[sheepId].GetComponent<dethChecker>()._ReturnToLife();		
		}
		// This check runs every frame, so once the target is met, time stays at zero.
		if(currentKill >= needKill)
		{
			_PauseControl(0);
			wndWin.SetActive(true);
		}
	}
	
	public void SpawnEnemy(int enemyLvl)
	{
		// Offsets of up to 1500 on x and 1000 on z, kept at this object's height.
		randLocPos = new Vector3(transform.position.x+Random.Range(-1500,1500),transform.position.y, transform.position.z+Random.Range(-1000,1000));
		GameObject clone = Instantiate(enemys[enemyLvl], randLocPos, Quaternion.identity) as GameObject;
		clone.GetComponent<enemyAI>().currentHealth = clone.GetComponent<enemyAI>().maxHealth;
		clone.name = "enemyShip_Lvl_"+enemyLvl.ToString();
	}
	
	/// <summary>
	/// 0 pauses the game and 1 resumes it.
	/// </summary>
	public void _PauseControl(int scale)
	{
		Time.timeScale = scale;
	}
	
	public void _Attack()
	{
		playerShips[sheepId].GetComponent<PlayerControl>()._Attack();
	}
	
	public void _RotateMe(int side)
	{
		playerShips[sheepId].GetComponent<PlayerControl>()._RotateMe(side);
	}
	
	public void _StopRotateMe()
	{
		playerShips[sheepId].GetComponent<PlayerControl>()._StopRotateMe();
	}
	
	public void _Replay()
	{
		_PauseControl(1);
		Application.LoadLevel(1);
	}
	
	public void _ToMenu()
	{
		_PauseControl(1);
		Application.LoadLevel(0);
	}
	
	public void _NextLevel()
	{
		_PauseControl(1);
		// The mission is advanced and stored before the scene reloads, and Awake reads it back.
		missionLevel += 1;
		PlayerPrefs.SetInt("missionLevel",missionLevel);
		SavePlayerPrefs();
		Application.LoadLevel(1);
	}
	
	public void _ToMenuWithSave()
	{
		_PauseControl(1);
		missionLevel += 1;
		PlayerPrefs.SetInt("missionLevel",missionLevel);
		SavePlayerPrefs();
		Application.LoadLevel(0);
	}
	
	public void SavePlayerPrefs()
	{
		// missionLevel is set by the callers, and this Save writes it too.
		PlayerPrefs.SetInt("moneyAmount",moneyAmount);
		PlayerPrefs.Save();
	}
	
	public void _TutorOK()
	{
		PlayerPrefs.SetInt("tutor",1);
		wndTutor.SetActive(false);
		Time.timeScale = 1;
		PlayerPrefs.Save();
	}
}
