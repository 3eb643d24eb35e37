using System;
using UnityEngine;

namespace LANRIDOR
{
	public class GameManager : MonoBehaviour
	{
		public enum GameState { Game, CaptureVideo, ChannelInfo, ChannelTopVideos }

		static GameManager instance;
		public static GameManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<GameManager>();
				}
				return instance;
			}
		}

		public GameState state = GameState.Game;
		/// <summary>
		/// One screen for each state after Game, in the order of GameState.
		/// </summary>
		public GameScreen[] screens;

		void Start()
		{
			// Every screen is initialized before any is shown, so OnEnable finds it ready.
			foreach (GameScreen screen in screens)
			{
				screen.Initialize();
			}
			BalanceLoader.Instance.LoadBalance();
			UIController.Instance.UpdateMoney();
		}

		public void SetGameState(GameState newState)
		{
			state = newState;
			for (int i = 0; i < screens.Length; i++)
			{
				screens[i].gameObject.SetActive(i == (int)newState - 1);
			}
		}

		public void ExitTutorial()
		{
			FindObjectOfType<Tutorial>().gameObject.SetActive(false);
			Time.timeScale = 1;
			SetGameState(GameState.Game);
		}

		public int TotalSubs
		{
			get { return SumPublished(o => o.subscribers); }
		}

		/// <summary>
		/// The money: views of the published videos less what Buy has spent.
		/// </summary>
		public int TotalScores
		{
			get { return SumPublished(o => o.views) - PlayerPrefs.GetInt("spentMoney"); }
		}

		int SumPublished(Func<Video, int> figure)
		{
			int sum = 0;
			foreach (Video video in VideoController.Instance.videos)
			{
				if (video.status == VideoStatus.Published)
				{
					sum += figure(video);
				}
			}
			return sum;
		}

		public bool Buy(int price)
		{
			if (TotalScores < price)
			{
				return false;
			}
			PlayerPrefs.SetInt("spentMoney", PlayerPrefs.GetInt("spentMoney") + price);
			UIController.Instance.UpdateMoney();
			return true;
		}

		public int Prestige
		{
			get
			{
				int prestige = 0;
				foreach (ItemAbility item in Player.Instance.items)
				{
					prestige += item.level;
				}
				return prestige;
			}
		}
	}
}
