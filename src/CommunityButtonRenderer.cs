/*
 * Labels a button and, on click, reports its stored index to the callback given in
 * setRendererData; before that call, clicks do nothing.
 */
using UnityEngine;
using System;

public class CommunityButtonRenderer : MonoBehaviour {
    public UIButton m_button;
    public UILabel m_titleLabel;

    private Action<int> setAction = null;
    private int rendererIndex;


    public void setRendererData( int index, string buttonTitle, Action<int> returnAction ) {
        m_titleLabel.text = buttonTitle;
        rendererIndex = index;
        setAction = returnAction;
    }

    public void EnabledButton( bool bEnable ) {
        m_button.isEnabled = bEnable;
    }

    public void OnButtonClick() {
        if( setAction != null ) {
            setAction( rendererIndex );
        }
    }
}
