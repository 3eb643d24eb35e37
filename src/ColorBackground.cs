using UnityEngine;

/// <summary>
/// Colours a field in the inspector; it does nothing at run time.
/// </summary>
public class ColorBackground : PropertyAttribute
{
	public enum ColorType { DebugOnly, GUI }

	public ColorType type;

	public ColorBackground(ColorType type)
	{
		this.type = type;
	}
}
