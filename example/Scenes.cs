// Builds each scene in code, as the editor's scene files would: objects, components and their public
// fields wired, plain placeholders for art. 0 is the main menu, 1 the tutorial, 2 and up a level.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Program rejects a start level at or above this, and Host.Launch passes it to
	/// Application.levelCount, so Build must handle every index from 0 to Count - 1.
	/// </summary>
	public const int Count = 6;
	/// <summary>
	/// These are layer numbers, not masks: Level shifts them into Targeting's masks, giving 1
	/// &lt;&lt; 8 = 256 for enemies and 1 &lt;&lt; 9 = 512 for walls.
	/// </summary>
	public const int EnemyLayer = 8, WallLayer = 9;
	/// <summary>
	/// The order must match PlayerManager.WeaponType, because class index c is cast straight to
	/// that enum for weapon data, slots and the shop's unlock class.
	/// </summary>
	static readonly string[] classes = { "Pistol", "SMG", "AR", "Shotgun", "Heavy" };

	// Outline materials are assets, so they outlive a scene as in Unity.
	public static readonly Material[] Outlines = { Outline(0.005f), Outline(0.01f) };

	/// <summary>
	/// Each outline material carries its width only in the _Outline float, which Host.Show reads
	/// back through Material_Helper.
	/// </summary>
	static Material Outline(float width)
	{
		Material m = new Material { name = "Outline" };
		m.SetFloat("_Outline", width);
		return m;
	}

	/// <summary>
	/// Host.Launch installs this as Engine.SceneBuilder; every UI element hangs under one root at y
	/// = -1000, scene 0 gets the menu and any other index a playable level.
	/// </summary>
	public static void Build(int level)
	{
		Transform ui = Make("UI Root", new Vector3(0, -1000, 0)).transform;
		if (level == 0) MainMenu(ui);
		else Level(level, ui);
	}

	/// <summary>
	/// The two-argument overload below passes the parent's own position, so a child built that way
	/// starts where its parent is.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static GameObject Make(string name, Transform parent) { return Make(name, parent.position, parent); }

	static T Add<T>(string name, Vector3 position, Transform parent = null) where T : Component, new()
	{
		return Make(name, position, parent).AddComponent<T>();
	}

	static UILabel Label(string name, string text, Transform parent)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, string spriteName, Transform parent)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// The collider is needed because Host.Click only sends OnClick to objects with an enabled
	/// collider; without one it prints that the button can't be clicked.
	/// </summary>
	static UIButton Button(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Collider>();
		return go.AddComponent<UIButton>();
	}

	/// <summary>
	/// ElevatorActivator reacts through OnTriggerEnter, so areas that scripts watch for entry are
	/// built with trigger set.
	/// </summary>
	static Collider Sphere(GameObject go, float radius, bool trigger = false)
	{
		Collider c = go.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// The fifteen shop items are built here only so their purchase components can be handed to the
	/// IAP controller; the restore script gets its own button to hook.
	/// </summary>
	static void MainMenu(Transform ui)
	{
		Add<Camera>("MenuCamera", Vector3.zero).gameObject.tag = "MainCamera";
		Label("Title", "Main menu", ui);
		Purchases(ShopItems(ui), ui);
		UIButton restore = Button("RestoreButton", ui);
		restore.gameObject.AddComponent<MainMenu_Shop_Restore>().Button = restore;
	}

	/// <summary>
	/// PlayerManager.Start and LevelManager.Start reach the other managers through their static
	/// Instance fields, so all of them must be built here before scripts start on the next frame.
	/// </summary>
	static void Level(int level, Transform ui)
	{
		Make("PlayerManager", Vector3.zero).AddComponent<PlayerManager>();
		LevelManager lm = Add<LevelManager>("LevelManager", Vector3.zero);
		lm.levelID = level;
		lm.Objectives = new List<Objective>();
		// There are three objectives, and the first can be reached at either of two points.
		// ConvertAll runs at once, so the lambda sees the current i; for example, the second point
		// of the first objective is named Objective 1.2 and sits at (4, 0, 10).
		Vector3[][] points = { new[] { new Vector3(0, 0, 10), new Vector3(4, 0, 10) }, new[] { new Vector3(0, 0, 25) }, new[] { new Vector3(0, 0, 40) } };
		string[] texts = { "Reach the gate", "Find the guard room", "Get to the exit" };
		for (int i = 0; i < points.Length; i++)
			lm.Objectives.Add(new Objective { ID = i, ObjectiveText = texts[i], ObjectiveTransform = Array.ConvertAll(points[i], p => Make("Objective " + (i + 1) + "." + (Array.IndexOf(points[i], p) + 1), p).transform) });

		// HUD
		UIButton shopButton = Button("ShopButton", ui);
		shopButton.gameObject.AddComponent<WeaponShopButton>();
		// The shop button is the only entry in HUDObjects, so GUI_Ingame hides and shows just that
		// object.
		Add<GUI_Ingame>("GUI", Vector3.zero).HUDObjects = new[] { shopButton.gameObject };
		Add<AmmoDisplay>("AmmoDisplay", Vector3.zero).AmmoText = Label("AmmoText", "", ui);
		Add<InfoText>("InfoText", Vector3.zero).Label = Label("InfoLabel", "", ui);
		Add<AudioSource>("Music", Vector3.zero).gameObject.AddComponent<MusicPlayer>();
		GameObject voice = Make("Voice", Vector3.zero);
		voice.AddComponent<AudioSource>();
		// The clip order must follow PhraseState, which indexes this array: EnemyTargeted 0, Shop
		// 1.
		voice.AddComponent<Audio_PlayerVoiceController>().Phrases = new[] { Clip("enemy targeted"), Clip("shop greeting") };

		// player, its camera and the enemies
		GameObject player = Make("Player", Vector3.zero);
		player.tag = "Player";
		// ElevatorActivator only opens for this collider, which it finds through the TP_Controller
		// on the same object.
		Sphere(player, 0.5f);
		player.AddComponent<TP_Controller>();
		GameObject mesh = Make("PlayerMesh", player.transform);
		mesh.AddComponent<Animation>();
		player.AddComponent<TP_Animator>().MeshTransform = mesh.transform;
		// The player sits at the origin, so these world positions are also offsets from the
		// player; the laser end lies 19.5 units ahead of the weapon.
		GameObject weapon = Make("Weapon", new Vector3(0.3f, 1.2f, 0.5f), player.transform);
		weapon.AddComponent<LineRenderer>();
		weapon.AddComponent<LaserLineRenderer>().EndPoint = Make("LaserEnd", new Vector3(0.3f, 1.2f, 20), weapon.transform).transform;
		Targeting targeting = player.AddComponent<Targeting>();
		targeting.Crosshair = Sprite("Crosshair", "crosshair", ui);
		targeting.WeaponTransform = targeting.MuzzleTransform = weapon.transform;
		targeting.EnemyLayers = 1 << EnemyLayer;
		targeting.VisibilityLayers = 1 << WallLayer;
		player.AddComponent<ArrowScript>().Arrow = Make("ObjectiveArrow", new Vector3(0, 2.5f, 0), player.transform).transform;
		Transform lookAt = Make("LookTarget", new Vector3(0, 1.5f, 10), player.transform).transform;

		// The camera is tagged MainCamera and carries the CameraShake that Host's explode command
		// reaches through CameraShake.Instance.
		Camera camera = Add<Camera>("MainCamera", new Vector3(0, 3, -6), player.transform);
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<TP_Camera>().TargetLookAt = lookAt;
		camera.gameObject.AddComponent<CameraShake>();
		PlayerHealth health = Add<PlayerHealth>("PlayerHealth", Vector3.zero);
		health.objectPool = Make("ObjectPool", new Vector3(0, -500, 0)).transform;
		// The plane sits half a unit in front of the camera at z = -6, so it covers the view while
		// PlayerHealth fades it.
		health.SpawnPlane = Add<Renderer>("SpawnPlane", new Vector3(0, 3, -5.5f), player.transform);
		// The third enemy stands at z = -15, behind the player; the other two lie ahead, near the
		// objectives.
		Vector3[] enemies = { new Vector3(2, 0, 12), new Vector3(-4, 0, 22), new Vector3(0, 0, -15) };
		for (int i = 0; i < enemies.Length; i++)
		{
			GameObject enemy = Make("Enemy" + (i + 1), enemies[i]);
			// Layer 8 puts the enemy inside Targeting's EnemyLayers mask.
			enemy.layer = EnemyLayer;
			Sphere(enemy, 0.5f);
			enemy.AddComponent<AI_Controller>();
		}
		// A radius of 10 around z = 60 spans z 50 to 70, past the last objective at z = 40; layer
		// 9 matches VisibilityLayers.
		GameObject wall = Make("Wall", new Vector3(0, 0, 60));
		wall.layer = WallLayer;
		Sphere(wall, 10f);

		// There is one slot per class, with ID equal to the class index; PlayerManager.Start picks
		// the slot whose ID matches the saved selection and otherwise keeps the first.
		WeaponSelection selection = Add<WeaponSelection>("WeaponSelection", Vector3.zero);
		selection.weaponSlots = new List<Player_WeaponSlot>();
		for (int c = 0; c < classes.Length; c++)
		{
			Player_WeaponSlot slot = Add<Player_WeaponSlot>("Slot " + classes[c], selection.transform.position, selection.transform);
			slot.WeaponType = (PlayerManager.WeaponType)c;
			slot.ID = c;
			selection.weaponSlots.Add(slot);
		}

		// Shop builds a second, separate set of fifteen weapons for this scene.
		Shop(level, ui);
		Results(ui);
		Add<Material_Helper>("MaterialHelper", Vector3.zero).OutlineMaterials = Outlines;
		Add<KeyboardSaveTest>("SaveKeys", Vector3.zero);
		if (level == 1) Tutorial(ui);
	}

	/// <summary>Five classes of three weapons, each with its shop item and its perma-equip and unlock products.</summary>
	static List<ShopItem> ShopItems(Transform ui)
	{
		List<ShopItem> items = new List<ShopItem>();
		for (int c = 0; c < classes.Length; c++)
			for (int w = 0; w < 3; w++)
			{
				string name = classes[c] + " " + (w + 1);
				WeaponData data = Add<WeaponData>(name, new Vector3(0, -500, 0));
				data.Type = (PlayerManager.WeaponType)c;
				// Rounds grow by 30 per class: Pistol 30, SMG 60, up to Heavy 150.
				data.RoundsMax = data.RoundsTotal = 30 + 30 * c;
				// Only Pistol 1 is flagged, so PlayerManager.Start adds just that weapon to the
				// inventory at start.
				data.AddOnStart = c == 0 && w == 0;
				data.Icon = Sprite("Icon " + name, "icon " + name, ui);
				data.Icon.enabled = false;

				// A class's three items sit 3 apart around the class centre 1000 + 20c, the x of
				// its ClassPreviewPositions entry; SMG (c = 1) gets 1017, 1020 and 1023.
				float x = 1000 + 20 * c + 3 * (w - 1);
				GameObject go = Make("Item " + name, new Vector3(x, 0, 10));
				Sphere(go, 1f);
				go.AddComponent<Renderer>();
				ShopItem item = go.AddComponent<ShopItem>();
				item.Weapon = data.gameObject;
				item.Name = name;
				// The price is 100 × class number × weapon number, so Pistol 1 costs 100 and Heavy
				// 3 costs 1500; the kills needed are 0, 10 and 20 by weapon.
				item.WeaponCost = 100 * (c + 1) * (w + 1);
				item.KillsToUnlock = 10 * w;
				// Damage rises from 30 to 70 by class, rate of fire falls from 70 to 30, and
				// accuracy is 40, 60 or 80 by weapon.
				item.Damage = 30 + 10 * c;
				item.ROF = 70 - 10 * c;
				item.Acuracy = 40 + 20 * w;
				// The preview point is 3 units nearer the shop camera at z = 0, with the equipped
				// markers above the item and the unlock bar below it.
				item.PreviewPosition = Make("Preview " + name, new Vector3(x, 0, 7)).transform;
				item.EquipedGUI = Add<Renderer>("Equiped " + name, new Vector3(x, 1.2f, 10), go.transform);
				item.PermaEquipGUI = Add<Renderer>("PermaEquiped " + name, new Vector3(x, 1.5f, 10), go.transform);
				item.UnlockProgress = Add<Renderer>("UnlockBar " + name, new Vector3(x, -1.2f, 10), go.transform).transform;
				// Product IDs are the lowercased name with spaces turned to underscores, for
				// example perma_smg_2 and unlock_smg_2.
				go.AddComponent<WeaponShop_PermaEquipable>().ProductID = "perma_" + name.ToLower().Replace(' ', '_');
				go.AddComponent<WeaponShop_Unlockable>().ProductID = "unlock_" + name.ToLower().Replace(' ', '_');
				items.Add(item);
			}
		return items;
	}

	/// <summary>
	/// Both arrays come from the same item list, so index i of each refers to the same weapon.
	/// </summary>
	static void Purchases(List<ShopItem> items, Transform ui)
	{
		WeaponShop_IAPController iap = Add<WeaponShop_IAPController>("IAP", Vector3.zero);
		iap.purchaseProgressAnchor = Label("PurchaseProgress", "Purchase in progress...", ui).gameObject;
		iap.restoreProgressAnchor = Label("RestoreProgress", "Restoring purchases...", ui).gameObject;
		iap.permaEquipableWeapons = items.ConvertAll(i => i.GetComponent<WeaponShop_PermaEquipable>()).ToArray();
		iap.unlockableWeapons = items.ConvertAll(i => i.GetComponent<WeaponShop_Unlockable>()).ToArray();
	}

	static void Shop(int level, Transform ui)
	{
		List<ShopItem> items = ShopItems(ui);
		WeaponShopSelection shop = Add<WeaponShopSelection>("WeaponShop", Vector3.zero);
		shop.Weapons = items;
		shop.ClassPreviewPositions = new List<Transform>();
		for (int c = 0; c < classes.Length; c++)
			shop.ClassPreviewPositions.Add(Make(classes[c] + " class", new Vector3(1000 + 20 * c, 0, 0)).transform);
		Camera shopCamera = Add<Camera>("ShopCamera", new Vector3(1000, 0, 0));
		shop.ShopCamera = shopCamera.transform;
		shop.AvailableMaterial = new Material { name = "Available" };
		shop.UnavailableMaterial = new Material { name = "Unavailable" };
		shop.SwipeLeft = Sprite("SwipeLeft", "arrow left", ui);
		shop.SwipeRight = Sprite("SwipeRight", "arrow right", ui);
		shop.FadePlane = Make("ShopFade", new Vector3(1000, 0, 0.5f), shopCamera.transform);
		shop.FadePlane.AddComponent<Renderer>();
		shop.ExitButton = Button("ExitButton", ui);
		// The unlock class cycles by level: level 1 gives Pistol, 2 gives SMG, 5 gives Heavy, and
		// a level 6 would wrap back to Pistol.
		shop.WeaponClassUnlock = (PlayerManager.WeaponType)((level - 1) % classes.Length);

		for (int i = 0; i < 2; i++)
		{
			WeaponShopArrow arrow = Add<WeaponShopArrow>(i == 0 ? "ArrowLeft" : "ArrowRight", Vector3.zero);
			// The right arrow ends at 1898 + 150 = 2048, Host's screen width; Host's tap hits the
			// centres (75, 775) and (1973, 775).
			arrow.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(i == 0 ? 0 : 1898, 700, 150, 150);
			// Forward is true only for ArrowRight.
			arrow.Forward = i == 1;
			arrow.WeaponShopTransform = shop.transform;
		}

		WeaponBuyMenu menu = Add<WeaponBuyMenu>("BuyMenu", Vector3.zero);
		Transform panel = Make("BuyPanel", ui).transform;
		menu.shopPanel = panel.gameObject;
		menu.buyButton = Button("BuyButton", panel);
		menu.permaEquip = Button("PermaEquipButton", panel);
		menu.backButton = Button("BackButton", panel);
		menu.buyButtonText = Label("BuyButtonText", "", panel);
		menu.CashName = Label("CashName", "Cash", panel);
		menu.CashText = Label("CashText", "", panel);
		menu.PriceName = Label("PriceName", "", panel);
		menu.PriceText = Label("PriceText", "", panel);
		WeaponShopStats stats = Make("WeaponStats", panel).AddComponent<WeaponShopStats>();
		stats.DamageMesh = Make("DamageBar", panel).AddComponent<UISlider>();
		stats.ROFMesh = Make("RateOfFireBar", panel).AddComponent<UISlider>();
		stats.AccuracyMesh = Make("AccuracyBar", panel).AddComponent<UISlider>();
		menu.WeaponStats = stats;
		Transform dialog = Make("ReplaceDialog", panel).transform;
		menu.ReplaceDialogBox = dialog.gameObject;
		menu.ReplaceText = Label("ReplaceText", "Replace this weapon?", dialog);
		menu.ReplaceButon = Button("ReplaceButton", dialog);
		menu.CancelButon = Button("CancelButton", dialog);
		// The replace dialog gets one icon per item, in the same order as the items.
		menu.weaponIcons = items.ConvertAll(i => Sprite("Replace " + i.Name, "icon " + i.Name, dialog)).ToArray();

		WeaponShop_UnlockMenu unlock = Add<WeaponShop_UnlockMenu>("UnlockMenu", Vector3.zero);
		unlock.unlockPanel = Make("UnlockPanel", ui);
		Label("UnlockText", "Locked: buy its unlock?", unlock.unlockPanel.transform);
		unlock.unlockButton = Button("UnlockButton", unlock.unlockPanel.transform);
		unlock.backButton = Button("UnlockBackButton", unlock.unlockPanel.transform);
		// This scene gets its own IAP controller, wired to this scene's items.
		Purchases(items, ui);
	}

	/// <summary>
	/// The results screen has its own camera at y = -2000 and a ChangeLevelTouch that loads the
	/// next scene index on a new touch; the six captions follow the order of the counters below.
	/// </summary>
	static void Results(Transform ui)
	{
		LevelStats stats = Add<LevelStats>("LevelStats", Vector3.zero);
		stats.LevelStatsCamera = Add<Camera>("StatsCamera", new Vector3(0, -2000, 0));
		stats.TouchScript = stats.gameObject.AddComponent<ChangeLevelTouch>();
		string[] captions = { "Kills", "Deaths", "Money earned", "Money spent", "Level time", "Bonus" };
		stats.StatLabelObjects = Array.ConvertAll(captions, c => Label(c + " caption", c, ui).gameObject);
		stats.KillsText = Counter<LevelStats_Kills>("KillsText", ui);
		stats.DeathsText = Counter<LevelStats_Deaths>("DeathsText", ui);
		stats.MoneyEarnedText = Counter<LevelStats_MoneyEarned>("MoneyEarnedText", ui);
		stats.MoneySpentText = Counter<LevelStats_MoneySpent>("MoneySpentText", ui);
		stats.LevelTimeText = Counter<LevelStats_LevelTime>("LevelTimeText", ui);
		stats.BonusText = Counter<LevelStats_BonusScore>("BonusText", ui);
		stats.TapContinueText = Label("TapContinue", "Tap to continue", ui);
		stats.BestTimeGUI = Label("BestTime", "Best time!", ui).gameObject;
		stats.BestKDGUI = Label("BestKD", "Best kills/deaths!", ui).gameObject;
	}

	/// <summary>
	/// The label is set by reflection, so every type passed here needs a public instance field
	/// named textLabel; otherwise GetField returns null and SetValue throws.
	/// </summary>
	static T Counter<T>(string name, Transform ui) where T : Component, new()
	{
		UILabel label = Label(name, "", ui);
		T counter = label.gameObject.AddComponent<T>();
		typeof(T).GetField("textLabel").SetValue(counter, label);
		return counter;
	}

	static void Tutorial(Transform ui)
	{
		// Two help screens get triggers of radius 1.5 at (-6, 0, 0) and (-6, 0, 8); each screen's
		// collider lets Host click it.
		for (int i = 1; i <= 2; i++)
		{
			UILabel screen = Label("HelpScreen" + i, i == 1 ? "Help: walk to the marker" : "Help: enemies are locked on", ui);
			screen.gameObject.AddComponent<Collider>();
			screen.gameObject.AddComponent<Tutorial_CloseScreen>();
			GameObject trigger = Make("HelpTrigger" + i, new Vector3(-6, 0, 8 * (i - 1)));
			Sphere(trigger, 1.5f, true);
			trigger.AddComponent<Tutorial_HelpScreenTrigger>().HelpScreen = screen.gameObject;
		}

		UIButton button = Button("TutorialShopButton", ui);
		Tutorial_ShopButton shopButton = button.gameObject.AddComponent<Tutorial_ShopButton>();
		shopButton.InstructionBG = Sprite("InstructionBG", "notice", ui);
		shopButton.InstructionText = Label("InstructionText", "Tap the highlighted button first", ui);

		// On entry, ElevatorActivator's default offset of 1.5 slides Door1 from x 7.5 to 6 and
		// Door2 from x 8.5 to 10.
		GameObject elevator = Make("Elevator", new Vector3(8, 0, 0));
		Sphere(elevator, 2f, true);
		ElevatorActivator doors = elevator.AddComponent<ElevatorActivator>();
		doors.Door1 = Add<Renderer>("Door1", new Vector3(7.5f, 0, 4)).gameObject;
		doors.Door2 = Add<Renderer>("Door2", new Vector3(8.5f, 0, 4)).gameObject;

		GameObject end = Make("ElevatorEnd", new Vector3(8, 0, 6));
		Sphere(end, 1f, true);
		Tutorial_EndCutscene cutscene = end.AddComponent<Tutorial_EndCutscene>();
		// The cutscene camera watches the end trigger at z = 6 from z = 12, with its fade plane
		// half a unit in front.
		cutscene.CutsceneCamera = Add<Camera>("CutsceneCamera", new Vector3(8, 2, 12));
		cutscene.CutsceneCamera.transform.LookAt(end.transform);
		cutscene.CutsceneFadePlane = Add<Renderer>("CutsceneFade", new Vector3(8, 2, 11.5f), cutscene.CutsceneCamera.transform).transform;
		cutscene.ElevatorScript = doors;
		// These follow the scene numbering: 0 is the main menu, 2 the first level after the
		// tutorial.
		cutscene.mainMenuLevelID = 0;
		cutscene.nextLevelLaoderID = 2;
		cutscene.prison1LevelID = 2;
	}
}
