/*
 * Announces a gained chest: it looks up the chest row by table ID, sets the label to the box name
 * plus the notice text, and sets the icon. The icon name is a fixed prefix plus the digits of the
 * row's icon name. The window then closes after the given time by fading and destroying itself,
 * the same way the full-notice window does.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections;

public class TreasureChestNoticeWindow : MonoBehaviour
{
    public UITextureLoaderFromAssetBundle icoTexture;
    public UILabel stringLabel;

    private TweenAlpha m_noticeWindowAlpha;

    private const string TreasureIconString = "TreasureNotiIcon";

    public enum CloseType
    {
        Timer,
        Button,
        none,
    }

    public void setData(int typeNum, CloseType closeType, float time)
    {
        TreasureBox_RewardInfo info = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(typeNum);

        string _str =info.Box_Name + UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxGetNotice);

        string iconName = info.Icon_Name;

        // Removes every non-digit character. For example, an icon name of box_12 becomes 12,
        // giving TreasureNotiIcon12.
        Regex regexNum = new Regex(@"[^0-9]");

        iconName = TreasureIconString + regexNum.Replace(iconName,string.Empty);

        icoTexture.SetTextureName(iconName);
        stringLabel.text = _str;

        // Only time drives closing; setData does not use closeType.
        StartCoroutine("CloseTime", time);
    }

    public void FadeOut()
    {
        StopAllCoroutines();

        m_noticeWindowAlpha = TweenAlpha.Begin(gameObject, 0.2f, 0.0f);
        m_noticeWindowAlpha.method = UITweener.Method.EaseInOut;
        m_noticeWindowAlpha.eventReceiver = gameObject;
        m_noticeWindowAlpha.callWhenFinished = "selfDestroy";
    }

    public void selfDestroy()
    {
        Destroy(gameObject);
    }
    
    public IEnumerator CloseTime(float time)
    {
        yield return new WaitForSeconds(time);
        FadeOut();
    }
}
