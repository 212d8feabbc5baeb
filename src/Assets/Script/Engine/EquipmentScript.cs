/*
 * Records which item sits in each equip slot and which slots are hidden. On request it loads a
 * parts model for every visible item, by name or by its LOD name, keeping the asset handles until
 * they are reloaded or the component is destroyed. Equip, UnEquip and SetInvisible only change the
 * records; models change only when ReloadPartsAssets is called.
 */
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The equipment a creature wears and shows: one item a slot, some of them hidden, with
	/// the parts models loaded through the asset bundles (the plain models, or their LOD
	/// versions).
	/// </summary>
	public class EquipmentScript : MonoBehaviour
	{
		public GameObject m_defaultWeaponHitEffect;

		/// <summary>
		/// One item per slot: equipping a filled slot replaces its item.
		/// </summary>
		private readonly Dictionary<EquipIndex, InventoryItem> m_items = new Dictionary<EquipIndex, InventoryItem>();
		/// <summary>
		/// Slots to skip when loading models; a slot can be marked hidden before it has an item.
		/// </summary>
		private readonly HashSet<EquipIndex> m_invisible = new HashSet<EquipIndex>();
		private readonly List<IAssetHandle> m_partsHandles = new List<IAssetHandle>();

		public bool UseLod { get; set; }

		public GameObject WeaponHitEffect
		{
			get { return m_defaultWeaponHitEffect; }
		}

		public void Equip(InventoryItem item, bool invisible)
		{
			m_items[item.EquipIndex] = item;
			SetInvisible(item.EquipIndex, invisible);
		}

		public void SetInvisible(EquipIndex index, bool invisible)
		{
			if (invisible)
				m_invisible.Add(index);
			else
				m_invisible.Remove(index);
		}

		public void UnEquip(EquipIndex index)
		{
			m_items.Remove(index);
			m_invisible.Remove(index);
		}

		public void UnEquipAll()
		{
			m_items.Clear();
			m_invisible.Clear();
			ReleaseParts();
		}

		/// <summary>Loads the models of the visible items again.</summary>
		public void ReloadPartsAssets(LoadPolicy loadPolicy)
		{
			// The old handles are released first so each reload holds exactly one handle per
			// loaded item.
			ReleaseParts();
			foreach (KeyValuePair<EquipIndex, InventoryItem> pair in m_items)
			{
				if (m_invisible.Contains(pair.Key))
					continue;
				string assetName = PartsAssetName(pair.Value);
				if (string.IsNullOrEmpty(assetName))
					continue;
				if (UseLod)
					assetName = global::EquipmentScript.PartsUtil.AssetNameToLodAssetName(assetName);
				IAssetHandle handle = AssetBundleUtil.GetAssetHandle<GameObject>(assetName, loadPolicy, false, true, DeleteMode.Delay);
				// A failed lookup adds nothing, so m_partsHandles can have fewer entries than
				// visible items.
				if (handle != null)
					m_partsHandles.Add(handle);
			}
		}

		private static string PartsAssetName(InventoryItem item)
		{
			// The parts name is the item's table ID under the Parts folder.
			return "Parts/" + item.ItemTableID;
		}

		private void ReleaseParts()
		{
			foreach (IAssetHandle handle in m_partsHandles)
				handle.Dispose();
			m_partsHandles.Clear();
		}

		public void ChangeLimitLightQuality(CreatureShaderUtil.LightQuality lightQuality)
		{
			CreatureShaderUtil.ChangeLimitLightQuality(gameObject, lightQuality);
		}

		public void Hide(bool hide)
		{
			// Includes inactive children, so parts that are activated later keep the hidden state.
			foreach (Renderer partsRenderer in GetComponentsInChildren<Renderer>(true))
				partsRenderer.enabled = !hide;
		}

		private void OnDestroy()
		{
			// Releases the loaded part handles when the component goes away.
			ReleaseParts();
		}
	}
}
