namespace LANRIDOR
{
	/// <summary>
	/// A stat whose maximum grows with the level.
	/// </summary>
	public class StatAbility : Ability
	{
		public float value;
		public float baseMaxValue = 10;
		public float maxValuePerLevel = 5;

		public void UpdateToMaxValue()
		{
			value = baseMaxValue + maxValuePerLevel * level;
		}
	}
}
