/*
 * Checks the game's numeric rules directly: views and subscribers at publishing, the Piracy ban
 * chance and where a price list ends.
 */
using LANRIDOR;
using Xunit;

public class RuleTests : Play
{
	[Fact]
	public void PublishFiguresFollowSubscribersTrendsAndAdvertising()
	{
		VideoController.Instance.videos.Add(new Video { status = VideoStatus.Published, subscribers = 600 });
		VideoController.trendThemes.Clear();
		VideoController.trendThemes.Add(VideoTheme.Horror);
		var video = new Video(VideoTheme.RPG, VideoTheme.Action, 10, 0);
		UnityEngine.Random.InitState(7);
		video.Publish();
		// 600 subscribers give 100 views and 2 to 5 more; with no bonus 90% of that and 1 to 4 more.
		Assert.InRange(video.views, 92, 98);
		int views = video.views;
		int subscribers = video.subscribers;

		Player.Instance.GetAbility<AdvertismentAbility>().level = 10;
		UnityEngine.Random.InitState(7);
		video.Publish();
		// The same seed replays the same draws, so level 10 advertising alone is expected to raise
		// subscribers by half.
		Assert.Equal((int)(subscribers * 1.5f), video.subscribers);

		video.themes[0] = VideoTheme.Horror;
		UnityEngine.Random.InitState(7);
		video.Publish();
		// Horror now matches the only trend, which is expected to add about a fifth to the views.
		Assert.InRange(video.views, views * 1.15f, views * 1.25f);
	}

	[Fact]
	public void PiracyIsBannedByAChanceThatShockLowers()
	{
		Assert.Equal(VideoStatus.Banned, PiracyVideoOnDraw(0.5f, 0.7f).status);
		Assert.True(VideoController.Instance.banSound.isPlaying);

		Player.Instance.GetAbility<ShockAbility>().level = 4;
		Assert.Equal(VideoStatus.Published, PiracyVideoOnDraw(0.5f, 0.7f).status);
	}

	[Fact]
	public void PricesStopAtTheFirstThatIsNotPositive()
	{
		// price3 is left at 0, which ends the list, so price4's 500 is dropped.
		Assert.Equal(new[] { 100, 250 }, new BalanceLoader.AbilityItem { price1 = 100, price2 = 250, price4 = 500 }.Prices());
		Assert.Empty(new BalanceLoader.AbilityItem { price1 = -1, price2 = 5 }.Prices());
	}
}
