/*
 * Drives the video-creation screen: OnEnable makes sure a VideoPanel exists for the controller's
 * video in progress and refreshes the trending selecters, then Update animates the panel, editing
 * background and editing info by the video's status. The panel sits under videoPanelTarget while
 * Creating and moves under videoPanelEditingTarget afterwards. Disabling the screen with a
 * published or banned video hands the panel to the channel, so the next OnEnable builds a new one.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class CaptureVideoScreen : GameScreen {
	
	// singleton
	private static CaptureVideoScreen instance;
	public static CaptureVideoScreen Instance {
		get {
			// Looked up in the scene on first access and cached; while none exists the lookup
			// repeats and returns null.
			if (instance == null) {
				instance = FindObjectOfType<CaptureVideoScreen>();
			}
			return instance;
		}
	}
	// fields
	public Transform videoPanelTarget; // "instantiate at"
	public Transform videoPanelEditingTarget; // "instantiate at"
	public GameObject doubleVideoViews;
	public Image editingBackground;
	public VideoThemeSelecter firstSelecter;
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public VideoPanel videoPanel;
	public Transform editingInfo;

	public VideoThemeSelecter[] trending;

	private float backgroundAlphaProgress;
	public float backgroundAlphaDuration = 1;
	public bool doubled = false;

	// Monobehaviour
	public override void Initialize() {
		if(!initialized) {
			InitializeThemes();
			initialized = true;
		}
	}

	private void OnEnable() {
		// Does nothing until Initialize has run; Update is called at the end so positions and
		// colours are applied at once.
		if(!initialized)
			return;
		
		CheckVideoPanel();
		UpdateThemesScreen();
		Update();
	}

	private void OnDisable() {
		// A published or banned video leaves this screen: its panel moves to the channel, every
		// selecter under the template's parent, inactive ones included, is re-activated, and
		// NewTrend is called.
		if (videoPanel != null)
			if (videoPanel.video.status == VideoStatus.Published || videoPanel.video.status == VideoStatus.Banned) {
				UIController.Instance.MoveVideoPanelToChannel(videoPanel);
				foreach(var s in firstSelecter.transform.parent.GetComponentsInChildren<VideoThemeSelecter>(true)) {
					s.gameObject.SetActive(true);
				}
				VideoController.Instance.NewTrend();
			}
	}

	private int count = 0;
	void Update() {
		if(videoPanel!=null) {
			if(videoPanel.video.status == VideoStatus.Creating) {
				editingBackground.gameObject.SetActive(false);
				// Each frame covers a fraction Time.deltaTime*8 of the remaining distance, about
				// 0.13 at 60 fps, so the info eases toward local x = -1000.
				editingInfo.localPosition = Vector3.Lerp(editingInfo.localPosition, Vector3.left*1000, Time.deltaTime*8);
				return;
			}

			Color c = Color.white;
			if(videoPanel.video.status == VideoStatus.Editing) {
				TimeSpan sinceCreated = DateTime.Now.Subtract(videoPanel.video.createdTime);
				// Fades in over backgroundAlphaDuration seconds: with the default 1, half a second
				// after creation gives alpha 0.5, and later times stay at 1.
				backgroundAlphaProgress = Mathf.Clamp01((float)sinceCreated.TotalSeconds / backgroundAlphaDuration);
				c.a = backgroundAlphaProgress;

				editingInfo.localPosition = Vector3.Lerp(editingInfo.localPosition, Vector3.zero, Time.deltaTime*8);
			} else {
				editingInfo.localPosition = Vector3.Lerp(editingInfo.localPosition, Vector3.left*1000, Time.deltaTime*8);
			}

			if(doubleVideoViews != null) {
				if(videoPanel.video.status == VideoStatus.Published && !doubled)
				    doubleVideoViews.SetActive(true);
				else
					doubleVideoViews.SetActive(false);
			}


			editingBackground.color = c;
			editingBackground.gameObject.SetActive(true);

			// The panel is reparented once, on the first frame after its status leaves Creating.
			if(videoPanel.transform.parent != videoPanelEditingTarget.transform) {
				StartEditing();
			}
			
			videoPanel.transform.localPosition = Vector3.Lerp(videoPanel.transform.localPosition, Vector3.zero, Time.deltaTime*4);
		}
	}

	// "methods"
	void CheckVideoPanel() {
		// A new panel is needed when none exists or the current one sits under neither target, as
		// after OnDisable moved it to the channel.
		if(!videoPanel || (videoPanel.transform.parent != videoPanelTarget && videoPanel.transform.parent != videoPanelEditingTarget)) {
			// create new video panel 
			Video video = VideoController.Instance.videoInProgress;
			if(video == null) {
				video = new Video();
				// Numbered from the stored video count, so with 3 videos the name is "GAME NAME
				// #4".
				video.name = "GAME NAME #" + (VideoController.Instance.videos.Count + 1);
				VideoController.Instance.videoInProgress = video;
				videoPanel = VideoController.Instance.PushVideoPanel(video, videoPanelTarget);
				doubled = false;
			} else {
				if(video.status != VideoStatus.Creating) {
					videoPanel = VideoController.Instance.PushVideoPanel(video, videoPanelEditingTarget);
					videoPanel.transform.localPosition = Vector3.zero;
				} else
					videoPanel = VideoController.Instance.PushVideoPanel(video, videoPanelTarget);
			}
		}

		VideoThemeSelecter[] selecters = videoPanel.GetComponentsInChildren<VideoThemeSelecter>(true);

		foreach(VideoThemeSelecter selecter in selecters) {
			selecter.tapable = true;
		}

		videoPanel.Update();
	}

	void UpdateThemesScreen() {
		for(int i = 0; i < trending.Length; i++) {
			// trending, knownThemes and trendThemes are matched by index, so both controller
			// collections need at least trending.Length entries.
			if(VideoController.Instance.knownThemes[i]) {
				trending[i].theme = VideoController.trendThemes[i];
			} else {
				trending[i].theme = null;
			}

			trending[i].Initialize();
		}
	}
	
	void InitializeThemes() {
		// firstSelecter is both the RPG entry and the template; clones take theme values 1 up to
		// themesCount - 1 by casting the loop index.
		firstSelecter.theme = VideoTheme.RPG;
		firstSelecter.tapable = true;
		firstSelecter.Initialize();
		for(int i = 1; i < VideoController.Instance.themesCount; i++) {
			VideoThemeSelecter selecter = Instantiate(firstSelecter, firstSelecter.transform.parent);

			selecter.theme = (VideoTheme)i;
			selecter.tapable = true;
			selecter.Initialize();
			
			//bugfix jungle
			if (selecter.theme == VideoTheme.Jungle) {
				selecter.textLabel.color = new Color32(0, 108, 0, 255);
			}
		}
	}

	public void StartEditing() {
		// Setting parent keeps the world position, so Update's lerp then slides the panel to the
		// new parent's origin.
		videoPanel.transform.parent = videoPanelEditingTarget.transform;
	}
}
