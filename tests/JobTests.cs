/*
 * Plays the example game end to end through Play's helpers and checks what its screens,
 * controllers and saved preferences show afterwards. Each test starts on the scene the Play
 * constructor built on cleared preferences. It drives that scene by switching game states, tapping
 * buttons and running engine frames, and often moves a video's createdTime back instead of
 * waiting. Where a result hangs on a random draw, InitState fixes the seed first.
 */
using System;
using System.IO;
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the inherited constructor clears the preferences
/// and builds a fresh scene every time.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void StartRestoresWhatTheLastRunSaved()
	{
		Video video = PublishVideo(VideoTheme.RPG, VideoTheme.Action);
		// These are written after the publish and read back by the scene that Start builds next;
		// an ability's level is kept under Ability_, its full type name and _level.
		PlayerPrefs.SetInt("Ability_LANRIDOR.MakeVideoAbility_level", 2);
		PlayerPrefs.SetInt("spentMoney", 1);
		PlayerPrefs.SetString("channelName", "Saved");

		scene = Start();

		Assert.Single(VideoController.Instance.videos);
		// Money is expected to be the views less the saved spentMoney, so a video of 120 views
		// with 1 spent shows 119.
		Assert.Equal((video.views - 1).ToString(), UIController.Instance.moneyCounters[0].text);
		Assert.Equal(video.subscribers.ToString(), UIController.Instance.subsCounters[0].text);
		Assert.Equal(2, Player.Instance.GetAbility<MakeVideoAbility>().level);
		Assert.Equal("Saved", scene.channelInfo.channelNameTexts[1].text);
		Assert.False(scene.buyable.ability.enabled);
	}

	[Fact]
	public void ChoosingThemesFillsTheSlotsInTurn()
	{
		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		Assert.Equal("GAME NAME #1", Panel.video.name);

		ThemeButton(VideoTheme.RPG).Tap();
		ThemeButton(VideoTheme.Jungle).Tap();
		// Only two slots are filled, so this third tap is expected to change nothing, and the
		// Racing button stays shown while the chosen ones hide.
		ThemeButton(VideoTheme.Racing).Tap();
		Engine.RunFrame(0.1f);
		Assert.Equal(new VideoTheme?[] { VideoTheme.RPG, VideoTheme.Jungle }, Panel.video.themes);
		Assert.False(ThemeButton(VideoTheme.RPG).gameObject.activeSelf);
		Assert.True(ThemeButton(VideoTheme.Racing).gameObject.activeSelf);
		Assert.StartsWith("CREATE GAME:\n00:2", Panel.buttonText.text);

		Panel.themeImages[0].Tap();
		Assert.Null(Panel.video.themes[0]);
		Assert.True(ThemeButton(VideoTheme.RPG).gameObject.activeSelf);
		Assert.Equal(VideoController.trendThemes[0].ToString(), scene.capture.trending[0].image.sprite.name);
		Assert.Equal("Unknown", scene.capture.trending[2].image.sprite.name);
	}

	[Fact]
	public void TheNameCanBeTypedWhileTheVideoIsCreatedOnly()
	{
		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		Assert.True(Panel.nameText.interactable);
		// The name can be changed while themes are chosen; once the edit has run out, the name is
		// kept and the field is locked.
		Panel.ChangeName("Mine");

		EditVideo(VideoTheme.RPG, VideoTheme.Action);
		Assert.Equal("Mine", Panel.video.name);
		Assert.False(Panel.nameText.interactable);
	}

	[Fact]
	public void EditingCountsDownToPublish()
	{
		StartEditing(VideoTheme.RPG, VideoTheme.Action);
		// Moving createdTime 6 seconds back and running 0.5 seconds of frames puts the edit about
		// 6.5 seconds in, with the status still Editing.
		Panel.video.createdTime = DateTime.Now.AddSeconds(-6);
		Frames(0.5f);

		Assert.Equal(VideoStatus.Editing, Panel.video.status);
		Assert.Equal(Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration(), Panel.video.editingDuration);
		Assert.InRange(Panel.progressImage.fillAmount, 0.2f, 0.3f);
		Assert.Equal(1, scene.capture.editingBackground.color.a);
		Assert.Same(scene.capture.videoPanelEditingTarget, Panel.transform.parent);
		Assert.Equal("00:1", Panel.buttonText.text.Substring(0, 4));

		Panel.video.createdTime = DateTime.Now.AddSeconds(-Panel.video.editingDuration - 1);
		Engine.RunFrame(0.1f);
		Assert.Equal(VideoStatus.Await, Panel.video.status);
		Assert.Equal("PUBLISH", Panel.buttonText.text);

		// Coming back to an edit that ended a while ago leaves the next video its timer.
		Panel.Action();
		StartEditing(VideoTheme.Horror, VideoTheme.Action);
		Engine.RunFrame(0.1f);
		GameManager.Instance.SetGameState(GameManager.GameState.Game);
		Panel.video.createdTime = DateTime.Now.AddSeconds(-Panel.video.editingDuration - 5);
		// No frame runs after the return, so entering CaptureVideo itself is expected to notice
		// that the edit ran out while the screen was closed.
		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		Assert.Equal(VideoStatus.Await, Panel.video.status);
		Panel.Action();
		EditVideo(VideoTheme.RPG, VideoTheme.Horror);
		Assert.Equal(VideoStatus.Await, Panel.video.status);
	}

	[Fact]
	public void TapsCutEditingUpToTheLimitAndReturnToTheGameWithoutAVideo()
	{
		StartEditing(VideoTheme.RPG, VideoTheme.Action);
		Video video = VideoController.Instance.videoInProgress;
		DateTime created = video.createdTime;
		// maxTaps + 2 taps move createdTime back by exactly maxTaps seconds: each counted tap is
		// one second, and the two extra taps change nothing.
		for (int i = 0; i < scene.tapper.maxTaps + 2; i++)
		{
			scene.tapper.Tap();
		}
		Assert.Equal(created.AddSeconds(-scene.tapper.maxTaps), video.createdTime);

		VideoController.Instance.videoInProgress = null;
		scene.tapper.Tap();
		Assert.Equal(GameManager.GameState.Game, GameManager.Instance.state);
		Assert.False(scene.capture.gameObject.activeSelf);
	}

	[Fact]
	public void PublishingAddsTheVideoToTheChannel()
	{
		Video video = PublishVideo(VideoTheme.RPG, VideoTheme.Action);

		Assert.Equal(VideoStatus.Published, video.status);
		Assert.True(video.views > 0 && video.subscribers > 0);
		Assert.True(VideoController.Instance.publishSound.isPlaying);
		Assert.Null(VideoController.Instance.videoInProgress);
		Assert.Contains("\"views\":" + video.views, PlayerPrefs.GetString("videos"));
		Assert.Equal(video.views.ToString(), UIController.Instance.moneyCounters[0].text);
		Assert.Equal(video.subscribers.ToString(), UIController.Instance.subsCounters[0].text);
		Assert.Equal("+" + video.views, Panel.viewsText.text);
	}

	[Fact]
	public void UnbanPublishesTheBannedVideo()
	{
		// A first draw below 0.5 keeps the Piracy video from earning, so money is still 0 until it
		// is unbanned.
		Video video = PiracyVideoOnDraw(0, 0.5f);
		Assert.Equal("0", UIController.Instance.moneyCounters[0].text);

		Panel.SetUnbanTarget();
		// Unban is static, so the panel it acts on is named first with SetUnbanTarget.
		VideoPanel.Unban();
		Assert.Equal(VideoStatus.Published, video.status);
		Assert.Equal(video.views.ToString(), UIController.Instance.moneyCounters[0].text);
	}

	[Fact]
	public void LeavingSendsThePublishedVideoToTheChannel()
	{
		PublishVideo(VideoTheme.RPG, VideoTheme.Action);
		VideoPanel published = Panel;
		UnityEngine.Random.InitState(3);
		GameManager.Instance.SetGameState(GameManager.GameState.Game);

		Assert.Same(UIController.Instance.channelButton, published.transform.parent);
		Assert.True(ThemeButton(VideoTheme.RPG).gameObject.activeSelf);
		// Reseeding with 3 and drawing one theme index replays the first draw made on leaving,
		// which is expected to give the first trend.
		UnityEngine.Random.InitState(3);
		VideoTheme firstTrend = (VideoTheme)UnityEngine.Random.Range(0, VideoController.Instance.themesCount);
		Assert.Equal(firstTrend, VideoController.trendThemes[0]);
		Frames(1.2f);
		Assert.True(published == null);

		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		Assert.Equal("GAME NAME #2", Panel.video.name);
	}

	[Fact]
	public void ChannelInfoShowsNameTopThemesAndCount()
	{
		PublishVideo(VideoTheme.RPG, VideoTheme.Action);
		PublishVideo(VideoTheme.Horror, VideoTheme.Action);
		GameManager.Instance.SetGameState(GameManager.GameState.ChannelInfo);

		Assert.All(scene.channelInfo.channelNameTexts, o => Assert.Equal("Vlog", o.text));
		// Action is in both videos, and RPG and Horror are in one each, so Action leads the top
		// themes.
		Assert.Equal(VideoTheme.Action, scene.channelInfo.topThemesIcons[0].theme);
		Assert.Equal("2", scene.channelInfo.videosCountText.text);

		scene.channelInfo.channelNameTexts[0].text = "Mine";
		scene.channelInfo.ChangeName();
		Assert.Equal("Mine", PlayerPrefs.GetString("channelName"));
	}

	[Fact]
	public void TopVideosShowTheMostViewedAndSkipBanned()
	{
		Video published = PublishVideo(VideoTheme.RPG, VideoTheme.Action);
		PiracyVideoOnDraw(0, 0.5f);
		GameManager.Instance.SetGameState(GameManager.GameState.ChannelTopVideos);

		Transform panels = UnityEngine.Object.FindObjectOfType<ChannelTopVideosScreen>().videoPanelsTarget;
		VideoPanel[] shown = panels.GetComponentsInChildren<VideoPanel>(true);
		// The Piracy video drawn below 0.5 is left out, leaving one panel for the published video.
		Assert.Same(published, Assert.Single(shown).video);

		GameManager.Instance.SetGameState(GameManager.GameState.Game);
		Assert.Empty(panels.GetComponentsInChildren<VideoPanel>(true));
	}

	[Fact]
	public void ShopSellsLevelsFromTheSheet()
	{
		VideoController.Instance.videos.Add(new Video { status = VideoStatus.Published, views = 100 });
		scene.shop.gameObject.SetActive(true);
		UpgradableAbility stat = scene.shopRows[5];
		Assert.Equal("Energy", stat.nameText.text);
		Assert.Equal(new[] { 25, 60, 150 }, stat.levelsPrices);

		stat.Buy();
		Assert.Equal(1, stat.ability.level);
		Assert.Equal(15, ((StatAbility)stat.ability).value);
		// 100 money less the 25 for level 1 leaves 75; the next price shown is 60, and the bar is
		// one level of three full.
		Assert.Equal("75", UIController.Instance.moneyCounters[0].text);
		Assert.Equal(1, PlayerPrefs.GetInt("Ability_LANRIDOR.StatAbility_level"));
		Assert.True(scene.shop.aud_source.isPlaying);
		Assert.Equal("60", stat.priceText.text);
		Assert.Equal(1f / 3, stat.bar.image.fillAmount, 3);

		stat.Buy();
		stat.Buy();
		// The second buy costs 60 and leaves 15; the third asks 150, which cannot be paid, so the
		// level stays 2 and the button stays.
		Assert.Equal(2, stat.ability.level);
		Assert.Equal("15", UIController.Instance.moneyCounters[0].text);
		Assert.True(stat.buyButton.activeSelf);

		stat.ability.level = 3;
		Engine.RunFrame(0.1f);
		Assert.False(stat.buyButton.activeSelf);
		Assert.Equal("+1", ((ItemBar)scene.shopRows[6].bar).bonusText.text);
	}

	[Fact]
	public void CountersAndPrestigeFollowTheGame()
	{
		VideoController.Instance.videos.Add(new Video { status = VideoStatus.Published, views = 40, subscribers = 7 });
		UIController.Instance.UpdateMoney();
		Assert.Equal("40", UIController.Instance.moneyCounters[0].text);
		Assert.Equal("7", UIController.Instance.subsCounters[0].text);

		ItemAbility[] items = Player.Instance.items;
		items[0].level = 2;
		items[0].UpdateLevel();
		// Studio counts three levels and the merch one, since its level 0 shows an item.
		Assert.Equal(0.5f, UIController.Instance.prestigeBar.FillAmount);
		Assert.True(items[0].items[1].activeSelf && !items[0].items[0].activeSelf);
		items[1].level = 1;
		Assert.Equal(1, UIController.Instance.UpdatePrestige());
	}

	[Fact]
	public void ProgressBarAndFadeShowAndHide()
	{
		UIController ui = UIController.Instance;
		var sprite = new Sprite { name = "Coin" };
		ui.ShowProgress(sprite, 2, 1, false);
		Assert.True(ui.progressBar.gameObject.activeSelf);
		Assert.Equal(1, ui.progressBar.FillAmount);
		Assert.Same(sprite, ui.progressBarIcon.sprite);
		Frames(1.1f);
		Assert.False(ui.progressBar.gameObject.activeSelf);

		// A low bar hidden while it blinks blinks again when it is shown again.
		for (int shown = 0; shown < 2; shown++)
		{
			ui.ShowProgress(sprite, 0.1f, 0.5f, false);
			Frames(0.2f);
			Assert.True(ui.progressBar.fader.color.a < 1);
			Frames(0.4f);
		}

		ui.ShowProgressBar(sprite, 0.2f, 0.6f, 2, false);
		Frames(1f);
		// The range fits an even move from 0.2 to 0.6 over 2 seconds: after 1 second, 0.2 + 0.4 ×
		// 1/2 = 0.4.
		Assert.InRange(ui.progressBar.FillAmount, 0.38f, 0.42f);
		ui.ResetProgressBar(sprite, 0.5f);
		// ResetProgressBar sets the width at once: 0.5 of a 300 wide bar is 150, just as 0.1 gives
		// 30 in the StatBar test.
		Assert.Equal(150, ui.progressBar.bar.rectTransform.sizeDelta.x);

		ui.FadeTo(new Color(0, 0, 0, 0.5f), 0.5f);
		Frames(0.6f);
		Assert.Equal(0.5f, ui.fadeScreen.color.a);
	}

	[Fact]
	public void StatBarEasesAndBlinksEachTimeItDropsLow()
	{
		StatBar bar = UIController.Instance.prestigeBar;
		bar.FillRaw(1);
		bar.FillAmount = 0.5f;
		Engine.RunFrame(0.1f);
		// One 0.1 second frame eases from 1 toward 0.5 only as far as 0.6, that is 180 of a 300
		// wide bar; FillRaw then sets 0.1, or 30, at once.
		Assert.Equal(180, bar.bar.rectTransform.sizeDelta.x, 2);
		bar.FillRaw(0.1f);
		Assert.Equal(30, bar.bar.rectTransform.sizeDelta.x, 2);

		for (int drop = 0; drop < 2; drop++)
		{
			// Each pass drops the bar low again, and two frames are expected to start a blink; the
			// rise to 1 ends it with full alpha.
			bar.FillAmount = 0.1f;
			Engine.RunFrame(0.1f);
			Engine.RunFrame(0.1f);
			Assert.True(bar.fader.color.a < 1);
			bar.FillAmount = 1;
			Frames(0.3f);
			Assert.Equal(1, bar.fader.color.a);
		}

		// With a Filled image the bar is expected to move the image's own fillAmount instead of
		// the width, and one frame from 0 toward the target of 1 lands between 0.1 and 0.3.
		bar.bar.type = Image.Type.Filled;
		bar.bar.fillAmount = 0;
		Engine.RunFrame(0.1f);
		Assert.InRange(bar.bar.fillAmount, 0.1f, 0.3f);
	}

	[Fact]
	public void TutorialPausesStepsAndHandsBack()
	{
		GameManager.Instance.SetGameState(GameManager.GameState.ChannelInfo);
		scene.tutorial.gameObject.SetActive(true);
		Assert.Equal(0, Time.timeScale);
		Assert.True(scene.tutorial.panels[0].activeSelf);

		scene.tutorial.NextPanel();
		Assert.True(scene.tutorial.panels[1].activeSelf && !scene.tutorial.panels[0].activeSelf);
		scene.tutorial.NextPanel();
		// The third NextPanel is expected to close the tutorial, restore timeScale and return to
		// Game rather than to the ChannelInfo state that was open.
		scene.tutorial.NextPanel();
		Assert.False(scene.tutorial.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameManager.GameState.Game, GameManager.Instance.state);
	}

	[Fact]
	public void ThemeLabelFollowsThePointerUntilHidden()
	{
		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		VideoThemeSelecter button = ThemeButton(VideoTheme.Horror);
		button.ShowLabel(true);
		GameObject label = button.label;
		// A second ShowLabel(true) is expected to keep the existing label rather than add another.
		button.ShowLabel(true);
		Assert.Same(label, button.label);
		Assert.Equal("Horror", label.GetComponentInChildren<Text>(true).text);
		Input.mousePosition = new Vector3(10, 20, 0);
		Engine.RunFrame(0.1f);
		Assert.Equal(20, label.transform.position.y);

		button.ShowLabel(false);
		Assert.True(label == null);
	}

	[Fact]
	public void GridFollowsTheAspectRatio()
	{
		GridLayoutGroup grid = UnityEngine.Object.FindObjectOfType<GridLayoutGroup>();
		Assert.Equal(76, grid.padding.left);
		Assert.Equal(280, grid.cellSize.y);

		Screen.SetResolution(1920, 1080, true);
		grid = Start().root.GetComponentInChildren<GridLayoutGroup>(true);
		// The resolution is put back before the checks, so later tests run in portrait; the grid
		// keeps what it set while the landscape scene was built.
		Screen.SetResolution(1080, 1920, true);
		Assert.Equal(0, grid.padding.left);
		Assert.Equal(-10, grid.spacing.y);
	}

	[Fact]
	public void ProximitySdkStartsOncePerSession()
	{
		// isInited is static and survives earlier tests in the same process, so it is reset to let
		// this test see a first start.
		typeof(StartTamoco).GetField("isInited", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		Start();
		Start();
		Console.SetOut(console);

		// CallStatic logs each Java call to the console with its arguments joined by a comma and a
		// space, so two pieces after the split mean one call across both starts.
		string[] calls = log.ToString().Split("setApiIdAndSecret");
		Assert.Equal(2, calls.Length);
		Assert.Contains("YOUR_API_ID, YOUR_API_SECRET", calls[1]);
	}

	[Fact]
	public void AdsControlKeepsOneInstance()
	{
		PlayerPrefs.SetInt("countWinLose", 3);
		scene = Start();
		Ads_Control ads = Ads_Control.Instance;
		Assert.Same(scene.root, ads.transform.parent.gameObject);
		Assert.Equal(3, typeof(Ads_Control).GetField("countWinLose", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ads));

		var extra = new GameObject("Extra", typeof(Ads_Control));
		// A second Ads_Control is expected to deactivate its own object, leaving the first as
		// Instance.
		Assert.False(extra.activeSelf);
		UnityEngine.Object.Destroy(scene.root);
		UnityEngine.Object.Destroy(extra);
		Assert.Equal("AdsControl", Ads_Control.Instance.gameObject.name);
		UnityEngine.Object.Destroy(Ads_Control.Instance.gameObject);
	}
}
