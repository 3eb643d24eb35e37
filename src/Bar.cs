using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Fill of MaxValue as the fill of its image.
/// </summary>
public class Bar : MonoBehaviour
{
	public Image image;
	float fill;
	float maxValue;

	public float Fill
	{
		get { return fill; }
		set
		{
			fill = value;
			Show();
		}
	}

	public float MaxValue
	{
		get { return maxValue; }
		set
		{
			maxValue = value;
			Show();
		}
	}

	void Show()
	{
		image.fillAmount = maxValue > 0 ? fill / maxValue : 0;
	}
}
