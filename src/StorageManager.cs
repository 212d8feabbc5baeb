/*
 * Caches the shared storage contents on the client. It holds two lists: individual inventory
 * items, and stack items (currency and consumables) keyed by stack table ID. ReqStorageInfo fills
 * both lists from the server's confirm packet and marks the cache as filled; later add, replace
 * and remove calls keep it current. Most mutating calls set a dirty flag, and Refresh sets it
 * without changing data; a consumer reads DirtyFlag, rebuilds its view, then calls ClearDirty.
 * Server traffic goes through Send, which runs a request/response coroutine on the shared
 * StaticMonoBehaviour instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.SharedStorage;
using Assets.Script.Engine;

public class StorageManager {
    /// <summary>
    /// 캐쉬용 창고데이터 수신상태
    /// </summary>
    private bool m_storageInput = false;
    /// <summary>
    /// Set by mutations and by Refresh, and cleared only by ClearDirty; it signals that views built
    /// from this cache need rebuilding.
    /// </summary>
    private bool m_dirtyFlag;

    /// <summary>
    /// SharedStorage 아이템정보
    /// </summary>
    private readonly List<InventoryItem> m_itemList = new List<InventoryItem>();

    /// <summary>
    /// 재화, 소모품 아이템정보
    /// </summary>
    readonly List<StackInventoryItem> m_stackItemList = new List<StackInventoryItem>();

    /// <summary>
    /// 아이템 갯수 정보.
    /// </summary>
    public int GetTotalCount {
        // Counts items whose type is not Pet; with three items, one of them a pet, the result is
        // 2. The temporary list is built only to be counted.
        get {
            var tmp = new List<InventoryItem>();
            for (int i = 0; i < m_itemList.Count; i++) {
                if (m_itemList[i].Info.Type != ItemType.Pet) {
                    tmp.Add(m_itemList[i]);
                }
            }

            return tmp.Count;
        }
    }

    /// <summary>
    /// 펫 아이템의 갯수 정보
    /// </summary>
    public int GetTotalPetCount {
        // Mirrors GetTotalCount by counting only Pet items, so the two totals add up to
        // m_itemList.Count.
        get {
            var tmp = new List<InventoryItem>();
            for (int i = 0; i < m_itemList.Count; i++) {
                if (m_itemList[i].Info.Type == ItemType.Pet) {
                    tmp.Add(m_itemList[i]);
                }
            }

            return tmp.Count;
        }
    }

    /// <summary>
    /// StorageFilled stays false until the first successful ReqStorageInfo response or an explicit
    /// SetStorageFilled call; nothing in this class sets it back.
    /// </summary>
    public bool StorageFilled { get { return m_storageInput; } }
    public void SetStorageFilled() { m_storageInput = true; }
    public bool DirtyFlag { get { return m_dirtyFlag; } }
    public void ClearDirty() { m_dirtyFlag = false; }
    /// <summary>
    /// Empties the item list and marks the cache dirty; StorageFilled keeps its value.
    /// </summary>
    public void Clear()
    {
        m_itemList.Clear();

        m_dirtyFlag = true;
    }

    /// <summary>
    /// 데이터를 갱신하지 않고 Dirty 플래그를 세팅하여 갱신하도록 요청한다.(화면 Resume(기능Open) 에 의해 가장먼저 시작된다.
    /// </summary>
    public void Refresh()
    {
        m_dirtyFlag = true;
    }

    //#####################################################################################################
    #region InventoryItem 관련 함수
    public InventoryItem[] GetInventoryItem() {
        // Returns a snapshot array, so later storage changes do not show up in it.
        return this.m_itemList.ToArray();
    }

    /// <summary>
    /// Filters by Info.Category into a new list; a category with no items yields an empty list.
    /// </summary>
    public List<InventoryItem> GetInventoryItem(ItemCategory category) {
        var tmp = new List<InventoryItem>();
        for (int i = 0; i < m_itemList.Count; i++) {
            if (m_itemList[i].Info.Category == category) {
                tmp.Add(m_itemList[i]);
            }
        }

        return tmp;
    }

    public InventoryItem GetInventoryItem(ItemID itemID) {
        // The loop does not stop at the first hit, so the last item with a matching ID is
        // returned; if none matches, the freshly constructed InventoryItem is returned instead of
        // null.
        var tmp = new InventoryItem();
        for (int i = 0; i < m_itemList.Count; i++) {
            if (m_itemList[i].ID == itemID) {
                tmp = m_itemList[i];
            }
        }

        return tmp;
    }

    /// <summary>
    /// Appends every item as given, without looking up existing IDs or setting the dirty flag;
    /// ReqStorageInfo uses this overload to load the server's list.
    /// </summary>
    public void AddOrAppendInventoryItem(InventoryItem[] items) {
        for (int i = 0; i < items.Length; i++) {
            m_itemList.Add(items[i]);
        }
    }

    /// <summary>
    /// Replaces an item with the same ID in place, keeping its position, or appends it if absent;
    /// an item with ItemID.Invalid is logged and ignored without marking dirty.
    /// </summary>
    public void AddOrAppendInventoryItem(InventoryItem inventoryItem) {
        int index = FindItemIndexInStorage(inventoryItem.ID);
        if (inventoryItem.ID == ItemID.Invalid) {
            Util.EditorLogWarning("Item ID is invalid..");
            return;
        }

        if (index != -1) {
            m_itemList[index] = inventoryItem;
        } else {
            m_itemList.Add(inventoryItem);
        }

        m_dirtyFlag = true;
    }

    public void RemoveItem(ItemID[] itemIDs) {
        foreach (var id in itemIDs) {
            RemoveItem(id);
        }
    }

    /// <summary>
    /// Removes the first item with the given ID and returns at once, so the index shift from
    /// RemoveAt never affects the loop; an unknown ID changes nothing and leaves the dirty flag as
    /// it is.
    /// </summary>
    public void RemoveItem(ItemID itemID) {
        for (int i = 0; i < m_itemList.Count; i++) {
            if (m_itemList[i].ID == itemID) {
                m_dirtyFlag = true;
                m_itemList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Linear search returning the position of the first matching ID, or -1 when absent.
    /// </summary>
    private int FindItemIndexInStorage(ItemID itemID) {
        for (int i = 0; i < m_itemList.Count; i++) {
            var itemSlot = m_itemList[i];
            if (itemSlot.ID == itemID) {
                return i;
            }
        }

        return -1;
    }
    #endregion

    //#####################################################################################################
    #region StackInventoryItem 관련 함수
    /// <summary>
    /// 해당 개수를 갱신한다. 0이면 아이템을 빼낸다.
    /// </summary>
    public void RefreshStackItem(StackItemTableID tableId, int count) {
        // An existing entry gets the new count, or is removed when count is 0; a missing entry is
        // created only for a positive count. Example: an entry at 5 with count 0 is removed; no
        // entry with count 3 adds one holding 3; no entry with count 0 adds nothing but still
        // marks dirty.
        bool needMakeNew = true;
        for (int i = 0; i < m_stackItemList.Count; i++) {
            if (m_stackItemList[i].StackItemTableID == tableId) {
                if (count == 0) {
                    m_stackItemList.RemoveAt(i);
                } else {
                    m_stackItemList[i].Count = count;
                }
                needMakeNew = false;
                break;
            }
        }

        if (needMakeNew && count > 0) {
            AddStackItem(new StackInventoryItem(tableId, count));
        }

        m_dirtyFlag = true;
    }

    /// <summary>
    /// Each entry goes through the single-item overload, so it is appended and the flag set;
    /// entries with a table ID already present are not merged.
    /// </summary>
    public void AddStackItem(StackInventoryItem[] stackInventoryItems) {
        for (int i = 0; i < stackInventoryItems.Length; i++) {
            AddStackItem(stackInventoryItems[i]);
        }
    }

    public void AddStackItem(StackInventoryItem stackInventoryItem) {
        m_stackItemList.Add(stackInventoryItem);
        m_dirtyFlag = true;
    }

    public List<StackInventoryItem> GetStackInventoryItems() {
        // Returns the internal list itself, not a copy, so callers that change it alter the cache
        // without setting the dirty flag.
        return m_stackItemList;
    }

    /// <summary>
    /// Indexes the list directly; an out-of-range index throws ArgumentOutOfRangeException.
    /// </summary>
    public StackInventoryItem GetStackInventoryItem(int index) {
        return m_stackItemList[index];
    }

    public StackInventoryItem GetStackInventoryItem(StackItemTableID tableId) {
        for (int i = 0; i < m_stackItemList.Count; i++) {
            if (m_stackItemList[i].StackItemTableID == tableId) {
                return m_stackItemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up each entry's StackItemType in StackItemTable and returns the first match, or null;
    /// when several entries share a type, the later ones are never returned.
    /// </summary>
    public StackInventoryItem GetStackInventoryItem(StackItemType itemType) {
        for (int i = 0; i < m_stackItemList.Count; i++) {
            StackItemInfo info = StackItemTable.GetInfo(m_stackItemList[i].StackItemTableID);
            if (info.StackItemType == itemType) {
                return m_stackItemList[i];
            }
        }

        return null;
    }


    #endregion


    /// <summary>
    /// 서버에 저장소 정보를 요청한다. 갱신 대신 캐싱하여 시간을 벌어본다.
    /// </summary>
    public void ReqStorageInfo(Action callBack) {
        // On success both lists are appended and StorageFilled is set before the callback runs, so
        // the callback sees a loaded cache. On failure only a log line is written and the callback
        // is not called.
        var packet = new SharedStorageInfoRequestPacket();
        Send<SharedStorageInfoRequestPacket, SharedStorageInfoConfirmPacket>(packet, delegate (SharedStorageInfoConfirmPacket ack) {
            if (ack.Success) {
                AddOrAppendInventoryItem(ack.InventoryItems);
                AddStackItem(ack.StackInventoryItems);

                // 캐쉬를 완료했다는 플래그 세팅
                SetStorageFilled();

                if (callBack != null) {
                    callBack();
                }
            } else {
                Util.DevLog("Failed : " + ack.Success);
            }
        });
    }

    // Packet
    void Send<TSend, TReceive>(TSend packet, System.Action<TReceive> receiveFunc, bool displayMode = true, System.Action<PacketBoomerangResult> failedFunc = null) where TReceive : ServerLibrary.IPacket where TSend : AbstractRequestPacket, ServerLibrary.IPacket
    {
        // The boomerang's Go coroutine is started on StaticMonoBehaviour.Instance, which must
        // exist; the receive handler, display flag and failure handler are passed to it unchanged.
        var boomrang = new PacketBoomerangForGameServer<TSend, TReceive>(packet);
        MonoBehaviour component = StaticMonoBehaviour.Instance;
        component.StartCoroutine(boomrang.Go(component, receiveFunc, displayMode, failedFunc));
    }
}
