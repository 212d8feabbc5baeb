/*
 * Lets the player pick one of their class slots and rename that character, spending the item whose
 * ID is passed to SetData. SetData fills one row per renderer slot, listing classes that have
 * character info before empty ones. Row clicks and toggle changes move a shared selected row
 * index. Confirm opens a CreateCharacterDialog child that hands the chosen name back to
 * SendCharacterData, which sends a NameChangeRequestPacket. A successful reply shows a notice
 * whose confirmation reloads the booting scene.
 */
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

public class NameChangeDialog : DialogComponent
{
    /// <summary>
    /// Widgets for one row; the fields are component references, so a copy of this struct still
    /// edits the same widgets in the scene.
    /// </summary>
    [Serializable]
    public struct Renderer
    {
        public UILabel Name;
        public UILabel Level;
        public UISprite Icon;

        public UIButton Button;
        public GameObject LockIcon;
        public GameObject ConnectionIcon;
        public GameObject SelectedObj;
    }

    public UILabel m_TitleLabel;
    public UILabel m_SubTitleLabel1;
    public UILabel m_SubTitleLabel2;
    public UILabel m_SubTitleLabel3;
    public UILabel m_CancelLabel;
    public UILabel m_ConfirmLabel;
    public UIButton m_CancelButton;
    public UIButton m_ConfirmButton;

   
    [SerializeField]
    private Renderer[] m_renderers;

    /// <summary>
    /// The spawned rename dialog; while it is non-null, confirming does not spawn another one.
    /// </summary>
    private CreateCharacterDialog m_createCharacter;
    public CreateCharacterDialog m_createCharacterDialog;

    /// <summary>
    /// Sent as MailNO in the rename request packet.
    /// </summary>
    private int m_stackItemID;
    /// <summary>
    /// Row index of the current selection, not a class ID; m_listIndexes[m_seletItem] gives the
    /// class. It stays at its default of 0 until SetData or a click changes it.
    /// </summary>
    private int m_seletItem;
    public Action<long> OnComfirm;
    /// <summary>
    /// Class indices in display order: row i shows class m_listIndexes[i].
    /// </summary>
    private List<int> m_listIndexes = new List<int>(); 

    protected override void Awake()
    {
        m_TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterName);
        m_SubTitleLabel1.text = Engine.Instance.PlayerInfo.UserName + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.Knightage);
        m_SubTitleLabel2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeNameItemList);
        m_CancelLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterNameFailed);
        m_ConfirmLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeSelectCharacterName);
    }


    public void SetData(int id)
    {
        m_stackItemID = id;

        // Must run before the loop, which walks m_listIndexes and indexes m_renderers with the
        // same i.
        MakeClassList();

        for (int i = 0; i < m_listIndexes.Count; ++i)
        {
            ClassID cid = new ClassID(m_listIndexes[i]);
            CreatureInfo playerInfo = Engine.Instance.GetPlayerInfo(cid.RawValue);

            // A struct copy is enough because every write below goes through a component reference
            // held by the array element.
            Renderer renderer = m_renderers[i];
            renderer.Icon.spriteName = UIUnitConverter.ClassIDToClassIcon(cid);

            if (playerInfo != null)
            {
                // Guardian levels are shown relative to the class level cap: with a cap of 100 and
                // a raw level of 105, the row reads "Lv.5".
                int resetMaxLevel = FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value;
                bool isGuardian = playerInfo.Level.IsGuardianLevel();

                renderer.Level.gradientTop = Util.HexStringToColor(isGuardian ? "FFEABBFF" : "FFFFFFFF");
                renderer.Level.gradientBottom = Util.HexStringToColor(isGuardian ? "BD8745FF" : "B2B2B2FF");

                int level = playerInfo.Level.RawValue;
                if (isGuardian)
                {
                    level -= resetMaxLevel;
                }
                renderer.Level.text = "Lv." + level.ToString();

                string format = "  [4CDAFFFF]{0}[-]";
                string nameStr = string.Format(format, playerInfo.CreatureName);

                renderer.Name.text = nameStr;

                // Compares the engine's class ID with this row's class index, but the selection
                // below stores the row index i.
                bool isPlayingClass = Engine.Instance.PCClassID == m_listIndexes[i];

                renderer.LockIcon.SetActive(false);
                renderer.ConnectionIcon.SetActive(isPlayingClass);
                renderer.SelectedObj.SetActive(isPlayingClass);

                if (isPlayingClass)
                {
                    m_seletItem = i;

                    UIToggle toggle = renderer.Button.GetComponent<UIToggle>();
                    // Makes this row's toggle start switched on, so the dialog opens with the
                    // current class selected.
                    toggle.startsActive = true;
                }

                renderer.Button.isEnabled = true;
            }
            else
            {
                // Rows for classes without a character are locked and their buttons disabled, so
                // they cannot be selected.
                string noneCharStr = UIStringDatas.GetStringData(UIStringDatas.StringData.NoneCharacterNameList);
                renderer.Name.text = "[707070FF]" + noneCharStr + "[-]";
                renderer.Level.text = string.Empty;

                renderer.LockIcon.SetActive(true);
                renderer.SelectedObj.SetActive(false);
                renderer.ConnectionIcon.SetActive(false);
                renderer.Button.isEnabled = false;
            }
        }
    }

    private void MakeClassList()
    {
        // Empty classes are collected separately and appended at the end, so filled classes come
        // first and each group keeps ascending order. With four slots and info for classes 1 and
        // 3, the list becomes 1, 3, 0, 2.
        List<int> emptyClassIndex = new List<int>(); 

        for (int i = 0; i < m_renderers.Length; ++i)
        {
            CreatureInfo playerInfo = Engine.Instance.GetPlayerInfo(i);

            if (playerInfo != null)
            {
                m_listIndexes.Add(i);
            }
            else
            {
                emptyClassIndex.Add(i);
            }
        }

        m_listIndexes.AddRange(emptyClassIndex);
    }

    public void onItemClick(GameObject obj)
    {
        for (int i = 0; i < m_renderers.Length; ++i)
        {
            if (obj == m_renderers[i].Button.gameObject)
            {
                // Clears the marker on the previously selected row before marking the clicked row.
                if (m_seletItem != -1)
                    m_renderers[m_seletItem].SelectedObj.SetActive(false);

                m_seletItem = i;
                m_renderers[i].SelectedObj.SetActive(true);
                break;
            }
        }
    }

    public void onButtonClick(GameObject obj)
    {
        if (obj == m_CancelButton.gameObject)
        {
            // Destroys the whole dialog, including any rename dialog parented under it.
            Destroy(gameObject);
        }
        else if (obj == m_ConfirmButton.gameObject)
        {
            CreateCharacterDialog();
        }
    }


    public void onToggleChange()
    {
        for (int i = 0; i < m_renderers.Length; ++i)
        {
            // Takes the first row whose toggle reports on.
            if (m_renderers[i].Button.gameObject.GetComponent<UIToggle>().value)
            {
                m_seletItem = i;
                break;
            }
        }
    }

    public void CreateCharacterDialog()
    {
        if (m_createCharacter == null)
        {
            m_createCharacter = Instantiate(m_createCharacterDialog) as CreateCharacterDialog;
            // Assigning a parent keeps the world scale, so localScale is reset to match the
            // parent.
            m_createCharacter.transform.parent = this.transform;
            m_createCharacter.transform.localScale = Vector3.one;

            int classID = m_listIndexes[m_seletItem];
            // Passes the row's label text, which still contains the color markup added in SetData,
            // and SendCharacterData as the callback that receives the chosen name.
            m_createCharacter.SetNameChangeData(classID, SendCharacterData, m_renderers[m_seletItem].Name.text);
        }
    }

    private void SendCharacterData(int classID, string name)
    {
        NameChangeRequestPacket packet = new NameChangeRequestPacket();
        packet.SelectedClassID = new ClassID(classID);
        packet.ChangedName = name;
        packet.MailNO = m_stackItemID;

        PacketBoomerangForGameServer<NameChangeRequestPacket, NameChangeConfirmPacket> packetAction
            = new PacketBoomerangForGameServer<NameChangeRequestPacket, NameChangeConfirmPacket>(packet);

        // Runs as a coroutine on this component, sending the packet and calling
        // OnRecieveNameChangeConfirmPacket when the confirm packet arrives.
        StartCoroutine(packetAction.Go(this, OnRecieveNameChangeConfirmPacket));
    }

    private void OnRecieveNameChangeConfirmPacket(NameChangeConfirmPacket packet)
    {
        // Only a successful reply is handled; on failure the rename dialog stays open.
        if (packet.IsSuccess)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetStringData(UIStringDatas.StringData.ChangeCharacterNameSuccess), OnNameChangeConform);

            if (m_createCharacter != null)
            {
                // The rename dialog is hidden rather than destroyed, so it remains a child of this
                // dialog.
                m_createCharacter.gameObject.SetActive(false);
            }
        }
    }

    private void OnNameChangeConform() 
    {
        // Confirming the success notice reloads the booting scene instead of returning to this
        // dialog.
        AssetBundleUtil.LoadBootingScene();
    }
}
