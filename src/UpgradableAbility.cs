using System;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop row: the name, price and level bar of an ability and its buy button.
/// </summary>
public class UpgradableAbility : MonoBehaviour
{
	public Text nameText;
	public int[] levelsPrices;
	public event Action<int> UpgradeEvent;
	public int index;

	public Ability ability;
	public string abilityTypeName;
	public Bar bar;
	public GameObject buyButton;
	public Text priceText;

	public void Awake()
	{
		if (ability == null)
		{
			ability = Player.Instance.GetAbilities<Ability>().Find(o => o.GetType().Name == abilityTypeName);
		}
	}

	//calls buy button
	public void Buy()
	{
		if (UpgradeEvent != null)
		{
			UpgradeEvent(index);
		}
	}
}
