/*
 * A single slot button in the accessory selection dialog. OnSetDate labels it with an accessory
 * name and stores the owner's callback, and a click reports the stored slot index back.
 */
using System;
using UnityEngine;

using ServerLibrary.Packets;
using Assets.Script.Engine;


public class JewelryItemSelectRenderer : MonoBehaviour
{
    public UILabel m_TitleLabel;

    public UITexture m_UiTexture;

    int m_type;

    Action<int> onClickEvent;

    public void OnSetDate(int i, Action<int> onClickAction)
    {
        
        string title = string.Empty;
        // Slot indices 0 to 4 use the same accessory order as ItemSelectDialog.SetData. Any other
        // index leaves the label empty.
        switch (i)
        {
            case 0:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Necklace);
                break;
           
            case 1:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Ring); 
                break;
            
            case 2:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Bracelet);
                break;
            
            case 3:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Belt);
                break;
            
            case 4:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Cloak);
                break;
        }

        m_TitleLabel.text = title;

        onClickEvent = onClickAction;
        m_type = i;
    }

    public void onButtonClick(GameObject obj)
    {
        // OnSetDate must run first, because the callback is assigned only there.
        onClickEvent(m_type);
    }

}
