/*
 * Creates panels for up to ten of the most viewed videos when enabled and destroys them when
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChannelTopVideosScreen : GameScreen {
	//Monobehaviour	
	public Transform videoPanelsTarget;
	
	private List<Video> videos;
	private List<VideoPanel> panels;
	private int topCount = 10;

	public override void Initialize() {
		if(!initialized) {
			panels = new List<VideoPanel>();
			
			initialized = true;
		}
	}

	private void OnEnable() {
		videos = new List<Video>(VideoController.Instance.videos);
		videos.Sort(delegate(Video x, Video y) {
			if(x.views == y.views)
				return 0;
			else if(x.views > y.views)
				return -1;
			else
				return 1;
		});


		for(int i = 0; i < topCount && i < videos.Count; i++) {
			// Banned videos still use one of the ten slots but get no panel.
			if(!videos[i].banned)
				panels.Add(VideoController.Instance.PushVideoPanel(videos[i], videoPanelsTarget));
		}
	}

	private void OnDisable() {
		// i-- then i++ leave i at 0, so each pass destroys and removes the first panel until the
		// list is empty.
		for(int i = 0; i < panels.Count; i--, i++) {
			Destroy(panels[i].gameObject);
			panels.RemoveAt(i);
		}
	}

	private void UpdateScreen() {

	}
}
