using UnityEngine;

/// <summary>
/// Joins the game's screens to the ad SDK.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static void VideoAds()
    {
        ConsoliAds.Instance.ShowVideoAd(0);
    }
}
