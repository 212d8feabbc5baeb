/*
 * Shows a league promotion or demotion message with its league icon, then fades out and removes
 * itself. SetData starts a timer that Update counts down in unscaled time. The first expiry starts
 * a half-second alpha fade and rearms the timer; the second expiry destroys the object.
 */
using UnityEngine;
using Assets.Script.Engine;

public class LeagueGradeChangeWindow : MonoBehaviour
{
    public UILabel m_infoLabel;

    public UITextureLoaderFromAssetBundle m_changeLeagueSprite;

    TweenAlpha m_alphaTween;

    float m_delayTime;

    bool m_timeDelayStart;

    bool m_destroyType;

    public void SetData(bool state, int leagueClass, int ranking, float time)
    {
        // state picks both the color tag and whether the complete or the downgrade text follows
        // the rank.
        m_infoLabel.text = (state == true ? "[00FF00]" : "[FF0000]") + 
            UIDefines.GetPVPLeagueRankShort(leagueClass, ranking) +
            (state == true ? " " + UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueComplete) : " " + UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueDownGrade));

        m_changeLeagueSprite.SetTextureName(UIDefines.GetPVPLeagueIcon(leagueClass, ranking));

        WaitDestroy(time);
    }

    void WaitDestroy(float time)
    {
        m_delayTime = time;
        m_timeDelayStart = true;
    }

    void Update()
    {
        if (m_timeDelayStart == false)
        {
            return;
        }

        // Using unscaled time keeps the countdown running when the game's time scale changes.
        m_delayTime -= Engine.Instance.UnscaledDeltaTime;

        if (m_delayTime <= 0)
        {
            if (m_destroyType == false)
            {
                FadeOutEffect();
            }
            else
            {
                DestroyWindow();
            }
        }
    }

    void FadeOutEffect()
    {
        m_alphaTween = TweenAlpha.Begin(this.gameObject, 0.5f, 0f);
        m_alphaTween.eventReceiver = this.gameObject;

        // Matches the 0.5 s tween, so the object is destroyed once it is fully transparent.
        m_delayTime = 0.5f;
        m_timeDelayStart = true;
        m_destroyType = true;
    }

    void DestroyWindow()
    {
        Destroy(this.gameObject);
    }
}
