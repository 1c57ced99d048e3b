// Stand-in for the ConsoliAds ad service: shows no ad, grants no reward, and prints each call.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("ConsoliAds: ShowInterstitial " + sceneIndex);
    public void ShowRewardedVideo(int sceneIndex) => Console.WriteLine("ConsoliAds: ShowRewardedVideo " + sceneIndex + " (no ad, no reward)");
    public void LogScreen(string screenName) => Console.WriteLine("ConsoliAds: LogScreen " + screenName);
}
