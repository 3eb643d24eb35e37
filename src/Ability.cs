using System.Collections.Generic;
using UnityEngine;

namespace LANRIDOR
{
	/// <summary>
	/// An upgrade of the player; the shop sets its level.
	/// </summary>
	public class Ability : MonoBehaviour
	{
		public int level;
		/// <summary>
		/// Whoever switched this ability off.
		/// </summary>
		public List<Object> deactivators = new List<Object>();

		public virtual void UpdateLevel()
		{
		}

		public void AddDeactivator(Object deactivator)
		{
			deactivators.Add(deactivator);
			enabled = false;
		}
	}
}
