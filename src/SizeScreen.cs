using UnityEngine;
using UnityEngine.UI;

public class SizeScreen : MonoBehaviour {

	public GridLayoutGroup editScreen;
	private float x;
	private float y;
	private float z;

	// Use this for initialization
	void Start () {
		x = Screen.width;
		y = Screen.height;
		z = x / y;

		// z is width/height, so 1920x1080 gives about 1.78. Exactly 1.6 runs both branches.
		if (z <= 1.6f)
		{
			editScreen.padding.left = 76;
			editScreen.cellSize = new Vector2(220f, 280);
		}

		if (z >= 1.6f)
		{
			editScreen.padding.left = 0;
			editScreen.spacing = new Vector2(0, -10);
			
		}
	}
}
