/*
 * Costume shop list entry that adds a preview texture and question and class button objects to
 * ShopRenderer.
 */
using ServerLibrary.Packets;

public class CostumeShopRenderer : ShopRenderer
{
    [UnityEngine.SerializeField]
    private UITextureLoaderFromAssetBundle m_prevButtonTexture;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject m_questionButton;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject m_classButton;
}
