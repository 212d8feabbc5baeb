/*
 * Holds a button's index and title text, both set at construction.
 */
using UnityEngine;

public class ButtonRendererData
{
    public int _buttonIndex;
    public string _titleLabel;

    public ButtonRendererData(int _index, string _title)
    {
        _buttonIndex = _index;
        _titleLabel = _title;
    }
}
