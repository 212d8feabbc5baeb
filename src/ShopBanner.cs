/*
 * Runs a swipeable, auto-rotating banner carousel on top of BannerController, with a row of toggle
 * dots that marks the current page. SetData resets the state, stops any running rotation and, when
 * there are two or more URLs, starts the OnUpdate coroutine. That coroutine advances the target
 * index after an idle period. OnPress can also change the target index from a horizontal swipe.
 * Whenever the target differs from the shown index, OnUpdate blocks input, runs OnMoveBanner to
 * slide image slot 0 out and slot 1 in, and then commits the index. OnButtonClick acts on the item
 * list at the committed index, so SetData(List) must run first to fill it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Assets.Script.Engine;

public class ShopBanner : BannerController
{
	[SerializeField] private string m_defaultTextureName = string.Empty;

	[Header("Toggle")]
	[SerializeField] private UIToggle m_toggleOrigin;

	/// <summary>
	/// Index of the banner that is fully on screen; it changes only after a slide finishes.
	/// </summary>
	private int m_nIndex;
	/// <summary>
	/// Index the next slide will move to, set by auto-rotation or a swipe and always wrapped into
	/// the URL range.
	/// </summary>
	private int m_nTargetIndex;
	/// <summary>
	/// True while a slide runs, so OnPress ignores touches until the slide ends.
	/// </summary>
	private bool m_bBlockInput;
	private MoveDirection m_moveDirection;

	[Header("Option")]
	[SerializeField] private float m_moveTime = 1.0f;
	[SerializeField] private float m_maxIdleTime = 3.0f;
	/// <summary>
	/// Minimum swipe length in touch-position units; the horizontal part must also exceed half of
	/// it.
	/// </summary>
	[SerializeField] private float m_sensitive = 100.0f;

	private Vector3 m_lastPosition = Vector3.zero;
	private List<UIToggle> m_toggleList = new List<UIToggle>();

	private List<BannerItemInfo> m_bannerItemInfoList = default(List<BannerItemInfo>);
	
	/// <summary>
	/// Rotation loop, started only for two or more banners. tick counts frames' time since the last
	/// slide, so with m_maxIdleTime 3 the target moves one step forward about 3 seconds after each
	/// slide or after start.
	/// </summary>
	private IEnumerator OnUpdate()
	{
		SetBannerTexture(0, m_urlList[0]);

		float tick = 0.0f;

		while (true)
		{
			if (tick >= m_maxIdleTime)
			{
				m_moveDirection = MoveDirection.Left;
				// If a swipe has already set a target, this steps once more from that target.
				IncreaseTargetIndex();
			}

			if (m_nIndex != m_nTargetIndex)
			{
				m_bBlockInput = true;

				SetToggle(m_nTargetIndex);

				yield return OnMoveBanner(m_moveDirection);

				m_bBlockInput = false;

				// The index is committed only after the slide, so OnButtonClick acts on the banner
				// that was fully shown.
				m_nIndex = m_nTargetIndex;
				tick = 0.0f;
			}

			yield return null;

			tick += Time.deltaTime;
		}
	}

	/// <summary>
	/// Slides slot 0 off and slot 1 in over m_moveTime. With width 720, moveTime 1 and Left, slot 1
	/// starts at +720 and slot 0 heads to -720; at tick 0.5 slot 0 is at -360 and slot 1 at +360.
	/// </summary>
	private IEnumerator OnMoveBanner(MoveDirection direction)
	{
		// The incoming slot starts one width on the side opposite the motion.
		Vector3 nextBannerPosition = (direction == MoveDirection.Right) ? new Vector3(-m_bannerSizeWidth, 0.0f, 0.0f) : new Vector3(m_bannerSizeWidth, 0.0f, 0.0f);

		GetImageTransform(1).localPosition = nextBannerPosition;
		SetBannerTexture(1, m_urlList[m_nTargetIndex]);

		float rate = 1.0f / m_moveTime;

		Vector3 vDest = (direction == MoveDirection.Right) ? new Vector3(m_bannerSizeWidth, 0.0f, 0.0f) : new Vector3(-m_bannerSizeWidth, 0.0f, 0.0f);
		Vector3 vVelocity = vDest - GetImageTransform(0).localPosition;

		float tick = 0.0f;

		while (tick < m_moveTime)
		{
			// Offset grows linearly from zero to vVelocity as tick goes from 0 to m_moveTime.
			GetImageTransform(0).localPosition = vVelocity * tick * rate;
			GetImageTransform(1).localPosition = nextBannerPosition + vVelocity * tick * rate;

			yield return null;

			tick += Time.deltaTime;
		}

		// Snaps to the exact end positions, since the last frame's tick usually falls short of
		// m_moveTime.
		GetImageTransform(0).localPosition = vDest;
		GetImageTransform(1).localPosition = Vector3.zero;

		ResetImageData();

		yield return null;
	}

	/// <summary>
	/// Item infos and URLs share indices, so m_nIndex points into both lists.
	/// </summary>
	public void SetData(List<BannerItemInfo> bannerInfoList)
	{
		m_bannerItemInfoList = bannerInfoList;
		SetData(bannerInfoList.Select(info => info.m_bn_name).ToArray());
	}

	public override void SetData(string[] urlList)
	{
		base.SetData(urlList);

		m_nIndex = 0;
		m_nTargetIndex = 0;
		m_bBlockInput = false;

		if (m_imageType != ImageType.Texture)
		{
			// With no URLs, the first banner image and the toggle row are hidden in non-texture
			// modes.
			m_bannerList[0].enabled = urlList.Length > 0;
			m_toggleOrigin.transform.parent.gameObject.SetActive(urlList.Length > 0);
		}

		// Stops an earlier rotation, so repeated SetData calls never run two OnUpdate loops.
		StopAllCoroutines();

		if (urlList.Length > 1)
		{
			StartCoroutine("OnUpdate");
		}
		else
		{
			// Zero URLs shows the default texture name, and one URL shows that URL without
			// rotation.
			string texName = (urlList.Length == 0) ? m_defaultTextureName : urlList[0];
			SetBannerTexture(0, texName);
		}

		InitToggle();
		SetToggle(m_nIndex);
	}

	public void StopShopBanner()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Grows the pool of cloned toggles to the URL count and never shrinks it; extra toggles are
	/// hidden. Toggles sit 25 apart, and the parent is shifted left by half the row: 4 banners give
	/// x = 0, 25, 50, 75 and a parent x of -50.
	/// </summary>
	private void InitToggle()
	{
		if (m_toggleList.Count < m_urlList.Length)
		{
			int count = m_urlList.Length - m_toggleList.Count;

			for (int ii = 0; ii < count; ii++)
			{
				GameObject clone = Instantiate(m_toggleOrigin.gameObject) as GameObject;
				UIToggle toggle = clone.GetComponent<UIToggle>();

				if (toggle != null)
				{
					toggle.transform.parent = m_toggleOrigin.transform.parent;
					toggle.transform.localScale = Vector3.one;

					m_toggleList.Add(toggle);
				}
			}
		}

		// At least one slot is counted, so an empty list still lays out a single toggle.
		int nBannerCount = (m_urlList == null || m_urlList.Length == 0) ? 1 : m_urlList.Length;

		float fToggleSizeWidth = 25.0f;
		float fToggleMeshSizeWidth = nBannerCount * fToggleSizeWidth;
		
		for (int index = 0; index < m_toggleList.Count; index++)
		{
			if (index >= nBannerCount)
			{
				m_toggleList[index].gameObject.SetActive(false);
				continue;
			}

			m_toggleList[index].gameObject.SetActive(true);

			float x = index * fToggleSizeWidth;
			m_toggleList[index].transform.localPosition = new Vector3(x, 0.0f);
		}

		Vector3 vToggleParentPosition = m_toggleOrigin.transform.parent.transform.localPosition;
		vToggleParentPosition.x = fToggleMeshSizeWidth * -0.5f;

		m_toggleOrigin.transform.parent.transform.localPosition = vToggleParentPosition;
	}

	private void SetToggle(int index)
	{
		for (int ii = 0; ii < m_toggleList.Count; ii++) {
			m_toggleList[ii].value = (ii == index);
		}
	}

	/// <summary>
	/// Press records the touch point; release reads it as a swipe only if the straight distance is
	/// at least m_sensitive and |dx| is above half of it. With sensitivity 100, a drag of 120 right
	/// and 10 up gives distance ≈120.4 and dx 120 &gt; 50, so the target goes to the previous
	/// banner and the slide moves right. Only the target changes here; OnUpdate performs the slide.
	/// </summary>
	public void OnPress(bool isDown)
	{
		if (m_bBlockInput == true)
			return;

		if (isDown == true)
		{
			m_lastPosition = UICamera.lastTouchPosition;
		}
		else
		{
			float distance = Vector3.Distance(UICamera.lastTouchPosition, m_lastPosition);

			float xdist = UICamera.lastTouchPosition.x - m_lastPosition.x;

			if (distance >= m_sensitive && Mathf.Abs(xdist) > m_sensitive * 0.5f)
			{
				if (xdist > 0)
				{
					DecreaseTargetIndex();
					m_moveDirection = MoveDirection.Right;
				}
				else
				{
					IncreaseTargetIndex();
					m_moveDirection = MoveDirection.Left;
				}
			}
		}
	}

	/// <summary>
	/// Wraps past the last banner back to 0.
	/// </summary>
	private void IncreaseTargetIndex()
	{
		m_nTargetIndex++;

		if (m_nTargetIndex >= m_urlList.Length)
			m_nTargetIndex = 0;
	}

	/// <summary>
	/// Wraps below 0 to the last banner.
	/// </summary>
	private void DecreaseTargetIndex()
	{
		m_nTargetIndex--;

		if (m_nTargetIndex < 0)
			m_nTargetIndex = m_urlList.Length - 1;
	}

	private enum MoveDirection
	{
		Left,
		Right,
	}

	/// <summary>
	/// Dispatches on the current item's category string. Shop, gacha, explore and guild values are
	/// parsed as integer IDs, notice passes its value to ShowEventNotice, web opens the value as a
	/// URL, and other categories do nothing.
	/// </summary>
	public void OnButtonClick()
	{
		if (m_bannerItemInfoList.Count == 0)
		{
			return;
		}

		VillageHUDScene hudScene = Engine.Instance.UIContainer.HudScene.GetComponent<VillageHUDScene>();
		if (m_bannerItemInfoList[m_nIndex].m_category == "notice")
		{
			hudScene.ShowEventNotice(m_bannerItemInfoList[m_nIndex].m_value);
		}
		else if (m_bannerItemInfoList[m_nIndex].m_category == "shop")
		{
			hudScene.OnCreateShopDialog(int.Parse(m_bannerItemInfoList[m_nIndex].m_value));
		}
		else if (m_bannerItemInfoList[m_nIndex].m_category == "gacha")
		{
			Engine.Instance.UIContainer.CreateShopDialog(ShopType.Gacha, int.Parse(m_bannerItemInfoList[m_nIndex].m_value));
		}
		else if (m_bannerItemInfoList[m_nIndex].m_category == "explore")
		{
			Engine.Instance.UIContainer.CreateShopDialog(ShopType.BlackMarket, int.Parse(m_bannerItemInfoList[m_nIndex].m_value));
		}
		else if (m_bannerItemInfoList[m_nIndex].m_category == "guild")
		{
			if (Engine.Instance.GuildManager.HasJoinedGuild())
			{
				Engine.Instance.UIContainer.CreateShopDialog(ShopType.Guild, int.Parse(m_bannerItemInfoList[m_nIndex].m_value));
			}
		}
		else if (m_bannerItemInfoList[m_nIndex].m_category == "web")
		{
			Application.OpenURL(m_bannerItemInfoList[m_nIndex].m_value);
		}
	}
}
