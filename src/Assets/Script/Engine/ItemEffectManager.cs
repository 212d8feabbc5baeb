using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>The effects that equipped items show on a player, one slot each, hidden with the body.</summary>
	public class ItemEffectManager : IItemEffectManager
	{
		private readonly CreatureScript m_creature;
		private readonly Dictionary<EquipIndex, KeyValuePair<ItemInfo, byte>> m_effects = new Dictionary<EquipIndex, KeyValuePair<ItemInfo, byte>>();
		private bool m_hidden;

		public ItemEffectManager(CreatureScript creature)
		{
			m_creature = creature;
		}

		public void EquipEffect(ItemInfo itemInfo, byte level, EquipIndex equipIndex)
		{
			m_effects[equipIndex] = new KeyValuePair<ItemInfo, byte>(itemInfo, level);
		}

		public void UnEquipEffect(EquipIndex equipIndex)
		{
			m_effects.Remove(equipIndex);
		}

		public void Hide(bool hideBody)
		{
			m_hidden = hideBody;
		}
	}
}
