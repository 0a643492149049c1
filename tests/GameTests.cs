using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	string prefs;

	/// <summary>Opens a scene as the program does, on its own saved settings and random seed.</summary>
	void Start(string scene, params (string key, int value)[] saved)
	{
		prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		File.WriteAllLines(prefs, saved.Select(p => p.key + "=" + p.value));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		UnityEngine.Random.InitState(7);
		Time.timeScale = 1;
		Host.Begin(scene);
	}

	int Saved(string key) => File.ReadAllLines(prefs).Select(l => l.Split('=')).Where(p => p[0] == key).Select(p => int.Parse(p[1])).Single();

	static void Do(params string[] commands) { foreach (string c in commands) Host.Do(c); }
	static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
	static GameObject Go(string name) => GameObject.Find(name);

	static string Output(Action run)
	{
		TextWriter was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	// Keeps the enemies out of range, so that their rockets stay out of a test.
	static void Calm()
	{
		enemyAI[] enemies = All<enemyAI>();
		for (int i = 0; i < enemies.Length; i++) Hold(enemies[i], new Vector3(3000 * (i + 1), 0, 0));
	}

	static void Hold(enemyAI enemy, Vector3 position)
	{
		enemy.GetComponent<SetTarg>().MaxSpeed = 0;
		enemy.GetComponent<NavMeshAgent>().velocity = Vector3.zero;
		enemy.transform.position = position;
	}

	[Fact]
	public void LoadingFillsTheBarThenOpensTheMenu()
	{
		Start("Loading");
		Do("wait 2");
		float fill = Go("ProgressBar").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0.01f, 0.99f);
		Assert.Equal("LOADING..." + (int)(100 * fill) + "%", Go("Progress").GetComponent<Text>().text);
		Do("wait 10");
		Assert.Equal("Menu", Host.scene);
	}

	[Fact]
	public void LevelMenuIsBuiltFromSavedStarsAndStartsALevel()
	{
		Start("Menu", ("levelStars1", 2), ("levelStars2", -1));
		MenuManager menu = Find<MenuManager>();
		Do("press MenuManager btnStart");
		Assert.True(menu.PopupLevels.activeSelf);
		Assert.Equal(new[] { true, true, false }, menu.LevelButtons[0].StarsOpened.Select(s => s.activeSelf));
		Assert.Equal("2", menu.LevelButtons[1].TextLevelNumber.text);
		Assert.Equal("", menu.LevelButtons[2].TextLevelNumber.text);
		Do("press btnLevel3 LoadLevel");
		Assert.Equal(0, PlayerPrefs.GetInt("levelCurrent"));
		Do("press btnLevel2 LoadLevel", "wait 0.04");
		Assert.Equal("Game", Host.scene);
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
	}

	[Fact]
	public void SoundChoiceIsSavedAndFollowedInTheGame()
	{
		Start("Menu");
		Do("press MenuManager btnSoundOnOff");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(Find<AudioListener>().enabled);
		Do("press MenuManager btnStart", "press btnLevel1 LoadLevel", "wait 0.04");
		Assert.False(Go("Main Camera").GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void GameManagerPausesWinsLosesAndMovesOn()
	{
		Start("Game", ("tutor", 1), ("levelCurrent", 2), ("levelMax", 6));
		GameManager gm = Find<GameManager>();
		Do("press GameManager ButtonPause true");
		Assert.True(gm.PopupPause.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Do("press GameManager ButtonPause false", "key P", "wait 0.04", "key W", "wait 0.04");
		Assert.False(gm.PopupPause.activeSelf);
		Assert.True(gm.PopupWin.activeSelf);
		Assert.Equal("50", gm.TextScores.text);
		Assert.Equal(new[] { true, false, false }, gm.StarsEnabled.Select(s => s.activeSelf));
		Assert.Equal(1, PlayerPrefs.GetInt("levelStars2"));
		Do("key L", "wait 0.04");
		Assert.True(gm.PopupLose.activeSelf);
		Do("press GameManager ButtonNextLevel", "wait 0.04");
		Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
		Assert.NotSame(gm, Find<GameManager>());
		Assert.Equal(1, Time.timeScale);
		gm = Find<GameManager>();
		Do("press GameManager ButtonPause true", "press GameManager ButtonRestart", "wait 0.04");
		Assert.NotSame(gm, Find<GameManager>());
		Assert.Equal(1, Time.timeScale);
		Do("press GameManager ButtonPause true", "press GameManager ButtonMainMenu", "wait 0.04");
		Assert.Equal("Menu", Host.scene);
	}

	[Fact]
	public void ShopSellsShipsInOrderAndSavesTheChoice()
	{
		Start("Menu", ("moneyAmount", 1000));
		ShopManager shop = Find<ShopManager>();
		Do("wait 0.04", "press Shop ChangeShip -1");
		Assert.Equal(0, shop.idShipSelected);
		Do("wait 0.04");
		Assert.NotNull(Go("Ship3"));
		Assert.Equal("750", shop.shipPrice.text);
		Assert.Equal("LOCKED", shop.btnShipBuyText.text);
		Assert.Equal(0, shop.idShipSelected);
		Do("press Shop ChangeShip 1", "press Shop ChangeShip 1", "wait 0.04");
		Assert.Equal("500", shop.shipPrice.text);
		Assert.Equal("BUY", shop.btnShipBuyText.text);
		Do("press Shop BuyShip");
		Assert.Equal("SELECTED", shop.btnShipBuyText.text);
		Assert.Equal(500, Saved("moneyAmount"));
		Assert.Equal(1, Saved("shipsCount"));
		Assert.Equal(1, Saved("sheepId"));
		Do("press Shop ChangeShip -1", "wait 0.04", "press Shop BuyShip");
		Assert.Equal(0, Saved("sheepId"));
		Assert.Equal(500, Saved("moneyAmount"));
		Host.Begin("Menu");
		Do("wait 0.04");
		Assert.Equal(0, Saved("sheepId"));
	}

	[Fact]
	public void ArtilleryUpgradeCostsMoreEachLevel()
	{
		Start("Menu", ("moneyAmount", 400), ("lvlUpgrade", 1));
		Do("wait 0.04", "press btnUpgrade(Clone) _Upgrade");
		Assert.Equal(new[] { "BOUGHT", "BOUGHT", "BOUGHT", "200" }, All<artilleryUpgrade>().Select(b => b.btnText.text));
		Assert.False(All<artilleryUpgrade>()[2].GetComponent<Button>().interactable);
		Assert.Equal(250, Saved("moneyAmount"));
		Assert.Equal(2, Saved("lvlUpgrade"));
	}

	[Fact]
	public void BattleStartsWithTutorialChosenShipAndEnemies()
	{
		Start("Game", ("sheepId", 1), ("lvlUpgrade", 2), ("missionLevel", 1));
		GameController gc = Find<GameController>();
		Assert.True(gc.wndTutor.activeSelf);
		Do("wait 0.04");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(4, All<enemyAI>().Length);
		Do("press GameController _TutorOK");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, Saved("tutor"));
		PlayerControl pc = Find<PlayerControl>();
		Assert.Equal("Ship2", pc.gameObject.name);
		Assert.Equal(50, pc.damageShip);
		Assert.Equal(138, pc.speedRocket);
	}

	[Fact]
	public void ShipSteersAimsAndFires()
	{
		Start("Game", ("tutor", 1));
		PlayerControl pc = Find<PlayerControl>();
		Do("wait 0.04");
		Calm();
		Do("slide SpeedLever 2", "wait 1.96");
		Assert.True(pc.speedInfo[3].GetComponent<Image>().enabled);
		Assert.False(pc.speedInfo[1].GetComponent<Image>().enabled);
		Assert.InRange(pc.speedShip, 1.9f, 2.1f);
		Assert.InRange(pc.transform.position.z, 1.5f, 2.5f);
		Do("press GameController _RotateMe 1", "wait 1", "press GameController _StopRotateMe");
		Assert.InRange(pc.transform.forward.x, -0.2f, -0.1f);
		Do("click 640 400", "wait 0.04");
		Assert.Equal(2, pc.aimTarget.position.y, 3);
		Do("wait 4", "press GameController _Attack", "wait 0.04", "press GameController _Attack");
		Assert.Equal(2, All<rocketAi>().Length);
		Assert.Equal(2, All<Destroyer>().Length);
		Assert.False(pc.btnFire.interactable);
	}

	[Fact]
	public void RocketsDamageEnemiesAndThePlayer()
	{
		Start("Game", ("tutor", 1));
		Do("wait 0.04");
		Calm();
		Do("wait 4");
		PlayerControl pc = Find<PlayerControl>();
		enemyAI[] enemies = All<enemyAI>();
		Hold(enemies[0], pc.rocketAim[0].GetComponent<artControll>().aimTr.position);
		enemies[0].maxHealth = 100;
		enemies[0].currentHealth = 100;
		Do("press GameController _Attack", "wait 6");
		Assert.Equal(100 - 2 * pc.damageShip, enemies[0].currentHealth);
		Assert.Contains(All<healthEnemy>(), h => h.barEnemy.GetComponent<Image>().fillAmount < 1);

		foreach (enemyAI e in enemies) Hold(e, pc.transform.position + new Vector3(0, 0, 150));
		Do("key S", "wait 0.04", "key S", "wait 0.04", "key S", "wait 2.2");
		Assert.True(pc.currentHealth < pc.maxHealth);
		Assert.True(pc.damageInfo.activeSelf);
	}

	[Fact]
	public void EnemiesComeFireAndPayWhenSunk()
	{
		Start("Game", ("tutor", 1), ("moneyAmount", 10));
		Do("wait 0.04");
		PlayerControl pc = Find<PlayerControl>();
		enemyAI e = All<enemyAI>()[0];
		float far = Vector3.Distance(e.transform.position, pc.transform.position);
		Do("wait 5");
		Assert.True(Vector3.Distance(e.transform.position, pc.transform.position) < far - 20);
		Hold(e, pc.transform.position + new Vector3(300, -5.23f, 0));
		Hold(All<enemyAI>()[1], new Vector3(0, 0, -1000));
		Do("wait 3.5");
		Assert.NotEmpty(All<rocketAi>());
		e.currentHealth = 0;
		Do("wait 0.04");
		Assert.Equal("+" + 20 * e.lvlEnemy, Find<upMe>().moneyText.text);
		int flying = All<rocketAi>().Length;
		e.attackRate = 0;
		Do("wait 0.04");
		Assert.True(All<rocketAi>().Length <= flying);
		Do("wait 6");
		Assert.Equal(1, Find<GameController>().currentKill);
		Assert.Equal(10 + 20 * e.lvlEnemy, Saved("moneyAmount"));
		Assert.False(Find<GameController>().wndWin.activeSelf);
	}

	[Fact]
	public void BattleEndsInLossReviveOutOfBoundsAndWin()
	{
		Start("Game", ("tutor", 1));
		GameController gc = Find<GameController>();
		PlayerControl pc = Find<PlayerControl>();
		Do("wait 0.04");
		pc.currentHealth = 0;
		Assert.Contains("ad shown", Output(() => Do("wait 0.1")));
		Assert.True(gc.wndLose.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Do("press GameController Return");
		Assert.Equal(pc.maxHealth / 2, pc.currentHealth);
		Assert.False(gc.wndLose.activeSelf);
		Assert.Equal(1, Time.timeScale);

		pc.transform.position = new Vector3(2000, 5.23f, 0);
		Do("wait 1");
		Assert.InRange(float.Parse(Go("Countdown").GetComponent<Text>().text), 3.8f, 4.1f);
		Do("wait 5");
		Assert.True(Find<centerOfWorld>().wndEnd.activeSelf);
		Assert.Equal(0, Time.timeScale);

		Do("press GameController _Replay", "wait 0.1");
		foreach (enemyAI e in All<enemyAI>()) e.currentHealth = 0;
		Do("wait 7");
		Assert.True(Find<GameController>().wndWin.activeSelf);
		Do("press GameController _NextLevel", "wait 0.1");
		Assert.Equal(1, Saved("missionLevel"));
		Assert.Equal(4, All<enemyAI>().Length);
	}

	[Fact]
	public void ScreenHelpersShowHideAndClearUp()
	{
		Start("Menu");
		Assert.Equal(-200 * (1280f / 720) / (4f / 3), Go("btnStart").transform.position.x, 2);
		Do("wait 0.04");
		Assert.Null(Go("btnBack"));
		Do("press MenuManager btnStart", "wait 0.04");
		Assert.NotNull(Go("btnBack"));
		Assert.NotNull(Go("btnHome"));

		Start("Game", ("tutor", 1));
		Do("wait 0.04");
		Calm();
		Do("wait 4", "press GameController _Attack", "wait 0.04");
		Assert.False(Go("btnLeft").GetComponent<Image>().enabled);
		Assert.Equal(new Vector3(120, 120, 1000), Go("btnLeft").GetComponent<BoxCollider>().size);
		All<enemyAI>()[0].currentHealth = 0;
		Do("wait 0.04", "press GameManager ButtonPause true", "wait 2.1");
		Assert.Null(Find<upMe>());
		Assert.Equal(2, All<Destroyer>().Length);
		Do("press GameManager ButtonPause false", "wait 6");
		Assert.Empty(All<Destroyer>());
		Assert.Empty(All<partTimer>());

		GameObject flash = Find<PlayerControl>().damageInfo;
		flash.SetActive(true);
		Do("wait 1");
		Assert.Equal(0.5f, flash.GetComponent<Image>().color.a, 1);
		Do("wait 1.1");
		Assert.False(flash.activeSelf);
	}

	[Fact]
	public void ImageEffectsSetTheirMaterialsAndBlitEachFrame()
	{
		Start("Game", ("tutor", 1));
		Find<SepiaToneEffect>().shader = null;
		Find<GrayscaleEffect>().rampOffset = 0.25f;
		Do("wait 0.04");
		Assert.False(Find<SepiaToneEffect>().enabled);
		var materials = new List<Material>();
		for (RenderTexture t = Go("Main Camera").GetComponent<Camera>().rendered; t.material != null; t = (RenderTexture)t.source) materials.Insert(0, t.material);
		Assert.Equal(5, materials.Count);
		Assert.Same(Find<ColorCorrectionEffect>().textureRamp, materials[0].GetTexture("_RampTex"));
		Assert.Equal(0.04f, materials[1].GetFloat("_Treshold"), 4);
		Assert.Equal(0.25f, materials[2].GetFloat("_RampOffset"));
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), materials[3].GetVector("_CenterRadius"));
		Assert.Equal(0.4f, materials[4].GetVector("_CenterRadius").z);
	}

	[Fact]
	public void StarsFollowTheScoreAndLevelsStopAtTheLast()
	{
		Start("Game", ("tutor", 1), ("levelCurrent", 6), ("levelMax", 6), ("levelStars6", 2));
		GameManager gm = Find<GameManager>();
		foreach ((int score, int stars) in new[] { (199, 1), (200, 2), (300, 3) })
		{
			gm.ScoresOnCurrentLevel = score;
			gm.Win();
			Assert.Equal(stars, gm.StarsEnabled.Count(s => s.activeSelf));
			Assert.Equal(3 - stars, gm.StarsDisabled.Count(s => s.activeSelf));
			Assert.Equal(Math.Max(2, stars), PlayerPrefs.GetInt("levelStars6"));
		}
		gm.ButtonNextLevel();
		Assert.Equal(6, PlayerPrefs.GetInt("levelCurrent"));
	}

	[Fact]
	public void ShopRefusesLockedOrDearShipsAndDearUpgrades()
	{
		Start("Menu", ("moneyAmount", 400));
		Do("wait 0.04");
		ShopManager shop = Find<ShopManager>();
		shop.BuyShip();
		Assert.Equal(400, shop.money);
		Assert.Equal(0, Saved("sheepId"));
		Do("press Shop ChangeShip 1", "wait 0.04");
		Assert.False(shop.btnShipBuy.interactable);
		shop.BuyShip();
		Assert.False(shop.boughtShips[1]);
		Do("press Shop ChangeShip 1", "wait 0.04");
		shop.money = 5000;
		shop.BuyShip();
		Assert.False(shop.boughtShips[2]);
		Assert.Equal(5000, shop.money);
		shop.money = 99;
		Do("press btnUpgrade(Clone) _Upgrade");
		Assert.Equal(0, shop.lvlUpgrade);
		Assert.Equal(99, shop.money);
	}

	[Fact]
	public void EnemiesHoldFireUnder100AndOver700Units()
	{
		Start("Game", ("tutor", 1));
		Do("wait 0.04");
		Vector3 ship = Find<PlayerControl>().transform.position;
		Hold(All<enemyAI>()[0], ship + new Vector3(95, 0, 0));
		Hold(All<enemyAI>()[1], ship + new Vector3(705, 0, 0));
		Do("wait 5");
		Assert.Empty(All<rocketAi>());
	}
}
