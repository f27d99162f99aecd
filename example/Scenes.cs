/*
 * Builds every scene in code as a tree of GameObjects and wires each component's fields by hand.
 * Register gives EngineHost.RegisterScene a name and a builder delegate for each scene. The
 * tutorial, the ten level scenes and the survival scene all share one Arena builder, which takes a
 * wave count and two flags. Small helpers create and parent objects: Shape adds a renderer, and
 * Button adds a collider and a BoolButton that sends a message string to a target. Objects under
 * an inactive "Prefabs" root are templates that the scene's components receive as references.
 */
using UnityEngine;

/// <summary>
/// Every scene the game loads, built in code as the scene would hold it. Art is blank.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Registers each scene name with its builder. Each level scene "scN" builds an arena with N+1
	/// waves, so "sc3" gives Arena(4, false, false).
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("Boot", Boot);
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("intro", Intro);
		EngineHost.RegisterScene("tutorial", () => Arena(0, false, true));
		for (int n = 1; n <= 10; n++)
		{
			// Each lambda must capture its own copy of the level. If it captured the loop variable
			// n, every lambda would see 11 after the loop, and every level scene would get 12
			// waves.
			int level = n;
			EngineHost.RegisterScene("sc" + level, () => Arena(level + 1, false, false));
		}
		// Survival passes 2, but Arena sizes the wave array to 2 for survival whatever the count.
		EngineHost.RegisterScene("Surv", () => Arena(2, true, false));
		EngineHost.RegisterScene("FinalScore", FinalScore);
		EngineHost.RegisterScene("Leaderboard", Leaderboard);
	}

	// ---------------------------------------------------------------- helpers

	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// The position is set after parenting, so it is relative to the parent. With a null parent
		// the object is a root object, and this is its world position.
		go.transform.localPosition = new Vector3(x, y, z);
		// The object is deactivated last, after it is parented and placed.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Creates a visible block. Its z is always 0, and width scales only the x axis. The
	/// MeshRenderer added here is the Renderer that Map later reads back as each level button's
	/// image.
	/// </summary>
	static GameObject Shape(string name, GameObject parent, float x = 0, float y = 0, float width = 1, bool active = true)
	{
		GameObject go = Obj(name, parent, x, y, 0, active);
		go.AddComponent<MeshRenderer>();
		go.transform.localScale = new Vector3(width, 1, 1);
		return go;
	}

	/// <summary>
	/// Creates a TextMesh on a new object. The caller keeps the mesh and reaches the object through
	/// .gameObject when a field needs a GameObject.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0, bool active = true)
	{
		TextMesh mesh = Obj(name, parent, x, y, 0, active).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Creates a tappable unit block. On OnMouseUpAsButton the BoolButton sends message to target,
	/// and SendMessage then calls the method of that name on every component of the target. The
	/// target need not be the button itself: panels often send to their parent menu.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string message, float x = 0, float y = 0)
	{
		GameObject go = Shape(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		BoolButton button = go.AddComponent<BoolButton>();
		button.target = target;
		button.message = message;
		return go;
	}

	/// <summary>
	/// Returns the same object, so a call can wrap Button or Shape inline.
	/// </summary>
	static GameObject Float(GameObject go, UIFloatingElement.UIFloatSide side)
	{
		go.AddComponent<UIFloatingElement>().side = side;
		return go;
	}

	/// <summary>
	/// Places a root camera at z = -10, so it looks along +z at the z = 0 plane where this file
	/// puts objects. Shell projects taps through the first orthographic camera, which is why these
	/// cameras default to orthographic.
	/// </summary>
	static Camera Camera(string name, float y, bool orthographic = true)
	{
		Camera cam = Obj(name, null, 0, y, -10).AddComponent<Camera>();
		cam.orthographic = orthographic;
		return cam;
	}

	/// <summary>
	/// The root is inactive, so its children stay inactive in the hierarchy even though each child
	/// is itself active. They then work only as templates.
	/// </summary>
	static GameObject Prefabs()
	{
		return Obj("Prefabs", null, 0, 0, 0, false);
	}

	/// <summary>
	/// Creates an empty texture that has only a name. Texture content is left empty.
	/// </summary>
	static Texture2D Texture(string name)
	{
		return new Texture2D { name = name };
	}

	/// <summary>
	/// Creates an empty clip that has only a name, the same way as Texture.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// ---------------------------------------------------------------- Boot

	static void Boot()
	{
		// The boot scene holds the loader with its progress text, persistent music, the ad, rating
		// and shop managers, and the rewarded-video setup.
		Camera("BootCamera", 0);
		GameObject loader = Obj("Loader", null);
		// The loading text sits as a child of the loader at y = -3 and starts empty.
		loader.AddComponent<Loader>().loading = Text("Loading", loader, "", 0, -3);

		GameObject music = Obj("Music", null);
		music.AddComponent<AudioSource>().clip = Clip("menu music");
		music.AddComponent<NoDestroyControl>();

		Obj("AdManager", null).AddComponent<AdManager>();
		Obj("GameRater", null).AddComponent<GameRater>();
		Obj("ShopManager", null).AddComponent<ShopManager>();

		GameObject prefabs = Prefabs();
		// The no-videos popup lives under the inactive Prefabs root. Its Close button sends
		// "Close" to the popup itself.
		GameObject popup = Obj("NoVideosPopup", prefabs);
		popup.AddComponent<NoVideosPopup>();
		Text("NoVideosText", popup, "No videos available.\nPlease try again later.");
		Button("Close", popup, popup, "Close", 0, -2);

		GameObject adColony = Obj("AdColonyController", null);
		// The settings object is a child of the AdColonyController object, and it carries one zone
		// name for each reward kind.
		MainSettings settings = Obj("AdColonySettings", adColony).AddComponent<MainSettings>();
		settings.version = "1.0";
		settings.Android_appId = "app-android";
		settings.Android_v4vcId_weapon = "zone-weapon";
		settings.Android_v4vcId_grenade = "zone-grenade";
		settings.Android_v4vcId_health = "zone-health";
		settings.Android_v4vcId_armor = "zone-armor";
		// A hidden blocking shape, 20 units wide, is kept as a template under Prefabs.
		settings.lockObj = Shape("VideoLock", prefabs, 0, 0, 20);
		settings.noVideosObj = popup;
		AdColonyController controller = adColony.AddComponent<AdColonyController>();
		// All four reward slots point to the same settings instance, so weapon, grenade, health
		// and armour share one app id and one zone list.
		controller.weapon = controller.grenade = controller.health = controller.armor = settings;
	}

	// ---------------------------------------------------------------- MainMenu

	static void MainMenu()
	{
		// This camera is also handed to the header's Autosize and to each settings slider's
		// MoveButton.
		Camera cam = Camera("MenuCamera", 0);
		GameObject menu = Obj("Menu", null);
		menu.AddComponent<AudioSource>();
		MenuController mc = menu.AddComponent<MenuController>();
		mc.menuSound = Clip("click");

		// The main panel starts active. Every other panel is created inactive, so the main panel
		// is what first shows.
		mc.mainMenu = Obj("MainPanel", menu);
		Autosize header = Shape("HeaderBar", mc.mainMenu, 0, 4).AddComponent<Autosize>();
		header.camera = cam;
		header.margin = 40;
		// Play, Settings and Leaderboards send their messages to the menu object, where
		// MenuController receives them.
		Button("Play", mc.mainMenu, menu, "MainMenuPlay", 0, 1);
		Button("Settings", mc.mainMenu, menu, "OpenSettings", 0, -0.5f);
		Button("Leaderboards", mc.mainMenu, menu, "OpenLeaderboards", 0, -2);

		// The exit popup sits at z = -1, nearer the camera at z = -10 than panels at z = 0. It
		// starts hidden.
		mc.Exitpop = Obj("ExitPopup", menu, 0, 0, -1, false);
		mc.Exitpop.AddComponent<CenterWidget>();
		// The popup's three panes sit at x = -4, 0 and 4.
		mc.Exitpop.AddComponent<PopUpController>().panes = new[] { Shape("ExitPaneLeft", mc.Exitpop, -4), Shape("ExitPaneMiddle", mc.Exitpop), Shape("ExitPaneRight", mc.Exitpop, 4) };
		Text("ExitText", mc.Exitpop, "Do you really want to exit?", 0, 1);
		Button("Exit", mc.Exitpop, menu, "Exit", -2, -1);
		Button("Cancel", mc.Exitpop, menu, "ExitWindowClose", 2, -1);

		// The weapon and genetic windows differ only in window type, slot labels and the messages
		// their Next and Back buttons send.
		mc.weaponMenu = SlotWindow("WeaponPanel", menu, SettingWindowController.WindowType.weaponWindow, "Weapon", "Grenade", "WeaponPanePlay", "WeaponPaneBack");
		mc.geneticMenu = SlotWindow("GeneticPanel", menu, SettingWindowController.WindowType.geneticWindow, "Health", "Armor", "GeneticPanePlay", "GeneticPaneBack");

		mc.modesMenu = Obj("ModesPanel", menu, 0, 0, 0, false);
		ModesMenuController modes = mc.modesMenu.AddComponent<ModesMenuController>();
		modes.selectedColor = Color.green;
		modes.notSelectedColor = Color.white;
		modes.lockedColor = Color.gray;
		// The mode buttons send to the modes panel itself, so ModesMenuController handles them.
		// Next and Back go to the menu.
		modes.normalButtonObjects = new[] { Button("Normal", mc.modesMenu, mc.modesMenu, "SetNormalMode", -3, 1) };
		modes.survivalButtonObjects = new[] { Button("Survival", mc.modesMenu, mc.modesMenu, "SetSurvivalMode", 3, 1) };
		modes.lockText = Text("SurvivalLock", mc.modesMenu, "Complete level 4 to unlock", 3, 0).gameObject;
		Button("Next", mc.modesMenu, menu, "ModesPanePlay", 6, -4);
		Button("Back", mc.modesMenu, menu, "ModesPaneBack", -6, -4);

		mc.settings = Obj("SettingsPanel", menu, 0, 0, 0, false);
		SettingsController sc = mc.settings.AddComponent<SettingsController>();
		// The panel holds three aim buttons at x = -3, 0 and 3, each sending ChooseAim1,
		// ChooseAim2 or ChooseAim3 to the settings panel.
		sc.buttons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			sc.buttons[i] = Button("Aim" + (i + 1), mc.settings, mc.settings, "ChooseAim" + (i + 1), -3 + 3 * i, 3);
			WeaponButtonController aim = sc.buttons[i].AddComponent<WeaponButtonController>();
			// Aim buttons have no price labels, only a hidden "SELECTED" mark below them.
			aim.priceObjects = new GameObject[0];
			aim.selectedObject = Text("Aim" + (i + 1) + "Mark", sc.buttons[i], "SELECTED", 0, -0.7f, false).gameObject;
		}
		// The three sliders stack at y = 1.5, 0 and -1.5, and each uses its own setting mode.
		Slider("Sound", mc.settings, cam, SliderController.SettingMode.sound, 1.5f);
		Slider("Music", mc.settings, cam, SliderController.SettingMode.music, 0);
		Slider("Quality", mc.settings, cam, SliderController.SettingMode.quality, -1.5f);
		sc.loggedText = Text("LoggedText", mc.settings, "NOT LOGGED IN", -3, -3);
		Button("LogIn", mc.settings, mc.settings, "LogIn", 2, -3);
		Button("Back", mc.settings, menu, "ExitSettings", -6, -4);

		// Passing menu as the second argument makes Map add a Back button that returns to the
		// menu.
		mc.map = Map(menu, menu);

		// The leaderboard window sits at z = -1 and starts hidden. Its OK button sends
		// ButtonPressed to the window itself.
		mc.leaderBoardWindow = Obj("LeaderboardWindow", menu, 0, 0, -1, false);
		LeaderBoardWindow window = mc.leaderBoardWindow.AddComponent<LeaderBoardWindow>();
		window.text = Text("LeaderboardWindowText", mc.leaderBoardWindow, "", 0, 1);
		window.button = Button("WindowButton", mc.leaderBoardWindow, mc.leaderBoardWindow, "ButtonPressed", 0, -1);
		Text("WindowButtonText", window.button, "OK");

		// The lock shape is 20 units wide and starts hidden.
		mc.lockObject = Shape("MenuLock", menu, 0, 0, 20, false);
		mc.loadingText = Text("LoadingText", menu, "", 0, -4);
	}

	/// <summary>
	/// Builds a two-by-two grid of upgrade slots: top row at y = 2, bottom row at y = -1, the "II"
	/// slot at x = -2 and the "III" slot at x = 2. With "Weapon" the slots are named WeaponII and
	/// WeaponIII. Slot taps send Buy2ndTop and similar messages to the panel's
	/// SettingWindowController. Next and Back send to the menu.
	/// </summary>
	static GameObject SlotWindow(string name, GameObject menu, SettingWindowController.WindowType type, string top, string bottom, string next, string back)
	{
		GameObject panel = Obj(name, menu, 0, 0, 0, false);
		SettingWindowController window = panel.AddComponent<SettingWindowController>();
		window.windowType = type;
		window.topButtons = new[] { Slot(top + "II", panel, "Buy2ndTop", "VIDEO", -2, 2), Slot(top + "III", panel, "Buy3rdTop", "", 2, 2) };
		window.bottomButtons = new[] { Slot(bottom + "II", panel, "Buy2ndBottom", "VIDEO", -2, -1), Slot(bottom + "III", panel, "Buy3rdBottom", "", 2, -1) };
		// The buy controllers come from index 1, the "III" slot of each row.
		window.topBuyButtonControllers = window.topButtons[1].GetComponent<WeaponButtonController>();
		window.bottomButtonControllers = window.bottomButtons[1].GetComponent<WeaponButtonController>();
		// The timer texts sit under the "II" slots, one unit below each row, and start hidden.
		window.timeTop = Text(top + "Time", panel, "", -2, 1, false);
		window.timeBottom = Text(bottom + "Time", panel, "", -2, -2, false);
		Button("Next", panel, menu, next, 6, -4);
		Button("Back", panel, menu, back, -6, -4);
		return panel;
	}

	/// <summary>
	/// Creates an upgrade button whose price text shows the given label, for example "VIDEO", just
	/// below it. A hidden "UNLOCKED" mark sits above and to the right.
	/// </summary>
	static GameObject Slot(string name, GameObject panel, string message, string label, float x, float y)
	{
		GameObject button = Button(name, panel, panel, message, x, y);
		WeaponButtonController slot = button.AddComponent<WeaponButtonController>();
		slot.priceObjects = new[] { Text(name + "Price", button, label, 0, -0.5f).gameObject };
		slot.selectedObject = Text(name + "Mark", button, "UNLOCKED", 0.5f, 0.5f, false).gameObject;
		return button;
	}

	static void Slider(string name, GameObject panel, Camera cam, SliderController.SettingMode mode, float y)
	{
		GameObject root = Obj(name + "Slider", panel, 0, y);
		SliderController slider = root.AddComponent<SliderController>();
		slider.settingMode = mode;
		slider.line = Shape(name + "Line", root, 0, 0, 4);
		slider.panes = new[] { Shape(name + "Left", root, -2), Shape(name + "Middle", root), Shape(name + "Right", root, 2) };
		slider.slider = Shape(name + "Knob", root);
		slider.slider.AddComponent<BoxCollider>();
		MoveButton knob = slider.slider.AddComponent<MoveButton>();
		knob.camera = cam;
		knob.controller = slider;
	}

	/// <summary>
	/// Creates a level map at z = -0.5 that starts hidden. Its ten level buttons run along y = 2
	/// from x = -7 for Level1 to x = 6.5 for Level10, in steps of 1.5. Every level button sends the
	/// same SetLevel message to the map. BoolButton.tapedObject records which button was tapped.
	/// </summary>
	static GameObject Map(GameObject parent, GameObject menu)
	{
		GameObject map = Obj("Map", parent, 0, 0, -0.5f, false);
		MapController mc = map.AddComponent<MapController>();
		mc.levels = new LevelController[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject button = Button("Level" + (i + 1), map, map, "SetLevel", -7 + 1.5f * i, 2);
			LevelController level = mc.levels[i] = button.AddComponent<LevelController>();
			// Each level gets an empty points list and two named textures.
			level.poitns = new GameObject[0];
			level.image = button.GetComponent<Renderer>();
			level.levelComplited = Texture("level open");
			level.levelNotCoplited = Texture("level grey");
			level.selection = Text("Level" + (i + 1) + "Selected", button, "SELECTED", 0, -0.7f, false).gameObject;
		}
		mc.headerText = Text("MapHeader", map, "", -4, 0);
		mc.levelText = Text("MapText", map, "", 2, 0);
		mc.loadingText = Text("MapLoading", map, "", 0, -3);
		mc.lockObject = Shape("MapLock", map, 0, 0, 20, false);
		Button("Play", map, map, "Play", 6, -4);
		// Arena passes a null menu, so the in-game map has Play but no Back.
		if (menu != null)
			Button("Back", map, menu, "MapBack", -6, -4);
		return map;
	}

	// ---------------------------------------------------------------- levels, survival, tutorial

	static GameObject Bug(string name, GameObject parent, int hp, int score, float x, float z, bool active = true)
	{
		// Creates an enemy. The root carries the "Enemy" tag, the motor with a top forward speed
		// of 4, and the AI. Status sits on the child "Body" rather than on the root. Callers
		// therefore reach it with GetComponentInChildren, and RootBody points back to the root.
		GameObject bug = Obj(name, parent, x, 0, z, active);
		bug.tag = "Enemy";
		bug.AddComponent<Animation>();
		bug.AddComponent<CharacterMotor>().movement.maxForwardSpeed = 4;
		Enemys enemy = bug.AddComponent<Enemys>();
		enemy.AItypes = Enemys.AItype.Attacker;
		enemy.AttackDistance = 2.5f;
		enemy.AttackDamage = 10;
		enemy.materials = new Material[0];
		enemy.Model = Obj("Model", bug);
		enemy.Model.AddComponent<Animation>();
		// The "Front" child sits one unit ahead of the root along z.
		enemy.BugFront = Obj("Front", bug, 0, 0, 1);

		GameObject body = Shape("Body", bug, 0, 1.5f);
		// The body's box is 2 × 3 × 2 and is centred 1.5 units up, so it spans from the root's
		// height to 3 units above it.
		body.AddComponent<BoxCollider>().size = new Vector3(2, 3, 2);
		enemy.renderer = body.GetComponent<Renderer>();
		Status status = body.AddComponent<Status>();
		status.Hpmax = hp;
		status.Score = score;
		status.RootBody = bug;
		status.Oldbody = body;
		// Effect, sound and death-animation lists are empty arrays rather than null.
		status.hitsFx = status.explodesFX = new GameObject[0];
		status.hitSounds = status.deadSounds = status.explodeSounds = new AudioClip[0];
		status.deadClips = new AnimationClip[0];
		body.AddComponent<DamageManager>().body = body;

		// The health bar floats at y = 3.5 above the root and reads the body's Status. Its three
		// colours run green, yellow, red.
		HPBar bar = Shape("HPBar", bug, 0, 3.5f, 2).AddComponent<HPBar>();
		bar.bugStatus = status;
		bar.colors = new[] { Color.green, new Color(1, 1, 0), Color.red };
		return bug;
	}

	/// <summary>
	/// Creates a kill message object with a sprite and text. Arena and Tutorial hand it to a Status
	/// as deadBugText.
	/// </summary>
	static GameObject KillText(GameObject prefabs, string name, string text)
	{
		GameObject line = Obj(name, prefabs);
		line.AddComponent<SpriteRenderer>();
		line.AddComponent<TextMesh>().text = text;
		return line;
	}

	/// <summary>
	/// Builds a combat scene. The ground, player, guns, HUD, enemy templates and GameManager are
	/// built for every arena. Tutorial mode then adds its own steps and returns. Otherwise
	/// waveCount sets the number of waves, unless survival forces two looping waves.
	/// </summary>
	static void Arena(int waveCount, bool survival, bool tutorial)
	{
		GameObject prefabs = Prefabs();
		GameObject ground = Obj("Ground", null, 0, -0.5f, 0);
		// A 200 × 1 × 200 ground centred at y = -0.5 has its top face at y = 0.
		ground.transform.localScale = new Vector3(200, 1, 200);
		ground.AddComponent<BoxCollider>();
		ground.AddComponent<Terrain>();

		SoundEffects sounds = Obj("SoundEffects", null).AddComponent<SoundEffects>();
		sounds.comboClip = Clip("combo");
		sounds.deadClip = Clip("dead");
		sounds.startClip = Clip("start");

		// The player: a camera that looks around, two guns, health and armour.
		GameObject player = Obj("Player", null, 0, 1.5f, 0);
		player.tag = "Player";
		// The player's camera is perspective, so in an arena InterfaceCamera is the only
		// orthographic camera Shell can project taps through.
		player.AddComponent<Camera>().orthographic = false;
		Status status = player.AddComponent<Status>();
		status.player = true;
		status.Hpmax = 100;
		status.ArmorMax = 50;
		status.hitsFx = status.explodesFX = new GameObject[0];
		status.hitSounds = status.deadSounds = status.explodeSounds = new AudioClip[0];
		status.deadClips = new AnimationClip[0];
		player.AddComponent<SelfDamageView>().TextureDamage = Texture("damage");
		player.AddComponent<MouseLooking>();

		// The bullet template under Prefabs needs its Rigidbody. WeaponLauncher instantiates it
		// and sets its velocity to forward × bulletSpeed.
		GameObject bullet = Obj("Bullet", prefabs);
		bullet.tag = "Bullet";
		bullet.AddComponent<Rigidbody>();
		Bullet shot = bullet.AddComponent<Bullet>();
		shot.ParticleHit = new GameObject[0];
		shot.HitTagLists = new string[0];

		// The interface, seen through its own orthographic camera far above the ground.
		Camera uiCamera = Camera("InterfaceCamera", 1000);
		GameObject ui = Obj("Interface", null, 0, 1000, 0);
		// GameUI is a root object, separate from the interface. Pause, Resume and Quit send their
		// messages to it.
		GameObject gameUIObject = Obj("GameUI", null);
		gameUIObject.AddComponent<AudioSource>();
		GameUI gameUI = gameUIObject.AddComponent<GameUI>();
		gameUI.menuSound = Clip("click");
		gameUI.Score = Text("Score", ui, "", -7, 4.5f);
		Float(gameUI.Score.gameObject, UIFloatingElement.UIFloatSide.Left);
		gameUI.Wave = Text("Wave", ui, "", 0, 4.5f);
		gameUI.Insects = Text("Bugs", ui, "", 7, 4.5f);
		Float(gameUI.Insects.gameObject, UIFloatingElement.UIFloatSide.Right);
		gameUI.pausebutton = Float(Button("Pause", ui, gameUIObject, "PauseGame", -8, 3.5f), UIFloatingElement.UIFloatSide.Left);
		// The pause button starts visible only in the tutorial. WaveManager also holds a reference
		// to it.
		gameUI.pausebutton.SetActive(tutorial);
		gameUI.Manup = Obj("PausePanel", ui, 0, 0, -1, false);
		gameUI.Manup.AddComponent<CenterWidget>();
		Text("PausedText", gameUI.Manup, "PAUSED", 0, 1);
		Button("Resume", gameUI.Manup, gameUIObject, "Resume", -2, -1);
		Button("Quit", gameUI.Manup, gameUIObject, "Quit", 2, -1);
		gameUI.bloodLeft = Obj("BloodLeft", ui, -6, 0, 0, false);
		gameUI.bloodLeft.AddComponent<SpriteRenderer>();
		gameUI.bloodRight = Obj("BloodRight", ui, 6, 0, 0, false);
		gameUI.bloodRight.AddComponent<SpriteRenderer>();

		GunShooter shooter = Obj("GunShooter", null).AddComponent<GunShooter>();
		shooter.player = status;
		shooter.aimTextures = new[] { Texture("aim 1"), Texture("aim 2"), Texture("aim 3") };
		shooter.aimObject = Shape("Aim", ui);
		// The flash is a hidden shape 20 units wide, shared with WaveManager.
		shooter.flashObject = Shape("Flash", ui, 0, 0, 20, false);
		shooter.grenadeClip = Clip("grenade");
		// The "GRENADE READY" label and the timer text share the spot (7, -4.5). The timer starts
		// hidden.
		shooter.grenadeReadyText = Text("GrenadeReady", ui, "GRENADE READY", 7, -4.5f).gameObject;
		shooter.grenadeText = Text("GrenadeTimer", ui, "", 7, -4.5f, false);
		GameObject grenade = Float(Shape("Grenade", ui, 7, -3.5f), UIFloatingElement.UIFloatSide.Right);
		grenade.layer = 5;
		grenade.AddComponent<BoxCollider>();
		GrenadeButton grenadeButton = grenade.AddComponent<GrenadeButton>();
		grenadeButton.interfaceCamera = uiCamera;
		grenadeButton.gunShooter = shooter;

		ClipBar clip = Obj("ClipBar", ui, 5, -4.5f, 0, false).AddComponent<ClipBar>();
		clip.bar = Shape("ClipFill", clip.gameObject, 0, 0, 2);
		clip.text = Text("Rounds", clip.gameObject, "", 1.5f, 0);
		// Gun1 fires every 0.15 s from a 1000-round clip and has no clip bar. Gun2 fires every
		// 0.25 s from a 20-round clip shown on the bar. Firing continuously, Gun2 empties in about
		// 5 s, then WeaponLauncher refills it after its 1.5 s reload time.
		shooter.GunsAll = new[] { Gun("Gun1", player, bullet, 0.15f, 1000, null), Gun("Gun2", player, bullet, 0.25f, 20, clip) };
		// Gun2 starts inactive.
		shooter.GunsAll[1].SetActive(false);

		// The health and armour bars sit at x = -5, y = 3.5 and y = 3. Each bar has three
		// segments, 1.1 units apart.
		Bars("HealthBar", ui, status, BarController.BarType.healthBar, 3.5f);
		Bars("ArmorBar", ui, status, BarController.BarType.armorBar, 3f);

		Navigator radar = player.AddComponent<Navigator>();
		GameObject navi = Float(Obj("Navi", ui, -7, -3), UIFloatingElement.UIFloatSide.Left);
		radar.Map = Shape("RadarMap", navi);
		// The radar point is a template under Prefabs. The radar map itself shows on the
		// interface.
		radar.Point = Shape("Point", prefabs, 0, 0, 0.1f);

		BugKilledTextSystem feed = Obj("KillFeed", ui, 4, 3).AddComponent<BugKilledTextSystem>();
		feed.textObject = feed.gameObject;
		// Each kill line is instantiated from this template, which holds an icon child with a
		// sprite.
		feed.textInstance = Obj("KillLine", prefabs);
		BugKilledController line = feed.textInstance.AddComponent<BugKilledController>();
		line.deadObject = Obj("KillIcon", feed.textInstance);
		line.deadObject.AddComponent<SpriteRenderer>();

		// There are two enemy templates: a bug with 100 HP worth 10 points, and a beetle with 200
		// HP worth 20 points. Each gets its own kill text through its child Status.
		GameObject bug = Bug("Bug", prefabs, 100, 10, 0, 0);
		bug.GetComponentInChildren<Status>().deadBugText = KillText(prefabs, "BugKilled", "BUG KILLED");
		GameObject beetle = Bug("Beetle", prefabs, 200, 20, 0, 0);
		beetle.GetComponentInChildren<Status>().deadBugText = KillText(prefabs, "BeetleKilled", "BEETLE KILLED");

		GameObject managerObject = Obj("GameManager", null);
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.player = status;
		manager.tutorial = tutorial;
		// Survival ends on the leaderboard scene. Levels and the tutorial end on the final score
		// scene.
		manager.endscene = survival ? "Leaderboard" : "FinalScore";
		manager.YouAreDead = Text("YouAreDead", ui, "You are dead", 0, 2, false).gameObject;
		managerObject.AddComponent<Fadein>().bg = Texture("black");
		gameUI.gameManager = manager;

		// The tutorial returns here, so it has no WaveManager, spawners, wave panels or in-game
		// map.
		if (tutorial)
		{
			Tutorial(ui, player, prefabs);
			return;
		}

		GameObject waveObject = Obj("WaveManager", null);
		WaveManager waves = waveObject.AddComponent<WaveManager>();
		waves.gameManager = manager;
		waves.loopSpawn = survival;
		waves.enemyMaxInScene = 3;
		waves.bugSpawnSound = Clip("spawn");
		waves.pausebutt = gameUI.pausebutton;
		waves.flashObject = shooter.flashObject;
		// Normal mode gets waveCount waves, so sc1 gets 2 and sc10 gets 11.
		waves.waves = new Wave[survival ? 2 : waveCount];
		for (int i = 0; i < waves.waves.Length; i++)
		{
			Wave wave = waves.waves[i] = Obj("Wave" + (i + 1), waveObject).AddComponent<Wave>();
			// Every wave asks for {2, 1}, except survival's second wave, which asks for {2, 2}.
			// bugCount and bugProbability each have two entries, as many as each spawner's
			// objectSpawn {bug, beetle}.
			wave.bugCount = survival && i == 1 ? new[] { 2, 2 } : new[] { 2, 1 };
			wave.bugProbability = new[] { 3, 1 };
			wave.propabilty = survival && i == 1 ? 1 : 2;
		}
		waves.spawnerList = new Spawner[2];
		for (int i = 0; i < 2; i++)
		{
			// The two spawners are root objects at x = -4 and x = 4, 5 units up and 25 units along
			// +z from the player at the origin. Each spawns every 1.5 s.
			Spawner spawner = waves.spawnerList[i] = Obj("Spawner" + (i + 1), null, i == 0 ? -4 : 4, 5, 25).AddComponent<Spawner>();
			spawner.objectSpawn = new[] { bug, beetle };
			spawner.waveManager = waves;
			spawner.TimeSpawn = 1.5f;
		}
		// The wave-cleared panel and the completion window sit at z = -1, start hidden, and send
		// NextWave and NormalModeComplete to the wave manager object.
		waves.wavep = Obj("WavePanel", ui, 0, 0, -1, false);
		Text("WaveCleared", waves.wavep, "WAVE CLEARED", 0, 1);
		Button("Continue", waves.wavep, waveObject, "NextWave", 0, -1);
		waves.completeWindow = Obj("CompleteWindow", ui, 0, 0, -1, false);
		Text("CompleteText", waves.completeWindow, "The Hive is destroyed!", 0, 1);
		Button("Ok", waves.completeWindow, waveObject, "NormalModeComplete", 0, -1);
		// The in-game map has no Back button, because menu is null.
		waves.map = Map(ui, null);
	}

	/// <summary>
	/// A gun is a child of the player, 0.5 units ahead of it. Gun1 is offset right by 0.3 and any
	/// other name left by 0.3.
	/// </summary>
	static GameObject Gun(string name, GameObject player, GameObject bullet, float rate, int rounds, ClipBar clip)
	{
		GameObject gun = Obj(name, player, name == "Gun1" ? 0.3f : -0.3f, 0, 0.5f);
		WeaponLauncher launcher = gun.AddComponent<WeaponLauncher>();
		launcher.bullet = bullet;
		launcher.fireRate = rate;
		launcher.clipSize = rounds;
		launcher.clipBar = clip;
		launcher.shotSound = Clip("shot");
		return gun;
	}

	/// <summary>
	/// gunBase receives the player object that holds the Status, not the Status itself.
	/// </summary>
	static void Bars(string name, GameObject ui, Status status, BarController.BarType type, float y)
	{
		BarController bars = Obj(name, ui, -5, y).AddComponent<BarController>();
		bars.gunBase = status.gameObject;
		bars.barType = type;
		bars.bars = new[] { Shape(name + "1", bars.gameObject, 0), Shape(name + "2", bars.gameObject, 1.1f), Shape(name + "3", bars.gameObject, 2.2f) };
	}

	/// <summary>
	/// Adds the tutorial: a text line, a blinking "Tap to continue" that starts hidden, and five
	/// hidden arrows. The first two arrows point left and the other three point right. The bug to
	/// kill is a root object placed 15 units ahead that starts inactive. The five-bug wave is a
	/// template under Prefabs.
	/// </summary>
	static void Tutorial(GameObject ui, GameObject player, GameObject prefabs)
	{
		TutorialController tutorial = Obj("Tutorial", null).AddComponent<TutorialController>();
		// playerStatus is given the player GameObject, not its Status component.
		tutorial.playerStatus = player;
		tutorial.tutorialText = Text("TutorialText", ui, "", 0, 2);
		tutorial.continueText = Text("TapToContinue", ui, "Tap to continue", 0, -2, false).gameObject;
		tutorial.continueText.AddComponent<BlinkText>();
		tutorial.tutorialObjects = new GameObject[5];
		// Each row is one arrow's (x, y) position on the interface.
		float[,] arrows = { { -5, 3 }, { -6, -2 }, { -3, 0 }, { 5, 0 }, { 6, -3 } };
		for (int i = 0; i < 5; i++)
		{
			tutorial.tutorialObjects[i] = Shape("Arrow" + (i + 1), ui, arrows[i, 0], arrows[i, 1], 1, false);
			TutorialStep step = tutorial.tutorialObjects[i].AddComponent<TutorialStep>();
			step.direction = i < 2 ? TutorialStep.ArrowDirection.left : TutorialStep.ArrowDirection.right;
			step.distanace = 0.5f;
			step.speed = 0.02f;
		}
		// The bug to kill has 100 HP and is worth 10 points.
		tutorial.bugToKill = Bug("BugToKill", null, 100, 10, 0, 15, false);
		tutorial.bugToKill.GetComponentInChildren<Status>().deadBugText = KillText(prefabs, "BugKilled", "BUG KILLED");
		tutorial.bugWave = Obj("BugWave", prefabs);
		for (int i = 0; i < 5; i++)
			Bug("WaveBug" + (i + 1), tutorial.bugWave, 100, 10, 0, 2 * i).GetComponentInChildren<Status>().deadBugText = tutorial.bugToKill.GetComponentInChildren<Status>().deadBugText;
	}

	// ---------------------------------------------------------------- intro and end scenes

	static void Intro()
	{
		// The intro shows one text and plays its clip through an AudioSource next to
		// IntroController.
		Camera("IntroCamera", 0);
		GameObject intro = Obj("Intro", null);
		intro.AddComponent<AudioSource>().clip = Clip("intro");
		intro.AddComponent<IntroController>();
		Text("IntroText", intro, "Aliens have landed.\nDefend the city!");
	}

	/// <summary>
	/// The score screen builds its own GameManager and a GameUI whose Score text is placed inside
	/// the menu. Apart from that link, both are left with default settings.
	/// </summary>
	static void FinalScore()
	{
		Camera("FinalScoreCamera", 0);
		GameObject menu = Obj("FinalScoreMenu", null);
		FinalScoreMenu final = menu.AddComponent<FinalScoreMenu>();
		final.menuSound = Clip("click");
		final.loadingText = Text("LoadingText", menu, "", 0, -4);
		Text("ScoreTitle", menu, "YOUR SCORE", 0, 2);
		// Menu and Try send their messages to the FinalScoreMenu object itself.
		Button("Menu", menu, menu, "Menu", -3, -2);
		Button("Try", menu, menu, "Try", 3, -2);

		GameManager manager = Obj("GameManager", null).AddComponent<GameManager>();
		GameObject gameUIObject = Obj("GameUI", null);
		gameUIObject.AddComponent<AudioSource>();
		GameUI gameUI = gameUIObject.AddComponent<GameUI>();
		gameUI.gameManager = manager;
		gameUI.Score = Text("Score", menu, "", 0, 1);
	}

	/// <summary>
	/// The leaderboard shows eight rows in three columns at x = -5, 0 and 5. Rows run from y = 3
	/// down to y = -4, since row i sits at 3 - i.
	/// </summary>
	static void Leaderboard()
	{
		Camera("LeaderboardCamera", 0);
		GameObject board = Obj("Leaderboard", null);
		BoardUI ui = board.AddComponent<BoardUI>();
		ui.textColor = Color.white;
		ui.positionsObject = Obj("Positions", board, -5, 0);
		ui.namesObject = Obj("Names", board, 0, 0);
		ui.scoresObject = Obj("Scores", board, 5, 0);
		ui.positions = new TextMesh[8];
		ui.names = new TextMesh[8];
		ui.scores = new TextMesh[8];
		for (int i = 0; i < 8; i++)
		{
			ui.positions[i] = Text("Position" + (i + 1), ui.positionsObject, "", 0, 3 - i);
			ui.names[i] = Text("Name" + (i + 1), ui.namesObject, "", 0, 3 - i);
			ui.scores[i] = Text("Points" + (i + 1), ui.scoresObject, "", 0, 3 - i);
		}
		// The loading and no-internet texts start hidden. The not-logged-in text and the LogIn
		// button start visible.
		ui.Loader = Text("LoadingText", board, "", 0, -4, false);
		ui.gpsNotLogged = Text("NotLogged", board, "You are not logged\nto game services.", 0, 1).gameObject;
		ui.logInButton = Button("LogIn", board, board, "LogIn", 0, -1);
		ui.Internet = Text("NoInternet", board, "Internet is not available.", 0, 2, false).gameObject;
		ui.leaderboardButton = Button("Leaderboards", board, board, "Leaderboards", -6, -4);
		Button("Continue", board, board, "Continue", 6, -4);
		Button("TryAgain", board, board, "TryAgain", 0, -4);
	}
}
