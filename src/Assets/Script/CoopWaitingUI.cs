/*
 * Shows the lobby before a multi-player battle. A separate camera is moved 1000 units along each
 * axis, and the local player's creature and joined members stand at fixed viewport slots in front
 * of it. A multi-play dialog provides chat, ready and exit. The constructor hides scene lights,
 * turns fog off, sets lobby chat tabs and registers the local creature with the waiting-room chat
 * handler. Dispose reverses these and destroys the creatures and camera it created. Members are
 * kept by NetID; joins and leaves refresh the dialog, and after Lock leaves are ignored.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;
using System.Linq;
using System;
using NetID = ServerLibrary.Packets.NetID;

namespace Assets.Script
{
    public class CoopWaitingUI
    {
        /// <summary>
        /// Display name of the current map, or an empty string when the map table has no entry.
        /// </summary>
        private readonly string m_title;
        private readonly AttachComponent m_attachComponent;
        private readonly Action m_onReady;
        private readonly Action m_onExit;

        private readonly Dictionary<NetID, CreatureScript> m_showWindowMembers = new Dictionary<NetID, CreatureScript>();
        private readonly CreatureScript m_showWindowMyCreature;
        private GameObject m_showWindowCameraInstance;
        /// <summary>
        /// Added to the instantiated camera's position; the creatures are placed through that
        /// camera's viewport, so they move with it.
        /// </summary>
        private Vector3 OFFSET = new Vector3(1000, 1000, 1000);
        /// <summary>
        /// m_fogBackup holds the fog setting between DisableFog and RestoreFog; m_lock is set by
        /// Lock and checked by OnMemberLeave.
        /// </summary>
        private bool m_isReady, m_fogBackup, m_lock;
        /// <summary>
        /// Every lobby creature faces 160 degrees around the Y axis.
        /// </summary>
        private readonly Quaternion m_rotation = Quaternion.Euler(0, 160, 0);
        /// <summary>
        /// Viewport points for slots 0 to 3, with slot 0 for the local player. The x values are the
        /// centres of four equal columns, y is 0.2 of the height up, and z is 19 units in front of
        /// the camera.
        /// </summary>
        private readonly Vector3[] m_position = new Vector3[] { new Vector3(0.125f, 0.2f, 19), new Vector3(0.375f, 0.2f, 19), new Vector3(0.625f, 0.2f, 19), new Vector3(0.875f, 0.2f, 19) };

        /// <summary>
        /// The camera is instantiated and offset before GetPosition(0) is called, because
        /// GetPosition converts through that camera. The dialog receives this class's private
        /// OnReady and OnExit, which update state before calling the owner's callbacks. The party
        /// member list is cleared last, so only members joining through OnMemberJoin are added.
        /// </summary>
        public CoopWaitingUI(
            GameObject cameraPrefab, 
            Material bgMaterial, 
            AttachComponent attachComponent, 
            Action<string, string> sendWhisper, 
            Action<string> sendChat, 
            Action onReady, 
            Action onExit)
        {
            m_attachComponent = attachComponent;
            m_onReady = onReady;
            m_onExit = onExit;
            Util.HideSceneLights();
            var mapID = Assets.Script.Engine.Engine.Instance.MapID;
            var mapTable = Assets.Script.Engine.MapTable.Get(mapID);
            if (mapTable == null)
            {
                m_title = string.Empty;    
            }
            else
            {
                m_title = mapTable.DisplayName;
            }
            m_showWindowCameraInstance = GameObject.Instantiate(cameraPrefab) as GameObject;
            m_showWindowCameraInstance.transform.position += OFFSET;
            var camera = m_showWindowCameraInstance.GetComponent<Camera>();
            Util.SetShowWindowCameraClearFlag(camera);
            var uiContainer = Engine.Engine.Instance.UIRoot.GetComponentInChildren<UIContainer>();
            uiContainer.ClearScene();
            var showWindowScript = m_showWindowCameraInstance.GetComponent<ShowWindowScript>();
            // The background material is set only for the six combat types checked below; any
            // other type keeps the prefab's background.
            if (showWindowScript != null)
            {
                if (Engine.Engine.Instance.CombatType == CombatType.Defence)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }

                if (Engine.Engine.Instance.CombatType == CombatType.Coop)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }

                if (Engine.Engine.Instance.CombatType == CombatType.EliteRaid)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }

                if (Engine.Engine.Instance.CombatType == CombatType.GuildBattle)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }

                if (Engine.Engine.Instance.CombatType == CombatType.Exploration)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }

                if (Engine.Engine.Instance.CombatType == CombatType.GuildWarFare)
                {
                    showWindowScript.SetBackgroundMaterial(bgMaterial);
                }
            }
            var creatureScript = Engine.Engine.CreateShowWindowCreature(Engine.Engine.Instance.PlayerInfo, GetPosition(0), m_rotation, true, true);
            creatureScript.GrabWeapon(false);
            creatureScript.Stand();
            creatureScript.SetPetHideMode(true);
            m_showWindowMyCreature = creatureScript;
            m_attachComponent.CreateMultiPlayDialog(
                sendWhisper,
                sendChat,
                OnReady, 
                OnExit);
            UpdateMultiDialogData();
            DisableFog();
            InitLobbyChat();
            var handler = Engine.Engine.Instance.ChatManager.WaitingRoomCreatureHandler;
            handler.Add(handler.MyPlayerNetID, creatureScript);
            Engine.Engine.Instance.PartyManager.ClearMemberList();
        }

        /// <summary>
        /// Converts a slot's viewport point to a world point through the lobby camera. Orders 0 to
        /// 3 map to the four slots; a higher order returns Vector3.zero, which
        /// RefreshOtherMemberPosition treats as no position.
        /// </summary>
        private Vector3 GetPosition(int order)
        {
            if (m_position.Length > order)
            {
                var norm = m_position[order];
                return m_showWindowCameraInstance.GetComponent<Camera>().ViewportToWorldPoint(norm);
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Saves the current fog flag so Dispose can put it back through RestoreFog.
        /// </summary>
        private void DisableFog()
        {
            m_fogBackup = RenderSettings.fog;
            RenderSettings.fog = false;
        }

        private void RestoreFog()
        {
            RenderSettings.fog = m_fogBackup;
        }

        /// <summary>
        /// Setting m_isReady before the update makes the dialog's last argument false, and then the
        /// owner is told.
        /// </summary>
        private void OnReady()
        {
            m_isReady = true;
            UpdateMultiDialogData();
            m_onReady();
        }

        private void OnExit()
        {
            m_onExit();
        }

        /// <summary>
        /// Only senders present in m_showWindowMembers are shown; the local creature is never in
        /// that dictionary.
        /// </summary>
        public void AppendMultiBattleChat(NetID netID, string msg)
        {
            if (m_showWindowMembers.ContainsKey(netID))
            {
                var name = m_showWindowMembers[netID].Name;
                m_attachComponent.MultiBattleChat(name, msg);
            }
        }

        public void MultiBattleNoOpponent()
        {
            m_attachComponent.MultiBattleMatchingEnd();
            UpdateMultiDialogData();
        }

        /// <summary>
        /// Lobby chat tabs depend on the combat type: Combat for the five listed team types,
        /// Adventure for Exploration, and only Village and Whisper otherwise.
        /// </summary>
        private void InitLobbyChat()
        {
            Assets.Script.Engine.ChatType[] chatType = null;
            if (Engine.Engine.Instance.CombatType == CombatType.Coop || Engine.Engine.Instance.CombatType == CombatType.Defence ||
                Engine.Engine.Instance.CombatType == CombatType.EliteRaid || Engine.Engine.Instance.CombatType == CombatType.GuildBattle ||
                Engine.Engine.Instance.CombatType == CombatType.GuildWarFare)
            {
                chatType = new Assets.Script.Engine.ChatType[] { Engine.ChatType.Village, Engine.ChatType.Combat, Engine.ChatType.Whisper };
            }
            else if (Engine.Engine.Instance.CombatType == CombatType.Exploration)
            {
                chatType = new Assets.Script.Engine.ChatType[] { Engine.ChatType.Village, Engine.ChatType.Adventure, Engine.ChatType.Whisper };
            }
            else
            {
                chatType = new Assets.Script.Engine.ChatType[] { Engine.ChatType.Village, Engine.ChatType.Whisper };
            }
            Engine.Engine.Instance.UIContainer.InitChat(chatType, 1.0f);
            Engine.Engine.Instance.UIContainer.GetChatDialog.canWhisperInCombat = true;
        }

        /// <summary>
        /// The three slot flags become true as the member count passes 0, 1 and 2; the last
        /// argument stays true until the player is ready. Members are repositioned after each
        /// update.
        /// </summary>
        private void UpdateMultiDialogData()
        {
            m_attachComponent.MultiPlayDialogUpdate(
                m_showWindowMyCreature,
                m_showWindowMembers.Values.ToArray(),
                true,
                m_showWindowMembers.Count > 0,
                m_showWindowMembers.Count > 1,
                m_showWindowMembers.Count > 2,
                m_title, UIStringDatas.GetStringData(UIStringDatas.StringData.AutoMatching), 
                !m_isReady);
            RefreshOtherMemberPosition();
        }

        /// <summary>
        /// Resets chat to the battle tabs, Adventure for Exploration and Combat for everything
        /// else. It then destroys the dialog and camera, restores lights, destroys all lobby
        /// creatures, restores fog and clears the chat handler before flushing the asset heap.
        /// </summary>
        public void Dispose()
        {
            Assets.Script.Engine.ChatType[] chatType = null;
            if (Engine.Engine.Instance.CombatType == CombatType.Exploration)
            {
                chatType = new Assets.Script.Engine.ChatType[] { Engine.ChatType.Village, Engine.ChatType.Adventure, Engine.ChatType.Whisper };
            }
            else
            {
                chatType = new Assets.Script.Engine.ChatType[] { Engine.ChatType.Village, Engine.ChatType.Combat, Engine.ChatType.Whisper };
            }
            Engine.Engine.Instance.UIContainer.InitChat(chatType, 1.0f);
            m_attachComponent.MultiPlayDialogDestroy();
            GameObject.Destroy(m_showWindowCameraInstance);
            m_showWindowCameraInstance = null;
            Util.RestoreSceneLights();
            m_showWindowMyCreature.DestroyNow(true);
            DisposeOtherMembers();
            RestoreFog();
            var handler = Engine.Engine.Instance.ChatManager.WaitingRoomCreatureHandler;
            handler.ClearAll();
            AssetBundleUtil.FlushAssetsHeap();
        }

        /// <summary>
        /// Each member is removed from the chat handler before its creature is destroyed, and the
        /// dictionary is emptied after the loop.
        /// </summary>
        private void DisposeOtherMembers()
        {
            foreach (var member in m_showWindowMembers)
            {
                var handler = Engine.Engine.Instance.ChatManager.WaitingRoomCreatureHandler;
                handler.Clear(member.Value.NetID);
                member.Value.DestroyNow(true);
            }
            m_showWindowMembers.Clear();
        }

        /// <summary>
        /// CreatureScript로는 type name 등을 알 수 없으므로 여러 명 추가시에는 CreatureInfo와 NetID로 넣는다.
        /// </summary>
        private void OnMemberJoin(ServerLibrary.Packets.CreatureInfo otherMember)
        {
            if (m_showWindowMembers.Count >= 4)
            {
                return;
            }
            var creatureScript = Engine.Engine.CreateShowWindowCreature(otherMember, GetPosition(m_showWindowMembers.Count + 1), m_rotation, false, true);
            creatureScript.GrabWeapon(false);
            creatureScript.Stand();
            creatureScript.SetPetHideMode(true);
            m_showWindowMembers.Add(otherMember.NetID, creatureScript);
            var handler = Engine.Engine.Instance.ChatManager.WaitingRoomCreatureHandler;
            handler.Add(otherMember.NetID, creatureScript);
            Engine.Engine.Instance.PartyManager.AddMember(otherMember.NetID, otherMember.UserID);
        }

        /// <summary>
        /// Adds each member first, then refreshes the dialog once.
        /// </summary>
        public void OnMemberJoin(ServerLibrary.Packets.CreatureInfo[] otherMembers)
        {
            foreach (var otherMember in otherMembers)
            {
                OnMemberJoin(otherMember);
            }
            UpdateMultiDialogData();
        }

        public void RoomMakePublic()
        {
            m_attachComponent.MultiPlayDialogMakePublicRoom();
        }

        public void CountDownStart()
        {
            m_attachComponent.MultiPlayDialogCowntDownStart();
        }

        public void MatchingWaitingDialogEnd()
        {
            m_attachComponent.MatchingWaitingDialogEnd();
        }

        /// <summary>
        /// Once set, OnMemberLeave ignores every leave; nothing in this class clears it.
        /// </summary>
        public void Lock()
        {
            m_lock = true;
        }

        /// <summary>
        /// For a known NetID, it shows a notice with the member's name, removes the member from the
        /// party, destroys its creature and removes the entry. The dialog update that follows also
        /// repositions the remaining members. Unknown NetIDs are ignored.
        /// </summary>
        public void OnMemberLeave(NetID netID)
        {
            if (m_lock)
            {
                return;
            }
            
            if (m_showWindowMembers.ContainsKey(netID))
            {
                m_attachComponent.CreateNotice(
                false,
                UIStringDatas.GetStringData(UIStringDatas.StringData.PartyMemberChangeAI, m_showWindowMembers[netID].Name),
                null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);

                Engine.Engine.Instance.PartyManager.RemoveMember(netID);
                m_showWindowMembers[netID].DestroyNow(true);
                m_showWindowMembers.Remove(netID);
                UpdateMultiDialogData();
                var handler = Engine.Engine.Instance.ChatManager.WaitingRoomCreatureHandler;
                handler.Clear(netID);
            }
        }

        /// <summary>
        /// Places members, in the order of the dictionary's values, into slots starting at 1. A
        /// Vector3.zero result from GetPosition leaves that creature where it is.
        /// </summary>
        private void RefreshOtherMemberPosition()
        {
            if (m_showWindowMembers.Count > 0)
            {
                var orders = m_showWindowMembers.Values.ToArray();
                for (int i = 0; i < orders.Length; i++)
                {
                    var pos = GetPosition(i + 1);
                    if (pos != Vector3.zero)
                    {
                        orders[i].Position = pos;
                    }
                }
            }
        }

        /// <summary>
        /// Activity icon updates for NetIDs not in the lobby are ignored.
        /// </summary>
        public void OnReceiveActiviconPacket(ServerLibrary.Packets.MultiBattleActiviconPacket packet)
        {
            if (m_showWindowMembers.ContainsKey(packet.NetID))
            {
                m_showWindowMembers[packet.NetID].Activicon(packet.State);
            }
        }
    }
}
