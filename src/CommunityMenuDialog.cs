/*
 * Shows a popup list of community actions for another player, with one button per requested menu
 * entry, placed near a screen point. setData builds the buttons from the flags array and greys out
 * those covered by the block mask. It then sizes the background and calls Reposition, which moves
 * the button container so the list stays inside the UI root's bounds. A button press reaches
 * buttonEvent, which forwards the creature, class, user and chosen menu value to the receiver
 * given to setData and then disposes the dialog.
 */
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class CommunityMenuDialog : ModalComponent
{    
    public CommunityButtonRenderer m_menuButtonRenderer;
    public GameObject m_rendererContainer;
    public UISprite m_backGroundSprite;
    /// <summary>
    /// Height of one button row in UI units; it sets both the spacing between buttons and the
    /// background height.
    /// </summary>
    const int m_rendererHeight = 64;
    int m_halfRenderersWidth = 100;
    public System.Action<CreatureInfo, ClassID, UserID, int> rendererClickEvent;
    int m_halfRenderersHeight;
    CreatureInfo m_creatureInfo;
    UserID m_targetUserID;
    int m_classID;
    UIContainer m_uiContainer;

    public void setData(CreatureInfo creatureInfo, UserID userID, int xPosition, int yPosition, E_COMMUNITYMENU[] arguments, int blockArgument, System.Action<CreatureInfo, ClassID, UserID, int> eventReceiver)
    {
        AudioController.Play("UI_Open_Button", Options.SfxVolume, 0f, 0f);

        m_uiContainer = Assets.Script.Engine.Engine.Instance.UIRoot.GetComponentInChildren<UIContainer>();
        
        m_targetUserID = userID;
        m_creatureInfo = creatureInfo;
        m_classID = creatureInfo.ClassID;
        for(int i = 0; i < arguments.Length; i++)
        {
            // Rows stack downward from the container origin: row 0 at y 0, row 1 at -64, row 2 at
            // -128.
            int outPivotY = -(m_rendererHeight) * i;
            Vector3 pos = new Vector3(0, outPivotY, 0);
            CommunityButtonRenderer communityButtonRenderer = Instantiate<CommunityButtonRenderer>(m_menuButtonRenderer);
            communityButtonRenderer.name = "CommunityMenuButtonRenderer" + i.ToString("000");
            communityButtonRenderer.transform.parent = m_rendererContainer.transform;
            communityButtonRenderer.transform.localScale = Vector3.one;
            communityButtonRenderer.transform.localPosition = pos;
            // A button is disabled when every bit of its flag is also set in the block mask; for a
            // flag of 4 and a mask of 6, 4 & 6 gives 4, so that button is disabled.
            if((arguments[i] & (E_COMMUNITYMENU)blockArgument) == arguments[i])
            {
                communityButtonRenderer.EnabledButton(false);
            }
            string str = GetMenuString(arguments[i]);
            communityButtonRenderer.setRendererData((int)arguments[i], str, buttonEvent);

            rendererClickEvent = eventReceiver;
        }

        // Used by Reposition for vertical fitting; for 4 entries, RoundToInt(2) + 1 gives 3 rows,
        // so 192.
        m_halfRenderersHeight = m_rendererHeight * (Mathf.RoundToInt(arguments.Length * 0.5f) + 1);

        // The background covers every row plus a 15-unit margin, so 4 entries give 64 * 4 + 15 =
        // 271.
        m_backGroundSprite.height = (m_rendererHeight) * arguments.Length + 15;

        Reposition(xPosition, yPosition);

    }

    public string GetMenuString(E_COMMUNITYMENU eMenu)
    {
        if(eMenu == E_COMMUNITYMENU.VisitCampFire)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.VisitCampFire);
        }
        else if(eMenu == E_COMMUNITYMENU.ShowInformation)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.ShowInformation);
        }
        else if(eMenu == E_COMMUNITYMENU.InviteFriend)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.RequestFriend);
        }
        else if (eMenu == E_COMMUNITYMENU.WaitAnswerFriend)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.AlreadyInviteFriend);
        }
        else if(eMenu == E_COMMUNITYMENU.FriendlyMatch)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.FriendlyMatching);
        }
        else if(eMenu == E_COMMUNITYMENU.SendWhisper)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.SendWhisper);
        }
        else if(eMenu == E_COMMUNITYMENU.BlockUser)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserBlock);
        }
        else if(eMenu == E_COMMUNITYMENU.UnBlockUser)
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserDoRelease);
        }


        // Menu values with no mapped string get an empty button label.
        return string.Empty;
    }

    private void Reposition(int xPosition, int yPosition)
    {
        Vector3 pos;

        pos = new Vector3();

        Vector3 screenUiPos = Assets.Script.Engine.Engine.Instance.GetScreenToUIPosition(xPosition, yPosition);

        Debug.Log(screenUiPos + "," + xPosition + "," + yPosition);

        // The code treats UI space as centred on zero, so each limit is half of the UI root's
        // width or height.
        float limitX = Assets.Script.Engine.Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth * 0.5f;
        float limitY = Assets.Script.Engine.Engine.Instance.UIRoot.GetComponent<UIRoot>().activeHeight * 0.5f;

        float limitxWidth = m_halfRenderersWidth * 2.5f;
        float limityHeight = m_halfRenderersHeight + m_rendererHeight * 1.5f;
        // With the default half width of 100, the list needs 250 units to the right of the point;
        // if that would pass the right edge, the list goes 150 units left of the point, otherwise
        // 200 units right of it.
        if (screenUiPos.x + limitxWidth > limitX)
        {
            pos.x = screenUiPos.x - (m_halfRenderersWidth * 1.5f);
        }
        else
        {
            pos.x = screenUiPos.x + (m_halfRenderersWidth * 2f);
        }
        // If the list would fall below the bottom edge, it is lifted by 1.5 half-heights;
        // otherwise its top sits half a row above the point. Afterwards y is capped 47 units below
        // the top edge.
        if (screenUiPos.y - limityHeight < -limitY)
        {
            pos.y = screenUiPos.y + (m_halfRenderersHeight * 1.5f);
        }
        else
        {
            pos.y = screenUiPos.y + (m_rendererHeight * 0.5f);
        }
        float limitYHeight = limitY - 47f;
        if (pos.y > limitYHeight)
        {
            pos.y = limitYHeight;
        }

        m_rendererContainer.transform.localPosition = pos;

        
    }

    private void buttonEvent(int menuType)
    {
        // ClassID is rebuilt from the int captured in setData, and the dialog closes after the
        // receiver has been called.
        rendererClickEvent(m_creatureInfo, new ClassID(m_classID), m_targetUserID, menuType);
        Dispose();
    }

    public void OnModalButtonClick()
    {
        // Closing from the modal background skips rendererClickEvent, so the receiver is not
        // called.
        Dispose();
    }

    protected override void DisposeImplement()
    {
        Destroy(gameObject);
    }
}
