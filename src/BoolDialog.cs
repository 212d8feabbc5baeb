/*
 * A two-choice dialog: SetData supplies the title, the two button captions and an action for each
 * button. A click on either button runs that button's action if it is set. Every click through
 * OnButtonClick, including the close button, then fades the dialog out.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class BoolDialog : DialogComponent
{
    public UIButton m_button0;
    public UIButton m_button1;
    public UIButton m_closeButton;

    public UILabel m_titleLabel;
    public UILabel m_buttonLabel0;
    public UILabel m_buttonLabel1;

    private Action OnSelectType0;
    private Action OnSelectType1;

    public void SetData(string title, string buttonStr0, string buttonStr1, Action selectAction0, Action selectAction1)
    {
        m_titleLabel.text = title;
        m_buttonLabel0.text = buttonStr0;
        m_buttonLabel1.text = buttonStr1;

        OnSelectType0 = selectAction0;
        OnSelectType1 = selectAction1;
    }

    public void OnButtonClick(GameObject target)
    {
        if(target == m_button0.gameObject)
        {
            if(OnSelectType0 != null)
            {
                OnSelectType0();
            }
        }else if(target == m_button1.gameObject)
        {
            if(OnSelectType1 != null)
            {
                OnSelectType1();
            }
        }

        // Reached for any target, so the close button dismisses the dialog without running either
        // action.
        fadeOutEffect(0f);
    }
}
