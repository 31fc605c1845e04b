using UnityEngine;

/// <summary>
/// One main promo banner: its link, its image and its slot number.
/// </summary>
public class IasMainBannerDetails
{
    public string AdUrl;
    public Texture AdTexture;
    public int SlotId;

    public IasMainBannerDetails(string url, Texture texture, int slotId)
    {
        AdUrl = url;
        AdTexture = texture;
        SlotId = slotId;
    }
}
