/*
 * Builds the whole object tree that the game scripts expect, under one root that stays inactive
 * until every field is set, so no Awake or OnEnable sees a half-built scene. Build destroys the
 * previous root and keeps the new scene in a static field, so a second call starts from scratch.
 * Create wires the player's abilities, the video controller, the UI, three screens, the game
 * manager, the shop and the tutorial in turn, and later parts point at earlier ones, such as the
 * shop's merch offer at the player's merch ability. Small static helpers make named children and
 * add components, and VideoPanelTemplate builds the panel that the video controller copies.
 */
using System;
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load: the game's objects and components with their
/// inspector fields set. Templates sit under an inactive holder, like prefabs.
/// </summary>
public class GameScene
{
	/// <summary>
	/// The last scene built; Build destroys its root first, which also takes every object under it
	/// out of later frames.
	/// </summary>
	static GameScene current;

	/// <summary>
	/// Handles that Program uses to reach these parts of the scene directly.
	/// </summary>
	public GameObject root;
	public CaptureVideoScreen capture;
	public ChannelInfoScreen channelInfo;
	public Tapper tapper;
	public AbilitiesShop shop;
	public UpgradableAbility[] shopRows;
	public BuyableAbility buyable;
	public Tutorial tutorial;

	/// <summary>
	/// Replaces the scene built before, if any; the scripts' Start runs on the first frame.
	/// </summary>
	public static GameScene Build()
	{
		if (current != null)
		{
			UnityEngine.Object.Destroy(current.root);
		}
		current = new GameScene();
		current.Create();
		return current;
	}

	void Create()
	{
		root = new GameObject("Scene");
		// Kept inactive so AddComponent does not wake each script while its fields are still
		// unset; VideoController.Awake, for one, reads knownThemes to draw the trends.
		root.SetActive(false);
		Transform r = root.transform;
		Transform templates = Make("Templates", r).transform;
		// Objects under this holder never get Awake or Start; a copy made by Instantiate under an
		// active parent does, because the panel object itself stays active and only its holder is
		// off.
		templates.gameObject.SetActive(false);

		GameObject player = Make("Player", r);
		player.AddComponent<Player>();
		// One knowledge ability for each theme but Piracy, 12 of the 13 values, added in enum
		// order.
		foreach (VideoTheme theme in Enum.GetValues(typeof(VideoTheme)))
		{
			if (theme != VideoTheme.Piracy)
			{
				player.AddComponent<ThemeKnowledgeAbility>().theme = theme;
			}
		}
		player.AddComponent<MakeVideoAbility>();
		player.AddComponent<CharismaAbility>();
		player.AddComponent<AdvertismentAbility>();
		player.AddComponent<ShockAbility>();
		player.AddComponent<StatAbility>();
		Transform room = Make("Room", r).transform;
		// With emptyAtZeroLevel, level 2 shows Studio2 and hides the other two; the merch item
		// below lacks the flag, so its level 0 shows NoMerch and level 1 shows Merch.
		ItemAbility studio = player.AddComponent<ItemAbility>();
		studio.emptyAtZeroLevel = true;
		studio.items = new[] { Make("Studio1", room), Make("Studio2", room), Make("Studio3", room) };
		ItemAbility merch = player.AddComponent<ItemAbility>();
		merch.items = new[] { Make("NoMerch", room), Make("Merch", room) };

		VideoController videos = Add<VideoController>("VideoController", r);
		// Three entries make NewTrend draw three distinct trend themes, one for each trending
		// selecter below; the third slot's trend stays hidden because its entry is false.
		videos.knownThemes = new[] { true, true, false };
		videos.themes = new List<VideoController.ThemeSprite>();
		foreach (VideoTheme theme in Enum.GetValues(typeof(VideoTheme)))
		{
			// One sprite for each theme, named after it, so Show prints, for example, [Racing] for
			// an image showing that theme.
			videos.themes.Add(new VideoController.ThemeSprite { theme = theme, sprite = new Sprite { name = theme.ToString() } });
		}
		videos.emptyThemeSprite = new Sprite { name = "Empty" };
		videos.unknownThemeSprite = new Sprite { name = "Unknown" };
		videos.banSound = Add<AudioSource>("BanSound", videos.transform);
		videos.publishSound = Add<AudioSource>("PublishSound", videos.transform);
		videos.themeLabelContainer = Make("ThemeLabels", r).transform;
		videos.themeLabel = Make("ThemeLabel", templates);
		Label("Text", videos.themeLabel.transform);
		videos.videoPanel = VideoPanelTemplate(templates);

		UIController ui = Add<UIController>("UI", r);
		ui.moneyCounters = new[] { Label("Money", ui.transform) };
		ui.subsCounters = new[] { Label("Subscribers", ui.transform) };
		ui.statsUpgrades = new StatUpgrade[0];
		ui.fadeScreen = Picture("FadeScreen", ui.transform);
		ui.damageFader = Picture("DamageFader", ui.transform);
		ui.progressBar = MakeStatBar("ProgressBar", ui.transform);
		ui.progressBarIcon = Picture("ProgressIcon", ui.progressBar.transform);
		ui.progressBar.gameObject.SetActive(false);
		ui.prestigeBar = MakeStatBar("PrestigeBar", ui.transform);
		ui.channelButton = Make("ChannelButton", ui.transform).transform;
		ui.channelButton.localPosition = new Vector3(400, 900, 0);

		capture = Add<CaptureVideoScreen>("CaptureScreen", r);
		Transform c = capture.transform;
		// All theme buttons must share firstSelecter's parent, because Program.ThemeButton looks
		// only among the active selecters under that parent.
		capture.firstSelecter = Selecter("ThemeButton", Make("Themes", c).transform, false);
		capture.firstSelecter.textLabel = Label("Label", capture.firstSelecter.transform);
		// The trending selecters sit directly under the capture screen, outside Themes, so the
		// theme command never picks them.
		capture.trending = new[] { Selecter("Trend0", c, true), Selecter("Trend1", c, true), Selecter("Trend2", c, true) };
		capture.videoPanelTarget = Make("PanelSpot", c).transform;
		capture.videoPanelEditingTarget = Make("EditingSpot", c).transform;
		capture.videoPanelEditingTarget.localPosition = new Vector3(0, 300, 0);
		capture.editingBackground = Picture("EditingBackground", c);
		capture.editingInfo = Make("EditingInfo", c).transform;
		capture.doubleVideoViews = Make("DoubleViews", c);
		// The tap area is a child of the capture screen, so it is active only while that screen is
		// shown, which the tap command checks.
		tapper = Add<Tapper>("TapArea", c);

		channelInfo = Add<ChannelInfoScreen>("ChannelInfoScreen", r);
		Transform i = channelInfo.transform;
		channelInfo.topThemesIcons = new[] { Selecter("TopTheme0", i, false), Selecter("TopTheme1", i, false), Selecter("TopTheme2", i, false) };
		channelInfo.channelNameTexts = new[] { Label("ChannelName", i), Label("HeaderChannelName", i) };
		channelInfo.videosCountText = Label("VideosCount", i);

		ChannelTopVideosScreen top = Add<ChannelTopVideosScreen>("TopVideosScreen", r);
		top.videoPanelsTarget = Make("Panels", top.transform).transform;

		GameManager game = Add<GameManager>("GameManager", r);
		// The order must follow GameState after Game: SetGameState(ChannelInfo), value 2,
		// activates screens[1], the channel info screen, while Game, value 0, matches no index and
		// hides all three.
		game.screens = new GameScreen[] { capture, channelInfo, top };
		game.gameObject.AddComponent<BalanceLoader>();
		game.gameObject.AddComponent<Ads_Control>();
		game.gameObject.AddComponent<StartTamoco>();
		// All screens start hidden; GameManager.Start initializes each before any SetGameState
		// shows one.
		foreach (GameScreen screen in game.screens)
		{
			screen.gameObject.SetActive(false);
		}

		shop = Add<AbilitiesShop>("Shop", r);
		shop.sheetName = "Abilities";
		shop.aud_source = Add<AudioSource>("BuySound", shop.transform);
		// Each name must equal an ability's class name, since UpgradableAbility.Awake picks the
		// first player ability whose type name matches; for ItemAbility that is the studio, added
		// before the merch one, and for ThemeKnowledgeAbility it is the RPG one.
		string[] rows = { "MakeVideoAbility", "CharismaAbility", "AdvertismentAbility", "ShockAbility", "ThemeKnowledgeAbility", "StatAbility", "ItemAbility" };
		shopRows = new UpgradableAbility[rows.Length];
		for (int n = 0; n < rows.Length; n++)
		{
			UpgradableAbility row = Add<UpgradableAbility>(rows[n], shop.transform);
			row.abilityTypeName = rows[n];
			row.nameText = Label("Name", row.transform);
			// Only the ItemAbility row gets an ItemBar with a bonus label; the others get a plain
			// Bar.
			row.bar = rows[n] == "ItemAbility" ? Add<ItemBar>("Bar", row.transform) : Add<Bar>("Bar", row.transform);
			// Each set of Fill or MaxValue writes image.fillAmount, so the image must exist before
			// either is set.
			row.bar.image = row.bar.gameObject.AddComponent<Image>();
			if (row.bar is ItemBar)
			{
				((ItemBar)row.bar).bonusText = Label("Bonus", row.bar.transform);
			}
			row.buyButton = Make("BuyButton", row.transform);
			row.priceText = Label("Price", row.transform);
			shopRows[n] = row;
		}
		// The merch offer points at the same ItemAbility whose levels switch NoMerch and Merch.
		buyable = Add<BuyableAbility>("MerchOffer", shop.transform);
		buyable.ability = merch;
		// The shop stays inactive until the shop command turns it on, so its rows' Awake, which
		// looks up Player.Instance, runs only then, when the root is already active.
		shop.gameObject.SetActive(false);
		Add<ShopController>("ShopController", r).shops = new[] { shop };

		tutorial = Add<Tutorial>("Tutorial", r);
		tutorial.typesWhiteList = new List<string>();
		string[] hints = { "Choose two themes", "Tap to edit faster", "Publish and upgrade" };
		tutorial.panels = new GameObject[hints.Length];
		for (int n = 0; n < hints.Length; n++)
		{
			tutorial.panels[n] = Make("TutorialPanel" + n, tutorial.transform);
			Label("Hint", tutorial.panels[n].transform).text = hints[n];
		}
		// Hidden until the tutorial command; GameManager.ExitTutorial hides it again.
		tutorial.gameObject.SetActive(false);

		GridLayoutGroup grid = Add<GridLayoutGroup>("EditGrid", r);
		grid.gameObject.AddComponent<SizeScreen>().editScreen = grid;

		// Activating the root sends Awake and OnEnable down every active branch; Start and Update
		// follow from the next Engine.RunFrame.
		root.SetActive(true);
	}

	/// <summary>
	/// Builds the panel that VideoController.PushVideoPanel copies; its fields point inside the
	/// panel, so each copy gets references to its own children.
	/// </summary>
	static VideoPanel VideoPanelTemplate(Transform parent)
	{
		VideoPanel panel = Add<VideoPanel>("VideoPanel", parent);
		Transform p = panel.transform;
		panel.video = new Video();
		panel.nameText = Add<InputField>("Name", p);
		panel.nameText.textComponent = Label("NameText", panel.nameText.transform);
		panel.buttonText = Label("Button", p);
		panel.progressImage = Picture("Progress", p);
		// Filled with amount 0, so Show prints this image as fill 0.00 until the progress
		// advances.
		panel.progressImage.type = Image.Type.Filled;
		panel.progressImage.fillAmount = 0;
		panel.blockedButton = Make("Blocked", p);
		panel.bannedButton = Make("BannedButton", p);
		Label("Text", panel.bannedButton.transform).text = "BANNED: UNBAN";
		panel.buttons = new List<VideoPanel.VideoStatusButton>();
		// One button for each VideoStatus, in enum order, named after its status, such as
		// AwaitButton.
		foreach (VideoStatus status in Enum.GetValues(typeof(VideoStatus)))
		{
			panel.buttons.Add(new VideoPanel.VideoStatusButton { status = status, name = status.ToString(), button = Make(status + "Button", p) });
		}
		panel.themeImages = new[] { Selecter("Slot0", p, false), Selecter("Slot1", p, false) };
		panel.viewsText = Label("Views", p);
		panel.subscribersText = Label("Subscribers", p);
		return panel;
	}

	/// <summary>
	/// Setting parent through the property keeps the world position, and a new object sits at the
	/// world origin, so under a parent placed at (0, 300, 0) it would get local position (0, -300,
	/// 0).
	/// </summary>
	static GameObject Make(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent)
	{
		return Add<Text>(name, parent);
	}

	static Image Picture(string name, Transform parent)
	{
		Image image = Add<Image>(name, parent);
		// Every picture gets a size of 300 by 40.
		image.rectTransform.sizeDelta = new Vector2(300, 40);
		return image;
	}

	static VideoThemeSelecter Selecter(string name, Transform parent, bool trending)
	{
		VideoThemeSelecter selecter = Add<VideoThemeSelecter>(name, parent);
		selecter.trending = trending;
		// Each selecter carries its own Image and Outline on the same object; trending marks the
		// three trend slots.
		selecter.image = selecter.gameObject.AddComponent<Image>();
		selecter.outline = selecter.gameObject.AddComponent<Outline>();
		return selecter;
	}

	static StatBar MakeStatBar(string name, Transform parent)
	{
		// A stat bar's Fill and Fader images are picture children of the bar.
		StatBar bar = Add<StatBar>(name, parent);
		bar.bar = Picture("Fill", bar.transform);
		bar.fader = Picture("Fader", bar.transform);
		return bar;
	}
}
