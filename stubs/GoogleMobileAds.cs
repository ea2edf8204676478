// Stand-in for the ad SDK's GoogleMobileAds.Api namespace: AdScript imports it and calls nothing in
// it (the game's ads go through AndroidCall), so it holds only a placeholder type.
namespace GoogleMobileAds.Api
{
    internal class Placeholder { }
}
