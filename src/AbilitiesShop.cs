/*
 * Maps rows of a balance sheet onto the upgradable ability widgets found among this object's
 * children. It saves each ability's level and bought flag in PlayerPrefs and redraws the widgets'
 * bars, buy buttons and price labels. Initialize must run before anything touches the arrays,
 * because OnEnable and Update both walk upgradableAbilities. Initialize reads the sheet and
 * assigns names and prices by child order. It also wires each widget's UpgradeEvent to Upgrade
 * with its position as index, then loads and draws. Upgrade charges the price for the current
 * level through GameManager, raises the level and saves.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesShop : MonoBehaviour
{
	/// <summary>
	/// Filled lazily by Instance the first time it is read.
	/// </summary>
	private static AbilitiesShop instance;

	public string sheetName = string.Empty;
	public bool baseUpgrade;
	private BuyableAbility[] buyableAbilities;

	private UpgradableAbility[] upgradableAbilities;
	public AudioSource aud_source;
	private bool initialized = false;
	
	public static AbilitiesShop Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AbilitiesShop>();
			}
			return instance;
		}
	}

	void OnEnable()
	{
		LoadPlayerPrefs();
		UpdateScreen();
	}

	public void Initialize(){
		// The guard stops a second call from subscribing Upgrade to UpgradeEvent again, which
		// would run a purchase twice for one event.
		if (!initialized) {
			initialized = true;
			BalanceLoader.AbilityItem[] abilityItems = LANRIDORCloud.ReadSheet<BalanceLoader.AbilityItem>(BalanceLoader.bookId, sheetName);

            upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
			for(int i=0; i<upgradableAbilities.Length; i++)
            {
				// Sheet rows are matched to child widgets by position only. A child with no
				// matching row keeps the name and prices it already had.
				if (abilityItems.Length > i) {
					upgradableAbilities [i].nameText.text = abilityItems [i].name;	
					upgradableAbilities [i].levelsPrices = abilityItems [i].Prices ();
				}
				upgradableAbilities [i].UpgradeEvent += Upgrade;
				// This index is the value Upgrade receives back, so it must equal the widget's
				// slot in upgradableAbilities.
				upgradableAbilities[i].index = i;
				upgradableAbilities[i].Awake();
            }

            buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);

            // Now that both arrays exist, load the saved state and draw it.
            OnEnable();
		}
	}

	private string AbilityName(Ability ability)
	{
		// For example, a type Game.Shield gives the key "Ability_Game.Shield". Abilities of the
		// same type therefore share one saved entry.
		return "Ability_" + ability.GetType().FullName;
	}

	private void LoadPlayerPrefs()
	{
		foreach (UpgradableAbility ab in upgradableAbilities)
		{
			if (ab.ability == null)
			{
				ab.Awake();
			}
			// A key that was never saved reads as 0, so a fresh install starts every ability at
			// level 0.
			ab.ability.level = PlayerPrefs.GetInt(AbilityName(ab.ability) + "_level");
			ab.ability.UpdateLevel();
		}
		foreach (BuyableAbility ba in buyableAbilities)
		{
			// Stored as 1 or 0. An absent key reads 0, so an ability never bought gets this shop
			// added as a deactivator.
			bool bought = PlayerPrefs.GetInt(AbilityName(ba.ability) + "_bought") != 0;
			ba.bought = bought;
			if (!bought)
			{
				ba.ability.AddDeactivator(this);
			}
		}
	}

	private void SavePlayerPrefs()
	{
		foreach (UpgradableAbility ab in upgradableAbilities)
		{
			PlayerPrefs.SetInt(AbilityName(ab.ability) + "_level", ab.ability.level);
		}
		foreach (BuyableAbility ba in buyableAbilities)
		{
			PlayerPrefs.SetInt(AbilityName(ba.ability) + "_bought", ba.bought ? 1 : 0);
		}
	}

	public void Upgrade(int index)
	{
		UpgradableAbility ua = upgradableAbilities[index];
		Ability ab = ua.ability;
		// The level counts purchases made so far and doubles as the index of the next price. With
		// levelsPrices [100, 250, 500], level 1 costs 250 and level 3 is the maximum.
		if (ab.level < ua.levelsPrices.Length)
		{
			int level = ab.level;
			// The level rises and is saved only when GameManager.Instance.Buy accepts the price.
			if (level < ua.levelsPrices.Length && GameManager.Instance.Buy(ua.levelsPrices[level]))
            {
				LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade ", ua.abilityTypeName);
				ab.level ++;
				ab.UpdateLevel();
				if (aud_source != null)
				{
					aud_source.Play();
				}
				StatAbility statAbility = ab as StatAbility;
				if (statAbility != null)
                {
                    statAbility.UpdateToMaxValue();
                }
				SavePlayerPrefs();
			}
		}
		// Redraw runs whether or not the purchase went through.
		UpdateScreen();
	}

	void Update()
	{
		UpdateScreen();
	}

	private void UpdateScreen()
	{
		foreach (UpgradableAbility ua in upgradableAbilities)
		{
			Ability ab = ua.ability;

			ua.bar.Fill = ab.level;
			// On ItemBar bars the bonus label shows level plus one, so level 2 shows "+3".
			if (ua.bar is ItemBar)

            {

							((ItemBar)ua.bar).bonusText.text = "+" + (ab.level + 1);

            }
			
			ua.bar.MaxValue = ua.levelsPrices.Length;
			// At or past the last price, the button and price are hidden. Otherwise the label
			// shows the price indexed by the current level.
			if (ab.level >= ua.levelsPrices.Length)
			{
				ua.buyButton.SetActive(false);
				ua.priceText.gameObject.SetActive(false);
			}
			else
			{
				ua.buyButton.SetActive(true);
				ua.priceText.gameObject.SetActive(true);
				ua.priceText.text =	ua.levelsPrices[ab.level].ToString();
			}
		}
	}
}
