using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;

/// <summary>
/// Shows the return from a dispatch: the class sent and the rewards brought back.
/// </summary>
public class DispatchFinishDialog : CloseOnClickDialog
{
	public UITextureLoaderFromAssetBundle m_portrait;
	public RewardItemRenderer[] m_rewardRenderers;

	public void StartAnimationData(List<RewardInfo> infoList, DispatchMapInfo dispatchInfo)
	{
		m_portrait.SetTextureName(UIUnitConverter.GetPCJobTextureName(dispatchInfo._ClassType));
		for (int i = 0; i < m_rewardRenderers.Length; i++)
		{
			bool shown = i < infoList.Count;
			m_rewardRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_rewardRenderers[i].SetData(infoList[i]);
			}
		}
	}
}
