/*
 * Closes itself on a timer: setData waits the given seconds, then FadeOut stops coroutines, tweens
 * alpha to zero over 0.2 seconds and destroys the object when the tween finishes.
 */
using UnityEngine;
using System.Collections;

public class TreasureChestFullNoticeWindow : MonoBehaviour
{

    private TweenAlpha m_noticeWindowAlpha;


    public void setData(float time)
    {
        // The coroutine is started by name with the time as its argument. Calling FadeOut directly
        // cancels it through StopAllCoroutines.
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
