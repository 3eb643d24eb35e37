using UnityEngine;

namespace LANRIDOR
{
	/// <summary>
	/// An item shown in one of its level objects; its levels count toward prestige.
	/// </summary>
	public class ItemAbility : Ability
	{
		public GameObject[] items;
		public bool emptyAtZeroLevel;

		public override void UpdateLevel()
		{
			// With emptyAtZeroLevel, level 0 shows nothing and level n shows items[n - 1].
			int shown = emptyAtZeroLevel ? level - 1 : level;
			for (int i = 0; i < items.Length; i++)
			{
				items[i].SetActive(i == shown);
			}
			UIController.Instance.UpdatePrestige();
		}
	}
}
