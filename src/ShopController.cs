/*
 * Holds the shops; LoadShops initializes each, and Instance finds the first active ShopController
 * once and caches it.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
	static ShopController instance;
	public static ShopController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ShopController>();
			}
			return instance;
		}
	}

	public AbilitiesShop[] shops;

	public void LoadShops()
	{
		foreach (AbilitiesShop shop in shops)
		{
			shop.Initialize();
		}
	}
}
