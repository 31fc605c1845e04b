using UnityEngine;

/// <summary>
/// One back-screen promo banner: its link, its image and its slot.
/// </summary>
public class IasBackscreenBannerDetails
{
    public string AdUrl;
    public Texture AdTexture;
    public string SlotId;

    public IasBackscreenBannerDetails(string url, Texture texture, string slotId)
    {
        AdUrl = url;
        AdTexture = texture;
        SlotId = slotId;
    }
}
