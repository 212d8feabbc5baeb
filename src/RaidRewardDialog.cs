/*
 * Shows the end-of-raid reward screen: one RaidRewardRenderer per participant in a centred row,
 * then an opening animation followed by staggered per-reward animations. SetData builds the
 * renderers and records in m_playLists the indices whose gacha result has a type other than None.
 * When the opening animation finishes, each listed index's animation object is positioned and
 * activated 0.2 seconds after the previous one; when one of those finishes, an InventoryRenderer
 * for that reward is attached to its renderer, using a received inventory item when one matches.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;
using Assets.Script.Engine;



public class RaidRewardDialog : DialogComponent
{
    [SerializeField]
    private InventoryRenderer m_inventoryRendererPrefeb;
    
    [SerializeField]
    private UILabel			m_titleLabel;
    
    [SerializeField]
    private UIAnimationEventTrigger	m_firstRewardAni;
    [SerializeField]
    private UIAnimationEventTrigger[] m_rewardAnimations;

    [SerializeField]
    private RaidRewardRenderer m_RendererPrefab;

    [SerializeField]
    private float m_ItemWidth = 300.0f;

    private MultiBattleRewardData[] rewardInfos;

    private List< InventoryRenderer > m_inventoryRenderers = new List< InventoryRenderer >();

    private List<RaidRewardRenderer> m_listRewrard = new List<RaidRewardRenderer>();

    /// <summary>
    /// These indices address rewardInfos, m_listRewrard and m_rewardAnimations alike, so
    /// m_rewardAnimations needs an element for each rewarded index.
    /// </summary>
    private List<int> m_playLists = new List<int>();

    private List<ServerLibrary.Packets.InventoryItem> receivedInventoryItems;

    protected override void Start()
    {
        base.Start();
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RewardReceive);

        SetAnimationTrigger();
    }

    public void SetData(MultiBattleRewardData[] infos, IList<ServerLibrary.Packets.InventoryItem> receivedInventoryItems_, int[] ContributionList = null)
    {
        // Wired here as well as in Start so the callbacks are set even if SetData runs before
        // Start.
        SetAnimationTrigger();
        rewardInfos = infos;

		// The as-cast keeps only a List instance; any other IList leaves this null, and every
		// reward is then drawn from its gacha result.
		receivedInventoryItems = receivedInventoryItems_ as List<ServerLibrary.Packets.InventoryItem>;

        for (int i = 0; i < infos.Length; ++i)
        {
            bool bRewardItem = infos[i].GachaResult.GachaType != GachaType.None ? true : false;

            RaidRewardRenderer item = Instantiate(m_RendererPrefab) as RaidRewardRenderer;
            item.transform.parent = this.transform;
            item.transform.localScale = Vector3.one;
            // Items are centred on x = 0: with width 300 and three entries, x is -300, 0 and 300.
            item.transform.localPosition = new Vector3(m_ItemWidth * i - m_ItemWidth * (infos.Length - 1) * 0.5f, 50);

            int contribution = 0;

            // ContributionList is optional and may be shorter than infos; missing entries count as
            // 0.
            if (ContributionList != null && i < ContributionList.Length)
            {
                contribution = ContributionList[i];
            }
            item.SetData(bRewardItem, infos[i], contribution, i);
            
            if (bRewardItem)
            {
                m_playLists.Add(i);
            }

            this.m_listRewrard.Add(item);
        }

        if (m_playLists.Count > 0)
        {
            m_firstRewardAni.gameObject.SetActive(true);
        }

		AudioController.Play("UI_Effect_Treasurebox", Options.SfxVolume);
    }

    private void SetAnimationTrigger()
    {
        m_firstRewardAni.onFinishedEvent = OnFinishedStartAnimation;
        for (int i = 0; i < m_rewardAnimations.Length; i++)
        {
            m_rewardAnimations[i].onFinishedEvent = OnFinishedRewardAnimation;
        }
    }

    private System.Collections.IEnumerator PlayRewardAnimation(GameObject target, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        target.SetActive(true);
    }


    private void OnFinishedStartAnimation(GameObject target)
    {
        if (m_playLists.Count > 0)
        {
            for (int i = 0; i < m_playLists.Count; i++)
            {
                UIAnimationEventTrigger rewardTarget = m_rewardAnimations[m_playLists[i]] as UIAnimationEventTrigger;

                TweenPosition tp = rewardTarget.GetComponent<TweenPosition>();
                if (tp != null)
                {
                    tp.from = Vector3.zero;
                    // Each reward animation slides from the dialog origin to its renderer's x at y
                    // = -90.
                    tp.to = new Vector3(m_listRewrard[m_playLists[i]].transform.localPosition.x, -90);
                }

                // Delays are 0, 0.2, 0.4 seconds and so on, by position in m_playLists.
                StartCoroutine(PlayRewardAnimation(rewardTarget.gameObject, i * 0.2f));
            }
        }        
    }

    private void OnFinishedRewardAnimation(GameObject target)
    {
        if (m_playLists.Count > 0)
        {
            for (int i = 0; i < m_playLists.Count; i++)
            {
                // Matches the finished object to its reward index and creates an item only for the
                // first match.
                if (m_rewardAnimations[m_playLists[i]].gameObject == target)
                {
                    CreateInventoryRederer(m_playLists[i]);
                    break;
                }
            }
        }
    }

    private void CreateInventoryRederer(int index)
    {
        var item = Instantiate(m_inventoryRendererPrefeb) as InventoryRenderer;

        item.transform.parent = this.m_listRewrard[index].GetAttach();
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;

        GachaResult gachaResult = rewardInfos[index].GachaResult;

        ServerLibrary.Packets.InventoryItem inventoryItem = null;
        if (receivedInventoryItems != null)
        {
            // Finds the item whose table ID equals the gacha result's value; without a match the
            // renderer uses data converted from the gacha result.
            inventoryItem = receivedInventoryItems.Find(
				info => info.ItemTableID.RawValue == gachaResult.Value
				);
        }

        if (inventoryItem != null)
        {
            item.setData(inventoryItem);
        }
        else
        {
            item.setData(UIUnitConverter.ItemInfoToGachaRendererData(gachaResult), true);
        }

        m_inventoryRenderers.Add(item);
    }



    public void OnButtonClick(GameObject target)
    {
        this.fadeOutEffect(0.0f);
    }

}
