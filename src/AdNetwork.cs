/// <summary>
/// The ad networks an AdSequence can show through.
/// </summary>
public enum AdNetwork
{
    AdMob,
    UnityAds
}
