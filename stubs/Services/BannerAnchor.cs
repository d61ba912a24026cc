// Stand-in for the ad banner holder: only keeps whether the banner is meant to show.
public static class BannerAnchor
{
	public static bool BannerActive { get; set; } = true;
}
