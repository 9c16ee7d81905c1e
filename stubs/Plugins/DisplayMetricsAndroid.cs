// Stand-in for the DisplayMetricsAndroid plugin class, which reads Android's DisplayMetrics.
// Here the metrics come from the engine's Screen: pixels are the screen size, and the density
// is the dpi over Android's 160 dpi baseline.
using UnityEngine;

public class DisplayMetricsAndroid
{
	public static int WidthPixels
	{
		get { return Screen.width; }
	}

	public static int HeightPixels
	{
		get { return Screen.height; }
	}

	public static float Density
	{
		get { return Screen.dpi / 160f; }
	}
}
