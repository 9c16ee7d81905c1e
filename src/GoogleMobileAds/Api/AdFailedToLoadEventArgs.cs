using System;
namespace GoogleMobileAds.Api
{
	// Summary:
	//     The event arguments passed from onAdFaileToLoad.
	public class AdFailedToLoadEventArgs : EventArgs
	{
		// Summary:
		//     Constructs an AdFailedToLoadEventArgs.
		public AdFailedToLoadEventArgs (){}

		// Summary:
		//     The error message of the event that failed.
		public string Message { get; set; }
	}
}
