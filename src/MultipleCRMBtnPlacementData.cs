/*
 * Stores named lists of button layouts for the multi-item shop dialog; each layout holds a
 * position, a collider size and an optional disabled sprite name. Entries are found by key name
 * with a linear search. The add and remove helpers act on the matching entry and do nothing when
 * no key matches. A layout is captured from a live object's local position and the box collider in
 * its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleCRMBtnPlacementData : MonoBehaviour
{
    [System.Serializable]
    public class BtnPlacementInfo
    {
        public Vector3 m_btnPos;
        public Vector3 m_boxColliderSize;
        /// <summary>
        /// When this stays empty, MultipleCRMDatas.SetButtonPlacement keeps the button's existing
        /// disabled sprite and sprite sizes.
        /// </summary>
        public string m_disableString = string.Empty;
    }

    [System.Serializable]
    public class MultipleDicInfo
    {
        public string m_keyName = string.Empty;
        public List<BtnPlacementInfo> m_placementInfos = new List<BtnPlacementInfo>();
    }

    public List<MultipleDicInfo> m_multipleBtnInfoList;

    public void AddTargetList()
    {
        MultipleDicInfo info = new MultipleDicInfo();
        m_multipleBtnInfoList.Add(info);
    }

    public void AddPlacementInfo(string keyName,GameObject go)
    {
        MultipleDicInfo info = GetMutipleInfo(keyName);
        if(info == null)
        {
            return;
        }

        BtnPlacementInfo placementInfo = new BtnPlacementInfo();
        placementInfo.m_btnPos = go.transform.localPosition;
        // The object or one of its children must have a BoxCollider.
        placementInfo.m_boxColliderSize = go.GetComponentInChildren<BoxCollider>().size;

        info.m_placementInfos.Add(placementInfo);
    }

    public MultipleDicInfo GetMutipleInfo(string keyName)
    {
        // Returns the first match, so a duplicate key hides the entries after it; returns null
        // when nothing matches.
        return m_multipleBtnInfoList.Find(x => x.m_keyName == keyName);
    }

    public void RemoveMutipleDicInfo(string keyName)
    {
        MultipleDicInfo info = GetMutipleInfo(keyName);
        if (info == null)
        {
            return;
        }

        m_multipleBtnInfoList.Remove(info);
    }

    public void RemovePlacementInfo(string keyName)
    {
        MultipleDicInfo info = GetMutipleInfo(keyName);
        if (info == null)
        {
            return;
        }

        if (info.m_placementInfos.Count <= 0)
        {
            return;
        }

        // Removes only the layout that was added most recently.
        info.m_placementInfos.RemoveAt(info.m_placementInfos.Count - 1);
    }
}
