/*
 * Keeps the list of videos and the one being made, saves both as JSON strings in PlayerPrefs and
 * loads them on Awake. The trend themes live in a static list that NewTrend refills with distinct
 * random themes, one for each knownThemes entry, and PushVideoPanel copies the panel template for
 * a given video.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the channel's videos and the one in progress, saves them, and draws the trending themes.
/// </summary>
public class VideoController : MonoBehaviour
{
	[Serializable]
	public class ThemeSprite
	{
		public VideoTheme theme;
		public Sprite sprite;
	}

	static VideoController instance;
	public static VideoController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<VideoController>();
			}
			return instance;
		}
	}

	/// <summary>
	/// System.Text.Json skips public fields unless IncludeFields is set, so this lets Video's
	/// fields round-trip.
	/// </summary>
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

	public static List<VideoTheme> trendThemes = new List<VideoTheme>();

	public List<Video> videos = new List<Video>();
	public Video videoInProgress;

	/// <summary>
	/// One entry for each trending slot; true shows that slot's trend theme.
	/// </summary>
	public bool[] knownThemes;
	public List<ThemeSprite> themes;
	public Sprite emptyThemeSprite;
	public Sprite unknownThemeSprite;
	public VideoPanel videoPanel;
	public GameObject themeLabel;
	public Transform themeLabelContainer;
	public AudioSource banSound;
	public AudioSource publishSound;

	public int themesCount
	{
		get { return Enum.GetValues(typeof(VideoTheme)).Length; }
	}

	void Awake()
	{
		// SaveVideos writes both keys together, so this one key stands for both.
		if (PlayerPrefs.HasKey("videos"))
		{
			videos = JsonSerializer.Deserialize<List<Video>>(PlayerPrefs.GetString("videos"), json);
			videoInProgress = JsonSerializer.Deserialize<Video>(PlayerPrefs.GetString("videoInProgress"), json);
		}
		NewTrend();
	}

	public VideoPanel PushVideoPanel(Video video, Transform parent)
	{
		VideoPanel panel = Instantiate(videoPanel, parent);
		panel.video = video;
		return panel;
	}

	public void SaveVideos()
	{
		PlayerPrefs.SetString("videos", JsonSerializer.Serialize(videos, json));
		PlayerPrefs.SetString("videoInProgress", JsonSerializer.Serialize(videoInProgress, json));
	}

	public void AddVideo()
	{
		videos.Add(videoInProgress);
		videoInProgress = null;
	}

	public void NewTrend()
	{
		trendThemes.Clear();
		// Draws until every slot has a different theme, so knownThemes must not be longer than the
		// 13 themes or the loop never ends; Range with ints excludes the top, giving 0 to 12.
		while (trendThemes.Count < knownThemes.Length)
		{
			var theme = (VideoTheme)UnityEngine.Random.Range(0, themesCount);
			if (!trendThemes.Contains(theme))
			{
				trendThemes.Add(theme);
			}
		}
	}
}
