using LANRIDOR;
using UnityEngine;

/// <summary>
/// An ability that stays switched off until it is bought.
/// </summary>
public class BuyableAbility : MonoBehaviour
{
	public Ability ability;
	public bool bought;
}
