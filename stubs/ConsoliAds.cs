// Stand-in for the ConsoliAds ad SDK: it shows no ad and prints one line for each ad asked for.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    // The more-games and rate-us addresses, set by the host as the SDK's inspector would.
    public string moreFunURL, rateUsURL;

    public void ShowBanner(int sceneIndex) => Console.WriteLine("ad: banner for scene " + sceneIndex);

    public void ShowVideoAd(int sceneIndex) => Console.WriteLine("ad: video for scene " + sceneIndex);

    public string MoreFunURL() => moreFunURL;

    public string RateUsURL() => rateUsURL;
}
