// Stand-in for the AppLovin Unity plugin's AppLovin class (only InitializeSdk is called). No
// network: initializing only prints a line.
using UnityEngine;

public class AppLovin
{
	public static void InitializeSdk()
	{
		Debug.Log("[AppLovin] InitializeSdk");
	}
}
