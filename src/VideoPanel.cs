/*
 * Displays one video's lifecycle and moves it from state to state. Update runs every frame. It
 * syncs the theme selectors, shows only the status button that matches the video's status, and
 * writes the text for that status. Action moves Creating to Editing, and Await to either Published
 * or Banned. Editing becomes Await on its own once the progress fill reaches 1. The static flags
 * countdownRunning and stopSecondsPending are shared by every panel, and Unban acts on the panel
 * last registered through SetUnbanTarget.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LANRIDOR;

public class VideoPanel : MonoBehaviour
{
	/// <summary>
	/// Set only by SetUnbanTarget, which must run before Unban dereferences it.
	/// </summary>
	public static VideoPanel unbanTarget;

	[Serializable]
	public class VideoStatusButton
	{
		[HideInInspector]
		public string name;
		[HideInInspector]
		public VideoStatus status;
		public GameObject button;
	}

	public static float lastPublishTime;

	public List<VideoStatusButton> buttons;
	public GameObject blockedButton;
	public Text buttonText;
	public Image progressImage;
	public GameObject bannedButton;

	public Video video;
	public InputField nameText;

	public VideoThemeSelecter[] themeImages;

	public Text viewsText;
	public Text subscribersText;

	private float stopSeconds = 0f;

	public static bool countdownRunning = true;
	public static bool stopSecondsPending = true;
	public static bool t2 = true;

	/// <summary>
	/// Forces the registered panel's video to Published, then refreshes money, subscribers and the
	/// saved videos; that panel's next Update shows the published state.
	/// </summary>
	public static void Unban()
	{
		unbanTarget.video.status = VideoStatus.Published;
		UIController.Instance.UpdateMoney();
		UIController.Instance.UpdateSubs();
		VideoController.Instance.SaveVideos();
	}

	/// <summary>
	/// Keeps exactly one entry per VideoStatus value; if the count differs, the list is rebuilt and
	/// any assigned button objects are dropped. Entry i is then labelled with status i.
	/// </summary>
	void OnValidate()
	{
		var count = Enum.GetNames(typeof(VideoStatus)).Length;

		if (buttons.Count != count)
		{
			buttons = new List<VideoStatusButton>();
			for (int i = 0; i < count; i++)
			{
				buttons.Add(new VideoStatusButton());
			}
		}

		for (int i = 0; i < count; i++)
		{
			buttons[i].status = (VideoStatus)i;
			buttons[i].name = buttons[i].status.ToString();
		}
	}

	void Awake()
	{
		// Assumes themeImages has at least as many entries as video.themes.
		for (int i = 0; i < video.themes.Count; i++)
		{
			themeImages[i].theme = null;
			themeImages[i].Initialize();
		}

		bannedButton.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		nameText.textComponent.text = video.name;
		nameText.text = video.name;
	}

	void OnEnable()
	{
		// Refreshes at once so the panel is current before its first frame.
		Update();
	}

	public void Update()
	{
		nameText.interactable = video.status == VideoStatus.Creating;

		for (int i = 0; i < video.themes.Count; i++)
		{
			if(video.status != VideoStatus.Creating)
			{
				themeImages[i].tapable = false;
			}
			
			// Initialize runs only when the theme actually changed, not on every frame.
			if (themeImages[i].theme != video.themes[i])
			{
				themeImages[i].theme = video.themes [i];
				themeImages[i].Initialize ();
			}
		}

		// The first two themes must both be chosen; the Creating text and Action check the same
		// condition.
		if (video.themes [0] == null || video.themes [1] == null)
			blockedButton.SetActive (true);
		else
			blockedButton.SetActive (false);

		foreach(var item in buttons)
		{
			item.button.SetActive(item.status == video.status);
		}

		switch (video.status)
		{
			case VideoStatus.Creating:
				if (video.themes [0] == null || video.themes [1] == null) {
					buttonText.text = string.Empty;
				} else {
					stopSecondsPending = true;
					countdownRunning = true;
					var duration = Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration();
					// ts is about duration seconds, so a duration of 90 shows "01:30"; only the
					// minutes and seconds components are shown.
					var ts = DateTime.Now.AddSeconds(duration).Subtract(DateTime.Now);
					buttonText.text = "CREATE GAME:\n" + string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
				}
				break;
			case VideoStatus.Editing:
				if (countdownRunning) {
					// The extra second rounds the display up: 0.5 s into a 60 s edit, ts is 60.5 s
					// and shows "01:00".
					var ts = video.createdTime.AddSeconds(video.editingDuration + 1f).Subtract(DateTime.Now);
					buttonText.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
					var remaining = (float)ts.TotalSeconds;
					// With a 60 s edit and 15 s left, fill is (60 - 15) / 60 = 0.75.
					progressImage.fillAmount = (video.editingDuration - remaining) / video.editingDuration;
					if (stopSecondsPending) {
						// stopSeconds is taken from the first reading of the seconds component,
						// minus 25. Once the seconds fall below it, countdownRunning stays false
						// and this block stops updating until the next video is created.
						stopSeconds = ts.Seconds - 25;
						stopSecondsPending = false;
					}
					if (stopSeconds > ts.Seconds) {
						countdownRunning = false;
						stopSecondsPending = true;
					}
				}
				// This is checked even when countdownRunning is false. Calling Update again shows
				// PUBLISH in the same frame.
				if (progressImage.fillAmount >= 1f)
				{
					video.status = VideoStatus.Await;
					Update();
				}
				break;
			case VideoStatus.Await:
				buttonText.text = "PUBLISH";
				break;
			case VideoStatus.Published:
				buttonText.text = string.Empty;
				viewsText.text = "+" + video.views;
				subscribersText.text = "+" + video.subscribers;
				if (bannedButton.activeSelf)
				{
					bannedButton.SetActive(false);
				}
				break;
			case VideoStatus.Banned:
				buttonText.text = string.Empty;
				// Set on every frame while the status is Banned.
				video.banned = true;
				if (!bannedButton.activeSelf)
				{
					bannedButton.SetActive(true);
				}
				break;
		}
	}

	public void ChangeName(string videoName)
	{
		video.name = videoName;
	}

	public void Action()
	{
		switch (video.status)
		{
			case VideoStatus.Creating:
			// Without both themes, pressing does nothing.
			if(video.themes[0] != null)
				if(video.themes[1] != null)
			{
				video.status = VideoStatus.Editing;
				video.StartEdit();
				CaptureVideoScreen.Instance.StartEditing();
			}
				break;
			case VideoStatus.Await:
				if (video.themes.Contains(VideoTheme.Piracy))
				{
					// Each ShockAbility level lowers the ban chance by 0.065. Level 0 gives 0.75,
					// level 4 gives 0.49, and from level 12 the chance is negative, so
					// Random.value never passes.
					var chance = 0.75f - 0.065f * Player.Instance.GetAbility<ShockAbility>().level;
					if (UnityEngine.Random.value <= chance)
					{
						video.status = VideoStatus.Banned;
						VideoController.Instance.banSound.Play();
					}
					else
					{
						video.status = VideoStatus.Published;
						VideoController.Instance.publishSound.Play();
						CheckPublish();
					}
				}
				else
				{
					video.status = VideoStatus.Published;
					VideoController.Instance.publishSound.Play();
					CheckPublish();
				}
				// Runs for both banned and published videos, followed by adding, saving,
				// refreshing money and redrawing.
				video.Publish();
				VideoController.Instance.AddVideo();
				VideoController.Instance.SaveVideos();
				UIController.Instance.UpdateMoney();
				Update();
				break;
		}
	}

	void CheckPublish()
	{
		// Called only after a successful publish.
		GBNHZshow.Instance.Show ("missiontrigger1");
	}

	public void SetUnbanTarget()
	{
		// Makes this panel the one the static Unban acts on.
		unbanTarget = this;
	}
}
