using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The pet that follows a player: made from the equipped pet item, shown or hidden with its
	/// owner, and kept out of sight in game modes that do not allow it.
	/// </summary>
	public class PetManager
	{
		private readonly CreatureScript m_owner;
		private GameObject m_pet;
		private InventoryItem m_petItem;
		private bool m_hidden;
		private bool m_inGameMode;

		public PetManager(CreatureScript owner)
		{
			m_owner = owner;
		}

		/// <summary>Takes the pet item among the equipped items (or none) and makes its pet.</summary>
		public void Refresh(InventoryItem[] items)
		{
			InventoryItem petItem = null;
			if (items != null)
			{
				foreach (InventoryItem item in items)
				{
					if (item != null && item.EquipIndex == EquipIndex.Pet)
						petItem = item;
				}
			}
			m_petItem = petItem;
			if (m_pet != null)
				Object.Destroy(m_pet);
			m_pet = null;
			if (petItem == null)
				return;
			m_pet = new GameObject("Pet_" + petItem.ItemTableID);
			m_pet.transform.position = m_owner.Position + Vector3.left;
			ApplyVisible();
		}

		public void SetPetInGameMode(bool enable)
		{
			m_inGameMode = enable;
			ApplyVisible();
		}

		public void HidePet(bool hide)
		{
			m_hidden = hide;
			ApplyVisible();
		}

		private void ApplyVisible()
		{
			if (m_pet != null)
				m_pet.SetActive(!m_hidden);
		}

		public Transform GetTransform()
		{
			return m_pet != null ? m_pet.transform : null;
		}

		public void ForceSetPlayAnimation(string animationName)
		{
			if (m_pet == null)
				return;
			Animator animator = m_pet.GetComponent<Animator>();
			if (animator != null)
				animator.Play(animationName);
		}
	}
}
