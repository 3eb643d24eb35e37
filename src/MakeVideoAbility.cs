namespace LANRIDOR
{
	public class MakeVideoAbility : Ability
	{
		public float baseDuration = 24;

		/// <summary>
		/// Seconds of editing; 24 at level 0, 12 at level 5. VideoPanel stops its timer 25 s into a
		/// longer edit.
		/// </summary>
		public float EditingDuration()
		{
			return baseDuration / (1 + 0.2f * level);
		}
	}
}
