/// <summary>
/// The themes a video is made from; each value is one choosable theme button.
/// </summary>
public enum VideoTheme
{
	RPG,
	Action,
	Racing,
	Shooter,
	Puzzle,
	Strategy,
	Sports,
	Horror,
	Platformer,
	Fighting,
	Simulation,
	Jungle,
	Piracy
}
