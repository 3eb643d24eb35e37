/*
 * Shows the channel's saved name, the video count and its most used themes, recounted across every
 * stored video each time the screen is enabled.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ChannelInfoScreen : GameScreen {
	//Monobehaviour
	public string channelName = "Vlog";
	public VideoThemeSelecter[] topThemesIcons;
	public Text[] channelNameTexts;
	public Text videosCountText;

	public class ThemesRating {
		public VideoTheme theme;
		public int count;
	}
	
	public override void Initialize() {
		if(!initialized) {
			channelName = PlayerPrefs.GetString("channelName", channelName);

			foreach(Text t in channelNameTexts) {
				t.text = channelName;
			}

			initialized = true;
		}
	}

	private void OnEnable() {
		List<ThemesRating> themes = new List<ThemesRating>();

		foreach(var video in VideoController.Instance.videos) {
			foreach(var t in video.themes) {
				if(t == null)
					continue;
				ThemesRating rating = themes.Find(o => o.theme == t);
				if(rating == null) {
					rating = new ThemesRating();
					rating.theme = t.Value;
					themes.Add(rating);
				}

				rating.count++;
			}
		}

		// Sorts by count, highest first; equal counts compare as 0, so their relative order is not
		// fixed.
		themes.Sort(delegate(ThemesRating x, ThemesRating y) {
			if(x.count == y.count)
				return 0;
			else if(x.count > y.count)
				return -1;
			else
				return 1;
		});

		for(int i = 0; i < topThemesIcons.Length; i++) {
			// Icons beyond the number of distinct themes get a null theme, e.g. two themes and
			// three icons leave the third empty.
			if(i > themes.Count-1) {
				topThemesIcons[i].theme = null;
			} else {
				topThemesIcons[i].theme = themes[i].theme;
			}
			topThemesIcons[i].Initialize();
		}

		videosCountText.text = VideoController.Instance.videos.Count.ToString();
	}

	//calls tap button
	public void ChangeName() {
		// Saves whatever the first name text shows; Initialize reads it back on the next start.
		PlayerPrefs.SetString("channelName", channelNameTexts[0].text);
	}
}
