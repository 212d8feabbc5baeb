/*
 * Draws one character slot on the selection screen. SetData sets the level text, frame sprites and
 * dispatch lock from the job and level, and records whether the slot holds a character. Update
 * tints the job name by toggle state. SetCreateLimitState marks the slot as limited and can block
 * its input. The getters expose those flags and the toggle to the owner.
 */
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

public class CreateCharacterRenderer : MonoBehaviour
{
    public UISprite _IconSprite;
    public UISprite _OverIcon;
    public UILabel _JobNameLabel;
    public UIToggle _Toggle;
    /// <summary>
    /// Set true by SetData for a filled slot, and false for an empty or limited one.
    /// </summary>
    bool m_createPossible = false;
    bool m_toggleState = false;
    bool m_LimitState = false;
    public UISprite _leveIcon;
    public UISprite _sprite_FrameTop;
    public UISprite _sprite_FrameBottom;
    public UISprite _backgroundSprite;
    public UILabel _LevelName;
    public GameObject _dispatchLockObj;
    public UILabel _dispatchLcokLabel;
    public GameObject _selectLockObj;
    public void SetData(int _job, int _levelData, string name, bool _isDispatch = false)
    {
        // Levels up to Max_Class_Level take this branch. With a maximum of 50, level 50 still
        // shows as Lv.50 and level 51 goes to the else branch.
        if (_levelData < FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value + 1)
        {
            m_createPossible = true;
            string strText = ("Lv." + _levelData);
            _LevelName.text = (strText);
            // 가디언일때.
            if (_job == 3 || _job == 4 || _job == 5)
            {
                _leveIcon.spriteName = ("guardian_frame");
                _sprite_FrameTop.spriteName = ("guardian_top");
                _sprite_FrameBottom.spriteName = ("guardian_bottom");
            }
            else
            {
                _leveIcon.spriteName = ("normal_frame");
                _sprite_FrameTop.spriteName = ("normal_top");
                _sprite_FrameBottom.spriteName = ("normal_bottom");
            }

            // A level of -1 or an empty name marks an empty slot, which is not creatable and shows
            // no level text or level frame.
            if (_levelData == -1 || name == string.Empty)
            {
                m_createPossible = false;
                _LevelName.text = (string.Empty);
                _leveIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            m_createPossible = true;
            // Levels beyond the maximum show only the excess, drawn with a gradient and the
            // guardian frame whatever the job. With a maximum of 50, level 53 reads Lv.3.
            string strText = ("Lv." + (_levelData - FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value));
            _LevelName.text = (strText);
            _LevelName.gradientTop = Util.HexStringToColor("FFEABBFF");
            _LevelName.gradientBottom = Util.HexStringToColor("BD8745FF");

            _leveIcon.spriteName = ("guardian_frame");
            _sprite_FrameTop.spriteName = ("guardian_top");
            _sprite_FrameBottom.spriteName = ("guardian_bottom");

            if (_levelData == -1 || name == string.Empty)
            {
                m_createPossible = false;
                _LevelName.text = (string.Empty);
                _leveIcon.gameObject.SetActive(false);
            }
        }

        if (_isDispatch)
        {
            _dispatchLockObj.SetActive(true);
            if (Assets.Script.Engine.Engine.Instance.DispatchManager.CheckDispatchNewBad())
            {
                _dispatchLcokLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchFinish);
            }
            else
            {
                _dispatchLcokLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchProgress);
            }
        }
    }

    void Update()
    {
        if (m_toggleState != _Toggle.value)
        {
            m_toggleState = _Toggle.value;
            // The label is white when the slot is toggled on and 60 percent grey when off. The
            // cached state makes this run only on a change.
            _JobNameLabel.color = _Toggle.value ? new Color(1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f);
        }
    }

    public void SetCreateLimitState(bool state = false)
    {
        // A local formula value of 0 also turns off the collider, so the slot cannot be clicked,
        // and shows the lock overlay.
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_CharacterSelect_Button).Value == 0)
        {
            gameObject.GetComponent<BoxCollider>().enabled = false;
            if (_selectLockObj != null)
                _selectLockObj.gameObject.SetActive(true);
        }
        _backgroundSprite.color = Util.HexStringToColor("00FFFFFF");
        m_createPossible = false;
        m_LimitState = true;
    }

    public bool CreateLimitPossible()
    {
        return m_LimitState;
    }

    public bool CreatePossible()
    {
        // Returns the inverse of the flag: true for empty or limited slots and false for filled
        // ones.
        return !m_createPossible;
    }

    public void SetToggleState(bool state)
    {
        _Toggle.value = state;
    }

    public bool GetToggleState()
    {
        return _Toggle.value;
    }
}
