/*
 * Name-entry popup used for three flows: creating a character, renaming a character and renaming
 * the knight name. Each flow has its own SetData method that fills the labels and stores the
 * callback. Update keeps the confirm button enabled only while the input length is between 2 and
 * 10. Confirm passes the stored class id and the typed text to the callback and leaves closing to
 * the caller. Any other button fades the popup out and runs the optional cancel callback.
 */
using UnityEngine;

public class CreateCharacterDialog : DialogComponent
{
    public UIButton m_confirmButton;
    public UIButton m_cancelButton;
    public UILabel m_titleLabel;
    public UILabel m_infoLabel;
    public UILabel m_confirmButtonLabel;
    public UIInput m_inputLabel;

    System.Action<int, string> OnCharacterCreateAction;
    System.Action OnCancelAction;
    /// <summary>
    /// Stays -1 in the knight-name flow, which takes no class id.
    /// </summary>
    private int m_classID = -1;
    /// <summary>
    /// Starts false so that Start disables the confirm button until valid text is typed.
    /// </summary>
    private bool m_buttonState = false;
    protected override void Start()
    {
        base.Start();
        m_confirmButton.isEnabled = m_buttonState;
    }

    void Update()
    {
        // Length counts characters, so 1 or 11 characters disable the button while 2 and 10 enable
        // it. Only a change is pushed to the button, so it is not written every frame.
        bool check = m_inputLabel.value.Length >= 2 && m_inputLabel.value.Length <= 10;
        if (m_buttonState != check)
        {
            m_confirmButton.isEnabled = check;
            m_buttonState = check;
        }
    }

    public void SetData(int classID, System.Action<int, string> onCharacterCreateAction)
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterNameCreate);
        m_infoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PleaseInputName);
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Create);
        m_classID = classID;
        string knightAgeName = Assets.Script.Engine.Engine.Instance.KnightAgeName;
        OnCharacterCreateAction = onCharacterCreateAction;
    }

    public void SetNameChangeData(int classID, System.Action<int, string> onCharacterCreateAction, string txt)
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterName);
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeSelectCharacterName);
        string knightAgeName = Assets.Script.Engine.Engine.Instance.KnightAgeName;
        m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterNameLimit);
        if (!string.IsNullOrEmpty(knightAgeName))
        {
            if (knightAgeName.Length > 9)
            {
                knightAgeName = knightAgeName.Substring(0, 8);
            }
        }
        m_classID = classID;
        OnCharacterCreateAction = onCharacterCreateAction;
        m_infoLabel.text = txt;
    }

    public void SetUserNameChangeData(System.Action<int, string> onCharacterCreateAction, string txt, System.Action onCancel)
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeKnightName);
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeSelectCharacterName);
        string knightAgeName = Assets.Script.Engine.Engine.Instance.KnightAgeName;
        m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterNameLimit);
        if (!string.IsNullOrEmpty(knightAgeName))
        {
            if (knightAgeName.Length > 9)
            {
                knightAgeName = knightAgeName.Substring(0, 8);
            }
        }
        OnCharacterCreateAction = onCharacterCreateAction;
        OnCancelAction = onCancel;
        m_infoLabel.text = txt;
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_confirmButton.gameObject)
        {
            // The callback is invoked without a null check, so one of the SetData methods must run
            // before a confirm click.
            OnCharacterCreateAction(m_classID, m_inputLabel.value);
        }
        else
        {
            fadeOutEffect();
            if (OnCancelAction != null)
            {
                OnCancelAction();
            }
        }
    }
}
