// Stand-in for the Google Mobile Ads (AdMob) Unity plugin, GoogleMobileAds.Api: banner,
// interstitial and rewarded video ads, the ad request and its builder. No network: every load
// fills at once (OnAdLoaded is raised inside LoadAd), and Show plays the ad through its events
// right away (interstitial: opening, closed; rewarded video: opening, started, rewarded, closed).
// AdFailedToLoadEventArgs is the project's own copy in src/GoogleMobileAds/Api.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown
	}

	public enum AdPosition
	{
		Top
	}

	public class AdSize
	{
		private int m_Width;
		private int m_Height;
		private bool m_IsSmartBanner;

		// Full screen width, height chosen by the device.
		public static readonly AdSize SmartBanner = new AdSize(0, 0, true);

		public AdSize(int width, int height) : this(width, height, false)
		{
		}

		private AdSize(int width, int height, bool isSmartBanner)
		{
			m_Width = width;
			m_Height = height;
			m_IsSmartBanner = isSmartBanner;
		}

		public override string ToString()
		{
			return m_IsSmartBanner ? "smart banner" : m_Width + "x" + m_Height;
		}
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		private List<string> m_TestDevices;
		private List<string> m_Keywords;
		private Gender m_Gender;
		private bool m_TagForChildDirectedTreatment;

		private AdRequest(Builder builder)
		{
			m_TestDevices = new List<string>(builder.m_TestDevices);
			m_Keywords = new List<string>(builder.m_Keywords);
			m_Gender = builder.m_Gender;
			m_TagForChildDirectedTreatment = builder.m_TagForChildDirectedTreatment;
		}

		public class Builder
		{
			internal List<string> m_TestDevices = new List<string>();
			internal List<string> m_Keywords = new List<string>();
			internal Gender m_Gender = Gender.Unknown;
			internal bool m_TagForChildDirectedTreatment = false;

			public Builder AddTestDevice(string deviceId)
			{
				m_TestDevices.Add(deviceId);
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				m_Keywords.Add(keyword);
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				m_Gender = gender;
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				m_TagForChildDirectedTreatment = tagForChildDirectedTreatment;
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(this);
			}
		}
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class BannerView
	{
		private string m_AdUnitId;
		private AdSize m_AdSize;
		private string m_Position;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_AdUnitId = adUnitId;
			m_AdSize = adSize;
			m_Position = position.ToString();
		}

		public BannerView(string adUnitId, AdSize adSize, int x, int y)
		{
			m_AdUnitId = adUnitId;
			m_AdSize = adSize;
			m_Position = "(" + x + ", " + y + ")";
		}

		// A banner shows as soon as it is loaded, as on the device.
		public void LoadAd(AdRequest request)
		{
			Show();
		}

		public void Show()
		{
			Debug.Log("[AdMob] banner " + m_AdUnitId + " shown, " + m_AdSize + " at " + m_Position);
		}

		public void Hide()
		{
			Debug.Log("[AdMob] banner " + m_AdUnitId + " hidden");
		}

		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		private string m_AdUnitId;
		private bool m_IsLoaded = false;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			m_AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			m_IsLoaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return m_IsLoaded;
		}

		// Showing uses the loaded ad up; the player closes it at once.
		public void Show()
		{
			if (!m_IsLoaded)
				return;

			m_IsLoaded = false;
			Debug.Log("[AdMob] interstitial " + m_AdUnitId + " shown");
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			m_IsLoaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd m_Instance = new RewardBasedVideoAd();

		private string m_AdUnitId;
		private bool m_IsLoaded = false;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		private RewardBasedVideoAd()
		{
		}

		public static RewardBasedVideoAd Instance
		{
			get { return m_Instance; }
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			m_AdUnitId = adUnitId;
			m_IsLoaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return m_IsLoaded;
		}

		// Showing uses the loaded ad up; the player watches it to the end and is rewarded.
		public void Show()
		{
			if (!m_IsLoaded)
				return;

			m_IsLoaded = false;
			Debug.Log("[AdMob] rewarded video " + m_AdUnitId + " shown");
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			if (OnAdStarted != null)
				OnAdStarted(this, EventArgs.Empty);
			if (OnAdRewarded != null)
				OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}
	}
}
