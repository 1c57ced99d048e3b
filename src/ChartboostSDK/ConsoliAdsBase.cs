/*
 * Shared enums and interfaces used by the ad, analytics, camera and purchase code; nothing here
 * has behavior, only named constants and contracts for other classes to implement or switch on.
 * Most enums give every member an explicit number, so reordering members keeps stored or compared
 * values unchanged. The interfaces in the common namespace are internal and pair load, show, hide
 * and destroy calls with load, fail, open, close and leave-application events, so callers learn
 * results through events rather than return values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using GoogleMobileAds.Api;

public enum NativeAds
{
	ADMOBNATIVEAD = 27
}

public enum AdNetworkTypeBanner
{
	ADMOBBANNER = 28
}

/// <summary>
/// Explicit values start at 1, so a default (zero) field of this type matches neither member.
/// </summary>
public enum AdNetworkQueueType                    
{                                                      
	RoundRobin = 1,                                    
	Priority = 2                                      
}

/// <summary>
/// Numbered from 1, so the zero default is not a valid size.
/// </summary>
public enum AdmobBannerSize 
{
	Banner = 1,
	MediumRectangle = 2,
	IABBanner = 3,
	Leaderboard = 4,
	SmartBanner = 5
}

public enum Analytics
{
	/// <summary>
	/// Zero is the default for an unset field, which here means no analytics.
	/// </summary>
	NoAnalytics       =  0,           
	Google            =  16,          
	Flurry            =  17
}

public enum Platform
{
	Google                =  41,          
	Apple                 =  42,           
	Amazon                =  43        
}


public enum CAAnalytics
{
	FireBaseAnalytics       =  1,           
	GoogleAnalytics         =  2,          
	FlurryAnalytics         =  3
}

namespace ChartboostSDK{
	/// <summary>
	/// Members without explicit values are numbered from zero in declaration order, so inserting
	/// one shifts those after it.
	/// </summary>
	public enum CBClickError { UriInvalid, UriUnrecognized, AgeGateFailure, Internal }
	public enum  CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
	
	/// <summary>
	/// Starts at 1 like the other explicitly numbered enums, leaving zero unnamed.
	/// </summary>
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5

	}
}

namespace Player{
	public enum CamType
	{
		ThirdPerson,
		FirstPerson,
		Focus,                                              
		ThirdPersonToFirstPersonTransition,                 
		ThirdPersonToFocusTransition
	}
}
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{  
		CustomTemplate,
	}
	
	public interface IInAppPurchaseResult
	{       
		string ProductId { get; }
		
		void FinishPurchase();  
	}
	
	public interface IDefaultInAppPurchaseProcessor
	{
		void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
		
		bool IsValidPurchase(string sku);
		
		string AndroidPublicKey { get; }
	}
	
	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		
		void RecordResolution(PurchaseResolutionType resolution);
	}
	
	public enum PurchaseResolutionType
	{
		Failure,
		Success,
		Cancelled,
		InvalidProduct
	}
	
	public interface ICustomInAppPurchaseProcessor
	{
		void ProcessInAppPurchase(ICustomInAppPurchase purchase);
	}
	
	public enum Gender
	{
		/// <summary>
		/// Zero is the default, so an unset gender reads as Unknown.
		/// </summary>
		Unknown = 0,        
		Male = 1,           
		Female = 2          
	}
}

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Callers create the view, then load a request, then show or hide it and destroy it last;
	/// outcomes arrive through the events.
	/// </summary>
	internal interface INativeExpressAdClient {
		event EventHandler<EventArgs> OnAdLoaded;   
		
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;   
		
		event EventHandler<EventArgs> OnAdOpening;  
		
		event EventHandler<EventArgs> OnAdClosed; 
		
		event EventHandler<EventArgs> OnAdLeavingApplication; 
		
		void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);   
		
		void LoadAd(AdRequest request); 
		
		void ShowNativeExpressAdView(); 
		
		void HideNativeExpressAdView();  
		
		void DestroyNativeExpressAdView();  
	}
	
	internal interface IBannerClient {
		event EventHandler<EventArgs> OnAdLoaded;  
		
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;  
		
		event EventHandler<EventArgs> OnAdOpening;    
		
		event EventHandler<EventArgs> OnAdClosed;   
		
		event EventHandler<EventArgs> OnAdLeavingApplication;  
		
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position); 
		
		void LoadAd(AdRequest request); 
		
		void ShowBannerView();  
		
		void HideBannerView();   
		
		void DestroyBannerView();   
	}
	
	/// <summary>
	/// Loading reports only through events: a failure event or a custom template event carrying the
	/// loaded ad.
	/// </summary>
	internal interface IAdLoaderClient {
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad; 
		
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		
		void LoadAd(AdRequest request);
	}
	
	/// <summary>
	/// Asset lookups take a key, and the available keys come from GetAvailableAssetNames.
	/// </summary>
	internal interface ICustomNativeTemplateClient {
		string GetTemplateId();
		
		byte[] GetImageByteArray(string key);
		
		List<string> GetAvailableAssetNames();
		
		string GetText(string key);
		
		void PerformClick(string assetName);
		
		void RecordImpression();
	}
}
