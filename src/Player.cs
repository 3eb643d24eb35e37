/*
 * Looks up ability components on the player object and its children, inactive ones included, in
 * component order; Instance finds the first active Player and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LANRIDOR
{
	/// <summary>
	/// Holds the ability components.
	/// </summary>
	public class Player : MonoBehaviour
	{
		static Player instance;
		public static Player Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<Player>();
				}
				return instance;
			}
		}

		public ItemAbility[] items
		{
			get { return GetComponentsInChildren<ItemAbility>(true); }
		}

		public T GetAbility<T>() where T : Ability
		{
			return GetComponentInChildren<T>(true);
		}

		public List<T> GetAbilities<T>() where T : Ability
		{
			return new List<T>(GetComponentsInChildren<T>(true));
		}
	}
}
