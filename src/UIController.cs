/*
 * Updates HUD elements: money and subscriber counters, the prestige bar, a progress bar with an
 * icon, a screen fade, and the flight of video panels to the channel button. Progress-bar work
 * runs through a single coroutine slot, so starting a new display stops the previous one; fades
 * use their own slot in the same way. Instance looks up the scene's UIController on first use and
 * caches it.
 */
using LANRIDOR;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StatUpgrade
{
	public StatAbility ability;
	public Bar bar;

}

public class UIController : MonoBehaviour
{

	static UIController instance;
	public static UIController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UIController>();
			}
			return instance;
		}
	}
	public Text[] moneyCounters;
	public Text[] subsCounters;
	public StatUpgrade[] statsUpgrades;

	public Image fadeScreen;
	public Image damageFader;

	public StatBar progressBar;
	public Image progressBarIcon;

	public StatBar prestigeBar;


	public int previousPrestige= 0;
	
	public Transform channelButton;

	Coroutine fadeCoroutine;
	Coroutine progressBarCoroutine;

	public void UpdateMoney()
	{
		string money = GameManager.Instance.TotalScores.ToString();
		foreach (Text text in moneyCounters)
		{
			text.text = money;
		}
		// Refreshing money also refreshes the subscriber counters.
		UpdateSubs();
	}
	public void UpdateSubs()
	{
		string subs = GameManager.Instance.TotalSubs.ToString();

		foreach(Text text in subsCounters)
		{
			text.text = subs;
		}
	}

	public int UpdatePrestige()
	{
		float max = 0;
		// max counts upgrade steps: each item adds its items length, minus one unless
		// emptyAtZeroLevel is set; lengths 4 and 3, with only the first emptyAtZeroLevel, give 4 +
		// 2 = 6.
		foreach(ItemAbility item in Player.Instance.items)
		{
			max += item.items.Length;
			if (!item.emptyAtZeroLevel)
			{
				max--;
			}
		}

		int prestige = GameManager.Instance.Prestige;

		// A float division gives the bar fraction, so prestige 3 of max 6 fills the bar halfway.
		float prestigeF = prestige / max;

		prestigeBar.FillAmount = prestigeF;

		// Returns only the gain since the previous call, so values 3 then 5 return 2, and the
		// current value is kept for the next call.
		int newPrestige = prestige - previousPrestige;
		previousPrestige = prestige;
		return newPrestige;
	}

	public void MoveVideoPanelToChannel(VideoPanel panel)
	{
		StartCoroutine(MovePanel(panel));
	}
	IEnumerator MovePanel(VideoPanel panel)
	{
		// The panel moves toward a point 50 units below the button and shrinks, for at most one
		// real-time second, stopping early if the state leaves Game; it is destroyed either way.
		panel.transform.parent = channelButton;
		float startTime = Time.realtimeSinceStartup;
		while(startTime + 1> Time.realtimeSinceStartup && GameManager.Instance.state == GameManager.GameState.Game)
		{
			panel.transform.position = Vector3.Lerp(panel.transform.position, channelButton.position + Vector3.down * 50, Time.deltaTime*8);
			panel.transform.localScale = Vector3.Lerp(panel.transform.localScale, Vector3.zero, Time.deltaTime*6);
			yield return 0;
		}
		Destroy(panel.gameObject);

	}

	void Start()
	{

	}
	void Update()
	{


		
	}

	/// <summary>
	/// Sets the bar straight to the target with the sprite as its icon, keeps it shown for the
	/// duration, then hides it.
	/// </summary>
	public void ShowProgress(Sprite sprite,float targetValue, float duration, bool ignoreTimeScale)
	{
		if(progressBarCoroutine != null)
		{
			StopCoroutine(progressBarCoroutine);
		}
		// Only the upper bound is clamped; values below zero pass through unchanged.
		if (targetValue > 1)
		{
			targetValue = 1;
		}
		progressBarIcon.sprite = sprite;
		progressBarCoroutine = StartCoroutine(ProgressCoroutine( targetValue, duration, ignoreTimeScale));
	}

	/// <summary>
	/// Stops any running progress display and sets the width at once, without showing or hiding the
	/// bar.
	/// </summary>
	public void ResetProgressBar(Sprite sprite, float value)
	{
		if(progressBarCoroutine != null)
		{
			StopCoroutine(progressBarCoroutine);
		}
		progressBarIcon.sprite = sprite;
		progressBar.FillRaw(value);
	}
	public void ShowProgressBar(Sprite sprite, float startValue, float targetValue, float duration, bool ignoreTimeScale)
	{
		if (progressBarCoroutine != null)
		{
			StopCoroutine(progressBarCoroutine);
		}

		// The width jumps to the start value first, so the animation begins there instead of
		// easing in from the previous width.
		progressBar.FillRaw(startValue);
		progressBarIcon.sprite = sprite;
		if (targetValue > 1)
		{
			targetValue = 1;
		}
		progressBarCoroutine = StartCoroutine(ProgressBarCoroutine(startValue, targetValue, duration, ignoreTimeScale));
	}

	IEnumerator ProgressCoroutine(float targetValue, float duration, bool ignoreTimeScale)
	{
		// Real time keeps counting while timeScale is 0; scaled time pauses with the game.
		float startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		progressBar.gameObject.SetActive(true);
		// The target is set only once; StatBar.Update then eases the visible fill toward it.
		progressBar.FillAmount = targetValue;

		if (ignoreTimeScale)
		{
			while (startTime + duration > Time.realtimeSinceStartup)
			{
				yield return 0;
			}
		}
		else
		{
			yield return new WaitForSeconds(duration);
		}

		progressBar.gameObject.SetActive(false);
	}

	IEnumerator ProgressBarCoroutine(float startValue, float targetValue, float duration, bool ignoreTimeScale)
	{
		float startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		progressBar.gameObject.SetActive(true);


		while (startTime + duration > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
		{
			float currentTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

			// Start 0.2, target 0.6 and a duration of 2 give, after 1 second, a timeProgress of
			// 0.5 and a progress of 0.4.
			float timeProgress = (currentTime - startTime) / duration;

			float progress = startValue + (targetValue - startValue) * timeProgress;

			progressBar.FillAmount = progress;

			yield return 0;
		}
		// The last frame inside the loop stops short of the target, so the target is set before
		// the bar is held.
		progressBar.FillAmount = targetValue;
		// The bar stays shown for one extra second on the chosen clock after reaching the target.
		while (startTime + duration+1 > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
		{
			yield return 0;
		}
		progressBar.gameObject.SetActive(false);
	}

	public void FadeTo(Color color,float duration)
	{
		if (fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
		}
		fadeCoroutine = StartCoroutine( FadeCoroutine(color, duration));
	}

	IEnumerator FadeCoroutine(Color color, float duration)
	{
		// The fade begins from the screen's current color, so a fade that interrupts another
		// continues from wherever the first one stopped.
		Color originColor = fadeScreen.color;
		float startTime = Time.realtimeSinceStartup;
		while (startTime + duration > Time.realtimeSinceStartup)
		{
			// Real time keeps the fade running while paused; with a duration of 0.5, after 0.25
			// seconds the color is halfway.
			float progress = (Time.realtimeSinceStartup - startTime) / duration;
			fadeScreen.color = Color.Lerp(originColor, color, progress);
			yield return 0;
		}
		// The loop exits before progress reaches 1, so the exact target color is set here.
		fadeScreen.color = color;
	}


}
