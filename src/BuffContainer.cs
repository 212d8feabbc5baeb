/*
 * Lays out buff icons as children of this object in a grid and returns each icon's handle for
 * later removal. AddBuffIcon reuses an icon of the same buff type by restarting its animation.
 * AddUniqueBuffIcon uses BuffTypeID.Invalid, which the type search never matches, so it always
 * creates a new icon. Every add or remove that changes the list reruns BuffIconSort, which
 * repositions the icons and updates the overflow label. The container hides itself at Start in
 * tutorial combat.
 */
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using UnityEngine;

public class BuffContainer : MonoBehaviour
{
    private const int m_buffIconWidth = 40;
    private const int m_buffIconHeight = 37;
    /// <summary>
    /// Number of icons per row in the grid.
    /// </summary>
    private const int m_buffSellCount = 6;

    [SerializeField]
    private BuffComponent m_buffComponentRendererPrefab;
    [SerializeField]
    private UILabel m_buffCountLabel;

    //배경의 크기가 변할때 마다 알파값을 갱신하기 위해 In-Game 에서 사용
    private UISprite m_uiSpriteEmpty;

    /// <summary>
    /// Holds icons in insertion order; a list index is a grid slot, so a removal shifts every later
    /// icon back one slot.
    /// </summary>
    private readonly List<BuffComponent> m_buffComponentList = new List<BuffComponent>();

    private void Start()
    {
        if (Assets.Script.Engine.Engine.Instance.CombatType == CombatType.Tutorial)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetAlphaValue(float value)
    {
        if (m_uiSpriteEmpty == null)
        {
            // Caches the UISprite on this GameObject on first use; if none exists the call only
            // warns and leaves the alpha unchanged.
            m_uiSpriteEmpty = GetComponent<UISprite>();
            if (m_uiSpriteEmpty == null)
            {
                Util.EditorLogWarning("Can't find UISprite from Buff Component");
                return;
            }
        }

        m_uiSpriteEmpty.alpha = value;
    }

    // 외부에서 버프를 추가하고 그것을 제어할 수 있을때 호출
    public Handle AddBuffIcon(BuffTypeID id, string iconURL)
    {
        if(string.IsNullOrEmpty(iconURL))
        {
            return null;
        }

        //같은 버프가 있을경우
        int index = BuffSearchSameType(id);
        if (index != -1)
        {
            // Restarts the existing icon and returns its handle, so repeated adds of one type
            // share a single icon and handle.
            BuffComponent buffComponent = m_buffComponentList[index];
            buffComponent.SetState(BuffComponent.BuffIconAnimation.Start);
            return buffComponent.m_uniqueHandle;
        }

        return AddNewBuffIcon(id, iconURL);
    }

    // 버프리스트 내에서 Unique로 관리 되는 버프를 추가할때 호출
    public Handle AddUniqueBuffIcon(string iconURL)
    {
        if (string.IsNullOrEmpty(iconURL))
        {
            return null;
        }

        return AddNewBuffIcon(BuffTypeID.Invalid, iconURL);
    }

    private Handle AddNewBuffIcon(BuffTypeID id, string iconURL)
    {
        if (string.IsNullOrEmpty(iconURL))
        {
            return null;
        }

        // The new icon starts at zero local position with unit scale; BuffIconSort then tweens it
        // to its grid slot.
        BuffComponent buffComponent = Instantiate(m_buffComponentRendererPrefab) as BuffComponent;
        buffComponent.SetSprite(id, iconURL);
        buffComponent.transform.parent = transform;
        buffComponent.transform.localPosition = Vector3.zero;
        buffComponent.transform.localScale = Vector3.one;

        m_buffComponentList.Add(buffComponent);

        BuffIconSort();

        return buffComponent.m_uniqueHandle;
    }

    public void RemoveBuffIcon(BuffTypeID id)
    {
        int index = BuffSearchSameType(id);
        // Removes only the first icon of that type; an unknown type or handle yields -1 and
        // nothing happens.
        RemoveBuffIcon(index);
    }

    public void RemoveBuffIcon(Handle handle)
    {
        int index = BuffSearchSameHandle(handle);
        RemoveBuffIcon(index);
    }

    private void RemoveBuffIcon(int index)
    {
        if (index == -1)
        {
            return;
        }

        GameObject gameObject = m_buffComponentList[index].gameObject;

        // Unity's Destroy takes effect at the end of the frame, but the list entry is removed at
        // once, so the sort below already leaves this icon out.
        Destroy(gameObject);
        m_buffComponentList.RemoveAt(index);
        BuffIconSort();
    }

    public void BuffIconStateChange(BuffTypeID id, BuffComponent.BuffIconAnimation type)
    {
        int index = BuffSearchSameType(id);

        if (index == -1)
        {
            return;
        }

        m_buffComponentList[index].SetState(type);
    }

    //index를 받아오는 함수는 객체가 삭제되면 역전파 문제가 발생 할 수 있기 때문에 잘 고려해서 추가 해야한다.
    private int BuffSearchSameType(BuffTypeID id)
    {
        if (id == BuffTypeID.Invalid)
        {
            return -1;
        }

        for (int i = 0; i < m_buffComponentList.Count; ++i)
        {
            if (m_buffComponentList[i].m_buffTypeID == id)
            {
                return i;
            }
        }

        return -1;
    }

    private int BuffSearchSameHandle(Handle handle)
    {
        if(handle == null)
        {
            return -1;
        }

        for (int i = 0; i < m_buffComponentList.Count; ++i)
        {
            if (m_buffComponentList[i].m_uniqueHandle == handle)
            {
                return i;
            }
        }

        return -1;
    }

    //버프가 추가 될때마다 테이블 형태로 출력 되도록 설정하는 함수.
    private void BuffIconSort()
    {
        int over = 0;

        for (int i = 0; i < m_buffComponentList.Count; i++)
        {
            // Slots 0 to 11 form two rows of six, and each icon past index 11 is hidden and
            // counted in over. Example: index 7 tweens to x = 40 * (7 % 6) = 40, y = -37 * (7 / 6)
            // = -37, the second slot of the second row.
            if (i >11)
            {
                 m_buffComponentList[i].gameObject.SetActive(false);
                 over++;
            }
            else
            {
                m_buffComponentList[i].gameObject.SetActive(true);
                TweenPosition.Begin(m_buffComponentList[i].gameObject, 0.2f, new Vector3(m_buffIconWidth * (i % m_buffSellCount), -m_buffIconHeight * (i / m_buffSellCount), 0));
            }
        }

        if(m_buffCountLabel == null)
        {
            return;
        }

        // The label's parent is shown only while icons overflow.
        m_buffCountLabel.transform.parent.gameObject.SetActive(over > 0);

		// On overflow, slot 11 is hidden as well and counted, so the label shows over + 1.
		// Example: 15 icons give over = 3; slot 11 is hidden and the label reads "+4", leaving 11
		// icons visible.
		if (over > 0)
		{
			int cnt = over+1;
            m_buffComponentList[11].gameObject.SetActive(false);
            m_buffCountLabel.text = "+" + cnt;
		}
    }

    //PvP 경기 시작시 버프 아이콘을 초기화 하는 해주는 함수
    public void RestartBuffAnimation()
    {
        for(int i=0; i<m_buffComponentList.Count; ++i)
        {
            m_buffComponentList[i].SetState(BuffComponent.BuffIconAnimation.Start);
        }
    }

    public void ResetLocalPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }
}
