/// <summary>
/// The steps of a video; VideoPanel keeps one status button for each, in this order.
/// </summary>
public enum VideoStatus
{
	Creating,
	Editing,
	Await,
	Published,
	Banned
}
