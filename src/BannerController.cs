/*
 * Places two banner images side by side and sets them up, as either NGUI sprites or asset-bundle
 * textures depending on the serialized image type. SetData stores the URL list and sets the
 * spacing. The texture and reset helpers then work on index 0 or 1 of whichever array matches the
 * type. Swapping the two array entries changes which object counts as slot 0, without moving
 * either object.
 */
using UnityEngine;

public class BannerController : MonoBehaviour
{
    /// <summary>
    /// Each enum value is also a banner width: SetData casts the selected value directly to
    /// m_bannerSizeWidth.
    /// </summary>
    public enum ImageType
    {
        Sprite = 1060,
        HomeSprite = 526,
        Texture = 590
    }

    [SerializeField]
    protected UISprite[] m_bannerList;
    [SerializeField]
    protected UITextureLoaderFromAssetBundle[] m_bannerListTexture;

    protected string[] m_urlList;

    [SerializeField]
    protected ImageType m_imageType = ImageType.Sprite;

    protected float m_bannerSizeWidth = 1060f;


    public virtual void SetData(string[] urlList)
    {
        m_urlList = urlList;

        // Example: with HomeSprite the second image is placed 526 units to the right of the first,
        // which sits at the origin.
        m_bannerSizeWidth = (int)m_imageType;

        GetImageTransform(0).localPosition = Vector3.zero;
        GetImageTransform(1).localPosition = new Vector3(m_bannerSizeWidth, 0f, 0f);
    }

    protected Transform GetImageTransform(int index)
    {
        // SetData reads entries 0 and 1, so the array that matches the image type needs at least
        // two elements.
        return m_imageType == ImageType.Texture ? m_bannerListTexture[index].transform : m_bannerList[index].transform;
    }

    protected void SetBannerTexture(int index, string textureName)
    {
        if (m_imageType == ImageType.Texture)
        {
            UITextureLoaderFromAssetBundle bannerTexture = m_bannerListTexture[index];
            bannerTexture.SetTextureName(textureName);
        }
        else
        {
            UISprite bannerSprite = m_bannerList[index];
            // If the name is not in the atlas, the sprite keeps its previous image.
            if (bannerSprite.atlas.GetSprite(textureName) != null)
            {
                bannerSprite.spriteName = textureName;
            }
        }
    }
    /// <summary>
    /// Only the array references are exchanged; neither object's position changes.
    /// </summary>
    protected void ResetImageData()
    {
        if (m_imageType == ImageType.Texture)
        {
            UITextureLoaderFromAssetBundle buffer = m_bannerListTexture[0];
            m_bannerListTexture[0] = m_bannerListTexture[1];
            m_bannerListTexture[1] = buffer;
        }
        else
        {
            UISprite buffer = m_bannerList[0];
            m_bannerList[0] = m_bannerList[1];
            m_bannerList[1] = buffer;
        }
    }

}
