namespace LANRIDOR
{
	/// <summary>
	/// Knowledge of one theme; videos of that theme earn more.
	/// </summary>
	public class ThemeKnowledgeAbility : Ability
	{
		public VideoTheme theme;
	}
}
