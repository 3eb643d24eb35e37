using UnityEngine.UI;

/// <summary>
/// A bar that also shows the bonus of the next level.
/// </summary>
public class ItemBar : Bar
{
	public Text bonusText;
}
