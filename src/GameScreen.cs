using UnityEngine;

/// <summary>
/// A screen that GameManager shows for one game state; it is initialized once before it is first shown.
/// </summary>
public abstract class GameScreen : MonoBehaviour
{
	protected bool initialized;

	public abstract void Initialize();
}
