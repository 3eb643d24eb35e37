using System;
using LANRIDOR;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on cleared preferences and plays it as the host does.
/// </summary>
public abstract class Play
{
	protected GameScene scene;

	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		scene = Start();
	}

	protected static GameScene Start()
	{
		GameScene started = GameScene.Build();
		Engine.RunFrame(0.02f);
		return started;
	}

	protected static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.1f)
		{
			Engine.RunFrame(0.1f);
		}
	}

	protected VideoThemeSelecter ThemeButton(VideoTheme theme)
	{
		return Array.Find(scene.capture.firstSelecter.transform.parent.GetComponentsInChildren<VideoThemeSelecter>(true), o => o.theme == theme);
	}

	protected VideoPanel Panel
	{
		get { return scene.capture.videoPanel; }
	}

	/// <summary>
	/// Opens the capture screen anew, chooses both themes and starts editing.
	/// </summary>
	protected void StartEditing(VideoTheme first, VideoTheme second)
	{
		GameManager.Instance.SetGameState(GameManager.GameState.Game);
		GameManager.Instance.SetGameState(GameManager.GameState.CaptureVideo);
		ThemeButton(first).Tap();
		ThemeButton(second).Tap();
		// A frame passes between the taps, as for a player.
		Engine.RunFrame(0.1f);
		Panel.Action();
	}

	/// <summary>
	/// Edits until the video awaits publishing.
	/// </summary>
	protected void EditVideo(VideoTheme first, VideoTheme second)
	{
		StartEditing(first, second);
		// The edit has just run out, as if the taps and the clock had caught up with it.
		Panel.video.createdTime = DateTime.Now.AddSeconds(-Panel.video.editingDuration - 1);
		Engine.RunFrame(0.1f);
	}

	protected Video PublishVideo(VideoTheme first, VideoTheme second)
	{
		EditVideo(first, second);
		Video video = Panel.video;
		Panel.Action();
		return video;
	}

	/// <summary>
	/// Edits a Piracy video and publishes it where the first random value drawn lies in [low, high).
	/// </summary>
	protected Video PiracyVideoOnDraw(float low, float high)
	{
		int seed = 0;
		do
		{
			UnityEngine.Random.InitState(++seed);
		}
		while (UnityEngine.Random.value is var draw && (draw < low || draw >= high));
		EditVideo(VideoTheme.Piracy, VideoTheme.Action);
		UnityEngine.Random.InitState(seed);
		Panel.Action();
		return Panel.video;
	}
}
