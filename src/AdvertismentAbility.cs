/*
 * Adds nothing to Ability; its shop row finds it by class name.
 */
namespace LANRIDOR
{
	public class AdvertismentAbility : Ability
	{
	}
}
