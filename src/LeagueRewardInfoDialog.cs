/*
 * Lists the rewards for each league class, one tab per class, and marks them against the player's
 * own ranking in their current league. Start labels the tabs and opens the player's class. A
 * toggle change sets currentLeagueClass, and Invalidate rebuilds the list, reusing renderer
 * children and creating more only when needed. Each renderer gets either the raw ranking or a
 * percentage position, depending on the reward formula, plus OnMyRank, which clears rankChk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Assets.Script.Engine;

public class LeagueRewardInfoDialog : DialogComponent
{
	public RewardDescRenderer rewardDescRendererPrefab;

	public UIButton exitButton;
	
	public UIToggle[] toggles;
	
	public UILabel[] toggleLabels;
	
	public UIGrid list;
    public Action OnMyRank;

	private int currentLeagueClass;
    private bool rankChk = true;
	
	protected override void Start ()
	{
		base.Start();
		
		for( int i = 0; i < toggleLabels.Length; ++i )
		{
            toggleLabels[i].text = UIDefines.GetPVPLeagueRankShort(i);
		}
		
		// Clamped so that an out-of-range league class still selects an existing tab.
		currentLeagueClass = Mathf.Clamp( Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.LeagueClass, 0, toggles.Length - 1 );
		toggles[currentLeagueClass].startsActive = true;

        this.OnMyRank += OnSetMyRankChk;
	}
	
	private List<Transform> GetAllRenderers( int count )
	{
		if( list.transform.childCount < count )
		{
			// Only the shortfall is created; for example, 3 existing children and 5 rewards adds
			// 2. Extra children are hidden by Invalidate rather than removed.
			for( int i = count - list.transform.childCount; i > 0; --i )
			{
				NGUITools.AddChild( list.gameObject, rewardDescRendererPrefab.gameObject ).GetComponent<RewardDescRenderer>();				
			}
			
			list.repositionNow = true;
		}
		
		return list.GetChildList();		
	}
	
	private void Invalidate()
	{
        int myRank = -1;
        int myResult = -1;
        // Reset on every rebuild, because OnSetMyRankChk may have cleared it during the previous
        // one.
        rankChk = true;

		if( currentLeagueClass == Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.LeagueClass )
		{
            myResult = Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.Ranking;
            // A ranking below 1 counts as unranked and keeps myRank at -1.
            if (myResult < 1)
            {
                myRank = -1;
            }
            else
            {
                // Percentage position; for example, ranking 15 out of 300 users gives 15 × 100 /
                // 300 = 5.
                myRank = (int)Mathf.Floor((myResult * 100) / Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.TotalUser);
            }
		}
        else
        {
            // For any other league class neither value is computed, so both stay -1.
            rankChk = false;
        }

        List<RewardDesc> data = RewardDescTable.GetRewardListByLeagueClass(currentLeagueClass);

		List<Transform> renderers = GetAllRenderers(data.Count());

        for (int i = 0; i < renderers.Count; i++ )
        {
            renderers[i].gameObject.SetActive(true);
            if (i < data.Count)
            {
                // Formula 0 rewards are matched against the raw ranking, and all others against
                // the percentage.
                if( (int)data.ElementAt(i).Reward_Formula == 0 )
                {
                    renderers[i].GetComponent<RewardDescRenderer>().SetData(data.ElementAt(i), rankChk, myResult, OnMyRank);
                }
                else
                {
                    renderers[i].GetComponent<RewardDescRenderer>().SetData(data.ElementAt(i), rankChk, myRank, OnMyRank);
                }
            }
            else
            {
                renderers[i].gameObject.SetActive(false);
            }
        }
	}
	
	public void OnChangedToggle( GameObject go )
	{
		// Toggles also fire when turned off, so only the newly active one rebuilds the list.
		if( ! go.GetComponent<UIToggle>().value )
			return;
		
		for( int i = 0; i < toggles.Length; ++i )
		{
			if( go == toggles[i].gameObject )
			{
				currentLeagueClass = i;
				break;
			}
		}
		
		Invalidate();
	}
	
	public void OnButtonClick( GameObject go )
	{
		if( go == exitButton.gameObject )
		{
			fadeOutEffect( 0.0f );
		}
	}

    void OnSetMyRankChk()
    {
        if (rankChk == true)
        {
            rankChk = false;            
        }
    }
}
