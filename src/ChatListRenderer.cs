/*
 * Fills one chat row from a ChatRenderer entry, using the right half when the sender's name
 * matches the local player's creature name and the left half otherwise. Each half shows either a
 * stamp sprite or a text balloon, chosen by Util.CheckStampMessage. A click on the sender's icon
 * goes to the whisper callback given to setData, but only for senders that CanSendWhisper accepts.
 */
using UnityEngine;
using System;
using System.Linq;
using Assets.Script.Engine;

public class ChatListRenderer : MonoBehaviour {
    /// <summary>
    /// Sender name that CanSendWhisper refuses to target, compared exactly against the entry's
    /// userName.
    /// </summary>
    private const string GUIDE_NAME = "[ガイド]";

    public GameObject LeftSide;
    public UISprite m_iconSprite;
    public UILabel m_receiveTimeLabel;
    public UILabel m_mesasgeLabel;
    public UILabel m_userName;
    public UISprite m_stampSprite;
    public GameObject m_balloon;

    public GameObject RightSide;
    public UISprite m_iconSprite_r;
    public UILabel m_receiveTimeLabel_r;
    public UILabel m_mesasgeLabel_r;
    public UILabel m_userName_r;
    public UISprite m_stampSprite_r;
    public GameObject m_balloon_r;

    private int m_stackITemID;
    private Action<long, ServerLibrary.Packets.MailType, int> _onReceiveEvent;
    private int m_remainTime;
    private float m_flowTime;
    private bool m_keepInfinite;

    private Action<ServerLibrary.Packets.UserID,ServerLibrary.Packets.ClassID> PrivateMessageCallback;
    private ChatRenderer instanceData;

    /// <summary>
    /// Must run before OnIconClick can do anything, since it stores the entry and callback the
    /// click uses; onUserIconClick may be null, which makes icon clicks no-ops.
    /// </summary>
    public void setData( ChatRenderer data,Action<ServerLibrary.Packets.UserID,ServerLibrary.Packets.ClassID> onUserIconClick = null ) {
        instanceData = data;
        PrivateMessageCallback = onUserIconClick;

        // The right side is chosen by comparing creature names, not user IDs.
        if ( Assets.Script.Engine.Engine.Instance.PlayerInfo.CreatureName == data.userName )
        {
            // Orange, 255, 133, 0 in 8-bit channels, marks the local player's own name.
            m_userName_r.color = new Color( 255f / 255f, 133f / 255f, 0f / 255f );
            m_userName_r.text = data.userName;

            LeftSide.SetActive( false );
            RightSide.SetActive( true );

            m_iconSprite_r.spriteName = UIUnitConverter.ClassIDToClassIcon( (ServerLibrary.Packets.ClassID)data.classID );
            // A zero regDate leaves the time label untouched, so it keeps whatever text it already
            // had.
            if ( data.regDate != 0 )
            {
                m_receiveTimeLabel_r.text = Util.GetString( Util.ConvertUnix2DateTime( (int)data.regDate ), DateTimeFormatType.MonthDayHourMinute );
            }

            if ( Util.CheckStampMessage( data.Message ) == true ) {
                m_mesasgeLabel_r.text = data.Message;
                // The sprite name is the message without its surrounding braces, e.g. "{wave}"
                // becomes "wave"; the label still gets the raw text but is hidden.
                m_stampSprite_r.spriteName = data.Message.TrimStart( '{' ).TrimEnd( '}' );

                m_stampSprite_r.enabled = true;
                m_mesasgeLabel_r.enabled = false;

                m_balloon_r.SetActive( false );
            }
            else {
                if ( !String.IsNullOrEmpty( data.toUserName ) ) {
                    // Prefixes the recipient, e.g. toUserName "Ann" and message "hi" give
                    // "[To:Ann]hi".
                    m_mesasgeLabel_r.text = "[To:" + data.toUserName + "]" + data.Message;
                } else {
                    m_mesasgeLabel_r.text = data.Message;
                }

                m_stampSprite_r.spriteName = string.Empty;
                m_stampSprite_r.enabled = false;
                m_mesasgeLabel_r.enabled = true;

                m_balloon_r.SetActive( true );
            }
        }
        else
        {
            m_userName.color = Color.white;
            m_userName.text = data.userName;

            // Clears the recipient on the passed entry itself unless its user ID is the local
            // player's, so the "[To:...]" prefix below only appears in that case.
            if ( Assets.Script.Engine.Engine.Instance.PlayerInfo.UserID != data.userID ) {
                data.toUserName = null;
            }

            LeftSide.SetActive( true );
            RightSide.SetActive( false );

            m_iconSprite.spriteName = UIUnitConverter.ClassIDToClassIcon( (ServerLibrary.Packets.ClassID)data.classID );
            if ( data.regDate != 0 )
            {
                m_receiveTimeLabel.text = Util.GetString( Util.ConvertUnix2DateTime( (int)data.regDate ), DateTimeFormatType.MonthDayHourMinute );
            }

            if ( Util.CheckStampMessage( data.Message ) == true ) {
                m_mesasgeLabel.text = data.Message;
                m_stampSprite.spriteName = data.Message.TrimStart( '{' ).TrimEnd( '}' );

                m_stampSprite.enabled = true;
                m_mesasgeLabel.enabled = false;

                m_balloon.SetActive( false );
            }
            else {
                if ( !String.IsNullOrEmpty( data.toUserName ) ) {
                    m_mesasgeLabel.text = "[To:" + data.toUserName + "]" + data.Message;
                } else {
                    m_mesasgeLabel.text = data.Message;
                }

                m_stampSprite.spriteName = string.Empty;
                m_stampSprite.enabled = false;
                m_mesasgeLabel.enabled = true;

                m_balloon.SetActive( true );
            }
        }
    }


    /// <summary>
    /// Runs every frame on the left half only: if the label holds stamp-formatted text while the
    /// stamp sprite is hidden, it switches to the sprite, using the label's full text as the sprite
    /// name.
    /// </summary>
    public void Update() {
        if ( m_stampSprite.enabled == false &&
              Util.CheckStampMessage( m_mesasgeLabel.text ) == true ) {
            m_stampSprite.spriteName = m_mesasgeLabel.text;
            m_stampSprite.enabled = true;
            m_mesasgeLabel.enabled = false;
        }
    }

    public void Dispose() {
        Destroy( this.gameObject );
    }

    public void OnIconClick() {
        // Nothing to act on before setData has run.
        if( instanceData == null ) {
            return;
        }

        if( PrivateMessageCallback != null &&  CanSendWhisper() ) {
            PrivateMessageCallback( instanceData.userID, instanceData.classID );
        }
    }

    /// <summary>
    /// Refuses any sender whose name equals one of the local player's creatures or GUIDE_NAME; with
    /// no player creatures, only the GUIDE_NAME check remains.
    /// </summary>
    public bool CanSendWhisper() {
        var list = Assets.Script.Engine.Engine.Instance.GetPlayerCreatures();

        return list.All( i => i.CreatureName != instanceData.userName ) && ( instanceData.userName != GUIDE_NAME );
    }
}
