namespace Elreno.Adrotator
{
    interface INetwork
    {
        string GetName();
        void SetEnabled(bool enabled);

        void RequestInterstitial();
        bool IsInterstitialReady();
        void ShowInterstitial();

        void RequestVideo();
        bool IsVideoReady();
        void ShowVideo();

        bool IsInterstitialEnabled();
        bool IsVideoEnabled();
    }
}
