using UnityEngine;
using UnityEngine.UI;

public class SizeScreen : MonoBehaviour {

	public GridLayoutGroup editScreen;
	private float width;
	private float height;
	private float aspect;

	// Use this for initialization
	void Start () {
		width = Screen.width;
		height = Screen.height;
		aspect = width / height;

		// aspect is width/height, so 1920x1080 gives about 1.78. Exactly 1.6 runs both branches.
		if (aspect <= 1.6f)
		{
			editScreen.padding.left = 76;
			editScreen.cellSize = new Vector2(220f, 280);
		}

		if (aspect >= 1.6f)
		{
			editScreen.padding.left = 0;
			editScreen.spacing = new Vector2(0, -10);
			
		}
	}
}
