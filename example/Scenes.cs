/*
 * Builds the three scenes in code. Register adds each builder to SceneManager once. Each builder
 * calls Host.Loaded before making any button, because Btn records its wiring through Host.OnClick
 * and Loaded empties that record. The builders make objects with Go and its UI helpers, add the
 * game's components and fill their fields, and hand rockets, enemies, panels and popups to
 * Engine.Prefab. Ship and enemy stats set here grow with the object's index.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes from the scripts in src/, with every inspector field they use set; art,
/// sound and shaders are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set by the first Register, so a second Begin does not add the scenes again.
	/// </summary>
	static bool registered;

	/// <summary>Registers the scenes in build order: 0 Loading, 1 Game, 2 Menu.</summary>
	public static void Register()
	{
		if (registered) return;
		registered = true;
		SceneManager.Add("Loading", Loading);
		SceneManager.Add("Game", Game);
		SceneManager.Add("Menu", Menu);
	}

	/// <summary>
	/// Parts go to the GameObject constructor. SetParent with false keeps the new object's local
	/// transform values rather than its world ones. SetActive comes last, so an inactive window or
	/// ship is already hidden when its children are added.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true, params Type[] parts)
	{
		GameObject g = new GameObject(name, parts);
		if (parent) g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The RectTransform part is what makes Host.Show list the object.
	/// </summary>
	static GameObject Ui(string name, Transform parent, bool active = true) => Go(name, parent, active, typeof(RectTransform));

	static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text t = Ui(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Bar(string name, Transform parent)
	{
		Image i = Ui(name, parent).AddComponent<Image>();
		// Filled, so Host.Show prints its fill amount.
		i.type = Image.Type.Filled;
		return i;
	}

	/// <summary>
	/// Wiring is recorded only when a target is given. A button without one, like the level button,
	/// still gates presses on its own object through Host.Press's own-button check.
	/// </summary>
	static Button Btn(string name, Transform parent, Component target = null, string method = null)
	{
		GameObject g = Ui(name, parent);
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		if (target) Host.OnClick(b, target, method);
		return b;
	}

	static GameObject Window(Transform parent, string name, params (string name, Component target, string method)[] buttons)
	{
		// The window starts inactive and its buttons inherit that, so none of them is pressable
		// until the game shows the window.
		GameObject w = Ui(name, parent, false);
		Label("Title", w.transform, name);
		foreach (var b in buttons) Btn(b.name, w.transform, b.target, b.method);
		return w;
	}

	/// <summary>
	/// Three labels named name1 to name3, each showing mark.
	/// </summary>
	static GameObject[] Stars(string name, Transform parent, string mark) =>
		Enumerable.Range(1, 3).Select(i => Label(name + i, parent, mark).gameObject).ToArray();

	static void Loading()
	{
		Host.Loaded("Loading");
		Transform ui = Ui("Canvas", null).transform;
		FakeLoading loading = Go("Loader").AddComponent<FakeLoading>();
		loading.ProgressBar = Bar("ProgressBar", ui);
		loading.Progress = Label("Progress", ui);
	}

	static void Menu()
	{
		// Loaded comes first, so the wiring that Btn records below is not emptied afterwards.
		Host.Loaded("Menu");
		GameObject cam = Go("Main Camera", null, true, typeof(Camera), typeof(AudioListener));
		Transform ui = Ui("Canvas", null).transform;
		ui.gameObject.AddComponent<TGMenu>();
		// Only the main popup starts active; the levels and options popups start hidden.
		GameObject main = Ui("PopupMainMenu", ui), levels = Ui("PopupLevels", ui, false), options = Ui("PopupOptions", ui, false);
		MenuManager menu = Go("MenuManager").AddComponent<MenuManager>();
		menu.PopupMainMenu = main;
		menu.PopupLevels = levels;
		menu.PopupOptions = options;
		// Both loading texts start hidden.
		menu.TextLoading = Label("TextLoading", ui, "LOADING...", false).gameObject;
		menu.TextLoadingLevel = Label("TextLoadingLevel", ui, "LOADING...", false).gameObject;
		menu.CameraMain = cam.GetComponent<Camera>();
		menu.CameraAudioListener = cam.GetComponent<AudioListener>();
		// Start and quit sit 200 units either side of the centre and are also handed to Resizer
		// below.
		Button start = Btn("btnStart", main.transform, menu, "btnStart"), quit = Btn("btnQuit", main.transform, menu, "btnQuit");
		start.transform.localPosition = new Vector3(-200, 0, 0);
		quit.transform.localPosition = new Vector3(200, 0, 0);
		menu.ImageSoundButton = Btn("btnSound", main.transform, menu, "btnSoundOnOff").GetComponent<Image>();
		menu.SoundEnabled = new Sprite { name = "sound on" };
		menu.SoundDisabled = new Sprite { name = "sound off" };

		menu.PanelLevels = Ui("PanelLevels", levels.transform);
		// The one level button has no wiring. It is pressed by naming btnLevel1 itself, whose own
		// Button must be pressable.
		Button first = Btn("btnLevel1", menu.PanelLevels.transform);
		LevelButton level = first.gameObject.AddComponent<LevelButton>();
		level.LevelNumber = 1;
		level.TextLevelNumber = Label("Number", first.transform, "1");
		level.SpriteButtonOpened = new Sprite { name = "opened" };
		level.SpriteButtonLocked = new Sprite { name = "locked" };
		level.StarsOpened = Stars("Star", first.transform, "*");
		level.StarsLocked = Stars("NoStar", first.transform, "-");
		// The same button is also given to the menu as LevelButton.
		menu.LevelButton = first.gameObject;

		ShowHide showHide = ui.gameObject.AddComponent<ShowHide>();
		showHide.menu = new[] { levels, options };
		// Back and home start hidden.
		showHide.btn1 = Ui("btnBack", ui, false);
		showHide.btn2 = Ui("btnHome", ui, false);
		ui.gameObject.AddComponent<Resizer>().btn = new[] { start.gameObject, quit.gameObject };
		Shop(main.transform);
	}

	static void Shop(Transform parent)
	{
		GameObject shop = Ui("Shop", parent);
		ShopManager sm = shop.AddComponent<ShopManager>();
		sm.moneyText = Label("Money", shop.transform);
		GameObject list = Ui("UpgradeList", shop.transform);
		// The scrollbar and content both sit under UpgradeList inside the shop.
		sm.scrollSusla = list.AddComponent<Scrollbar>();
		sm.content = (RectTransform)Ui("Content", list.transform).transform;

		// Built with no parent and handed to Engine.Prefab; the shop gets it as btnUpgrade.
		Button up = Btn("btnUpgrade", null);
		artilleryUpgrade upgrade = up.gameObject.AddComponent<artilleryUpgrade>();
		upgrade.btnColor = new[] { Color.white, new Color(0.8f, 0.9f, 1) };
		upgrade.btnText = Label("Price", up.transform);
		upgrade.nameText = Label("Name", up.transform);
		upgrade.btnArtillery = Ui("Icon", up.transform).AddComponent<Image>();
		Engine.Prefab(up.gameObject);
		sm.btnUpgrade = up.gameObject;

		// Three sprites, three ship labels and three bought flags, all starting false, line up by
		// index.
		sm.shipSprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "ship " + i }).ToArray();
		sm.shipObj = Enumerable.Range(1, 3).Select(i => Label("Ship" + i, shop.transform, "SHIP " + i).gameObject).ToArray();
		sm.boughtShips = new bool[3];
		sm.shipImage = Ui("ShipImage", shop.transform).AddComponent<Image>();
		sm.shipPrice = Label("Price", shop.transform);
		// Buying goes through btnShipBuy, so "press Shop BuyShip" needs that button pressable.
		sm.btnShipBuy = Btn("btnShipBuy", shop.transform, sm, "BuyShip");
		sm.btnShipBuyText = Label("BuyText", sm.btnShipBuy.transform);
		// Previous and next both call ChangeShip, so "press Shop ChangeShip ARG" is allowed while
		// either of them is pressable.
		Btn("btnPrev", shop.transform, sm, "ChangeShip");
		Btn("btnNext", shop.transform, sm, "ChangeShip");
	}

	/// <summary>
	/// Each rocket gets a Trail child whose partTimer holds the trail's own ParticleSystem;
	/// rocketAi detaches that child when it explodes.
	/// </summary>
	static GameObject Rocket(string name, float speed, int damage)
	{
		GameObject r = Go(name);
		rocketAi ai = r.AddComponent<rocketAi>();
		ai.speed = speed;
		ai.damage = damage;
		GameObject trail = Go("Trail", r.transform, true, typeof(ParticleSystem));
		trail.AddComponent<partTimer>().steam = trail.GetComponent<ParticleSystem>();
		Engine.Prefab(r);
		return r;
	}

	static void Game()
	{
		Host.Loaded("Game");
		GameObject water = Go("Water", null, true, typeof(BoxCollider));
		water.layer = 4;
		// Size 1 with centre -0.5 puts the water box from y -1 to 0. Its top is the surface at y
		// 0, and it reaches 20000 units out each way.
		water.GetComponent<BoxCollider>().size = new Vector3(40000, 1, 40000);
		water.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
		GameObject rocks = Go("Rocks", null, true, typeof(BoxCollider));
		rocks.layer = 10;
		// The rocks box spans x 800 to 1000, y -20 to 20 and z 500 to 700.
		rocks.transform.position = new Vector3(900, 0, 600);
		rocks.GetComponent<BoxCollider>().size = new Vector3(200, 40, 200);

		GameObject cam = Go("Main Camera", null, true, typeof(Camera), typeof(AudioListener));
		cam.transform.position = new Vector3(0, 60, -90);
		Texture ramp = new Texture { name = "ramp" };
		cam.AddComponent<ColorCorrectionEffect>().textureRamp = ramp;
		cam.AddComponent<EdgeDetectEffect>();
		cam.AddComponent<GrayscaleEffect>().textureRamp = ramp;
		cam.AddComponent<SepiaToneEffect>();
		cam.AddComponent<TwirlEffect>();
		cam.AddComponent<VortexEffect>();
		// Every effect on the camera gets a shader named after its type, for example
		// "TwirlEffect".
		foreach (ImageEffectBase effect in cam.GetComponents<ImageEffectBase>()) effect.shader = new Shader { name = effect.GetType().Name };

		GameObject aim = Go("AimTarget");
		// The aim marker starts 300 ahead of the start position and 2 above its 5.23.
		aim.transform.position = new Vector3(0, 7.23f, 300);
		Ui("AimImage", aim.transform).AddComponent<Image>();
		Go("ClickSound", null, true, typeof(AudioSource));

		GameController gc = Go("GameController").AddComponent<GameController>();
		gc.cam = cam.transform;
		gc.startPos = Go("StartPos").transform;
		gc.startPos.position = new Vector3(0, 5.23f, 0);
		gc.reclama = Go("reclama", null, true, typeof(GBNHZshow));

		Transform hud = Ui("HUD", null).transform;
		hud.position = new Vector3(0, -10000, 0);
		Slider lever = Ui("SpeedLever", hud).AddComponent<Slider>(), shown = Ui("SpeedShown", hud).AddComponent<Slider>();
		// Range(-1, 5) gives -1 to 3, making objects Speed-1 to Speed3 labelled R, 0, 1, 2 and 3.
		GameObject[] speedInfo = Enumerable.Range(-1, 5).Select(v =>
		{
			GameObject g = Ui("Speed" + v, hud);
			g.AddComponent<Image>();
			Label("Text", g.transform, v < 0 ? "R" : v.ToString());
			return g;
		}).ToArray();
		// The ship is looked up when the slider moves, so the handler reaches whichever
		// PlayerControl FindObjectOfType returns then, not one fixed here.
		Host.OnChange(lever, () => UnityEngine.Object.FindObjectOfType<PlayerControl>()._leverChange());
		Button fire = Btn("btnFire", hud, gc, "_Attack");
		Image reload = Bar("FireReload", fire.transform);
		foreach (string side in new[] { "btnLeft", "btnRight" })
		{
			Button turn = Btn(side, hud, gc, "_RotateMe");
			// Each turn button carries two wirings, start and stop, so both methods are pressable
			// through it.
			Host.OnClick(turn, gc, "_StopRotateMe");
			((RectTransform)turn.transform).sizeDelta = new Vector2(120, 120);
			turn.gameObject.AddComponent<aimBlock>();
		}
		Image health = Bar("HealthBar", hud);
		Text speedText = Label("SpeedText", hud);
		Image tint = Ui("DamageTint", hud).AddComponent<Image>();
		// Damage info starts hidden. rocketAi turns it on when the player's ship is hit, and
		// damageView gets the tint image.
		GameObject damage = Ui("DamageInfo", hud, false);
		damage.AddComponent<Image>();
		damage.AddComponent<damageView>().chk = tint;
		Ui("EnemyInfos", hud).AddComponent<infoEnemy>();

		// The lose window is also handed to every ship's dethChecker below.
		gc.wndWin = Window(hud, "wndWin", ("btnNext", gc, "_NextLevel"), ("btnMenu", gc, "_ToMenuWithSave"));
		gc.wndLose = Window(hud, "wndLose", ("btnRevive", gc, "Return"), ("btnReplay", gc, "_Replay"), ("btnMenu", gc, "_ToMenu"));
		gc.wndTutor = Window(hud, "wndTutor", ("btnOK", gc, "_TutorOK"));
		// The end window is not kept by the controller; centerOfWorld gets it as wndEnd.
		GameObject end = Window(hud, "wndEnd", ("btnReplay", gc, "_Replay"), ("btnMenu", gc, "_ToMenu"));

		GameManager gm = Go("GameManager").AddComponent<GameManager>();
		Btn("btnPause", hud, gm, "ButtonPause");
		// Resume and the pause button both call ButtonPause.
		gm.PopupPause = Window(hud, "PopupPause", ("btnResume", gm, "ButtonPause"), ("btnRestart", gm, "ButtonRestart"), ("btnMainMenu", gm, "ButtonMainMenu"));
		gm.PopupWin = Window(hud, "PopupWin", ("btnNextLevel", gm, "ButtonNextLevel"), ("btnMainMenu", gm, "ButtonMainMenu"));
		gm.StarsEnabled = Stars("Star", gm.PopupWin.transform, "*");
		gm.StarsDisabled = Stars("NoStar", gm.PopupWin.transform, "-");
		gm.PopupLose = Window(hud, "PopupLose", ("btnRestart", gm, "ButtonRestart"), ("btnMainMenu", gm, "ButtonMainMenu"));
		gm.PopupShop = Window(hud, "PopupShop", ("btnMore", gm, "OpenGameURL"));
		gm.TextScores = Label("Scores", hud);
		gm.CameraMain = cam.GetComponent<Camera>();
		gm.CameraAudioListener = cam.GetComponent<AudioListener>();

		centerOfWorld world = Go("CenterOfWorld").AddComponent<centerOfWorld>();
		world.rocketKiller = Go("RocketKiller");
		world.errorMassage = Ui("OutOfBounds", hud, false);
		world.errorText = Label("Countdown", world.errorMassage.transform);
		world.timeWthenEndWillCome = 5;
		world.pricel = aim.transform;
		world.wndEnd = end;

		GameObject flash = Go("MuzzleFlash", null, true, typeof(ParticleSystem));
		// The muzzle flash has a Destroyer Life of 0.5 and is shared by every gun as shotPart.
		flash.AddComponent<Destroyer>().Life = 0.5f;
		Engine.Prefab(flash);
		// The player's rocket has damage 0. rocketAi takes the damage dealt to enemies from the
		// ship's damageShip and uses the rocket's own damage only against the player's ship within
		// radius, so the player's shots do not hurt the player.
		GameObject rocket = Rocket("Rocket", 60, 0);
		gc.playerShips = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Ships start inactive. Names count from 1 and playerShips indices from 0.
			GameObject ship = Go("Ship" + (i + 1), null, false, typeof(Rigidbody), typeof(AudioSource));
			PlayerControl pc = ship.AddComponent<PlayerControl>();
			// Stats grow with i: Ship1 has 100 health, damage 20 and rocket speed 120; Ship3 has
			// 200, 40 and 140.
			pc.maxHealth = 100 + 50 * i;
			pc.damageShip = 20 + 10 * i;
			pc.speedRocket = 120 + 10 * i;
			pc.reloadTime = 3;
			pc.speedRotateShip = 0.2f;
			pc.minDistance = 100;
			pc.maxDistance = 700;
			pc.speedSlider = lever;
			pc.speedSliderTrue = shown;
			pc.speedInfo = speedInfo;
			pc.btnFire = fire;
			pc.imFire = reload;
			pc.barHealth = health;
			pc.speedText = speedText;
			pc.damageInfo = damage;
			pc.partForw = Go("WakeForward", ship.transform, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			pc.partBack = Go("WakeBack", ship.transform, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			GameObject view = Go("ShipCamera", ship.transform, true, typeof(Camera));
			// The ship camera sits 50 up and 80 behind, pitched down 15 degrees; Host.Show
			// projects enemies through it.
			view.transform.localPosition = new Vector3(0, 50, -80);
			view.transform.localRotation = Quaternion.Euler(15, 0, 0);
			pc.cam = view.GetComponent<Camera>();
			pc.aimTarget = aim.transform;
			pc.rocket = rocket;
			pc.soundManager = ship.GetComponent<AudioSource>();
			pc.soundsArray = new[] { new AudioClip { name = "shot" } };
			pc.rocketAim = new Transform[2];
			for (int g = 0; g < 2; g++)
			{
				GameObject gun = Go("Gun" + (g + 1), ship.transform);
				// Gun1 is 10 ahead and Gun2 10 behind, both 3 up; each muzzle is 4 further
				// forward.
				gun.transform.localPosition = new Vector3(0, 3, g == 0 ? 10 : -10);
				artControll art = gun.AddComponent<artControll>();
				art.step = 2;
				art.aimTr = Go("Aim", gun.transform).transform;
				Ui("AimImage", art.aimTr).AddComponent<Image>();
				art.shotPos = Go("Muzzle", gun.transform).transform;
				art.shotPos.localPosition = new Vector3(0, 0, 4);
				art.shotPart = flash;
				pc.rocketAim[g] = gun.transform;
			}
			// weapons and rocketAim share the one array of gun transforms.
			pc.weapons = pc.rocketAim;
			ship.AddComponent<dethChecker>().wndLose = gc.wndLose;
			gc.playerShips[i] = ship;
		}

		GameObject info = Ui("EnemyInfo", null);
		// Each enemy gets this panel as eInfo, and healthEnemy's bar is the filled EnemyBar.
		info.AddComponent<healthEnemy>().barEnemy = Bar("EnemyBar", info.transform).gameObject;
		Engine.Prefab(info);
		GameObject money = Ui("MoneyPopup", null);
		money.AddComponent<upMe>().moneyText = Label("Money", money.transform);
		Destroyer fade = money.AddComponent<Destroyer>();
		fade.Life = 2;
		fade.IsUnscaledTimer = true;
		Engine.Prefab(money);
		// Enemy rockets fly at 80 and do 5 to the player's ship within radius.
		GameObject enemyRocket = Rocket("EnemyRocket", 80, 5);
		gc.enemys = new GameObject[4];
		// Level l from 1 to 4 sets the stats: Enemy1 has 40 health and speed 15, Enemy4 has 160
		// and 30. gc.enemys holds each one at l - 1.
		for (int l = 1; l <= 4; l++)
		{
			GameObject e = Go("Enemy" + l, null, true, typeof(NavMeshAgent), typeof(BoxCollider));
			// A 10 by 10 by 40 box, the enemy's only collider for Physics.Raycast.
			e.GetComponent<BoxCollider>().size = new Vector3(10, 10, 40);
			enemyAI ai = e.AddComponent<enemyAI>();
			ai.lvlEnemy = l;
			ai.maxHealth = 40 * l;
			ai.rocket = enemyRocket;
			ai.aimTarget = Go("EnemyAim", e.transform);
			// Both gun points have no offset and sit at the enemy's centre.
			ai.art = new[] { Go("Gun1", e.transform).transform, Go("Gun2", e.transform).transform };
			ai.eInfo = info;
			ai.attackRateTimeMax = 4;
			ai.star = Go("Star", e.transform);
			ai.moneyInfo = money;
			SetTarg steer = e.AddComponent<SetTarg>();
			steer.MaxSpeed = 10 + 5 * l;
			steer.Turning = 20;
			Engine.Prefab(e);
			gc.enemys[l - 1] = e;
		}
	}
}
