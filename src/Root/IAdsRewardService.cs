/*
 * Rewarded-ad contract: initialisation, an availability check, and showing with optional reward
 * callbacks.
 */
namespace Root
{
    public interface IAdsRewardService
    {
        void    Init();
        void    ShowAds(System.Action rewardCallback = null, System.Action notRewardCallback = null);
        bool    IsAdsAvailable();
    }
}
