/// <summary>
/// The game's bridge to the channel SDK: ad requests, the rewarded ad that revives, the exit prompt.
/// </summary>
public class SDKManager : Singleton<SDKManager>
{
    public void AdShowRequest_Unity(int adType, int buttonType)
    {
        ButtonManager.GetInstance().TypeAdChange((AdvertisingType)adType);
        ButtonManager.GetInstance().TypeButtonChange((ButtonType)buttonType);
        ChannelSdk.ShowAd(adType, buttonType, AdShownToEnd);
    }

    void AdShownToEnd()
    {
        // Only the revive button sets jili, so only its ad revives the player.
        if (UIManager.Instance.jili)
        {
            UIManager.Instance.jili = false;
            UIManager.Instance.Fuhuo();
        }
    }

    public void Quit_Unity()
    {
        ChannelSdk.ShowExitPrompt();
    }
}
