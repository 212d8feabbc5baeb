namespace Assets.Script.Engine
{
	/// <summary>The item effect manager of creatures without items: does nothing.</summary>
	public class NullItemEffectManager : IItemEffectManager
	{
		public void EquipEffect(ItemInfo itemInfo, byte level, EquipIndex equipIndex)
		{
		}

		public void UnEquipEffect(EquipIndex equipIndex)
		{
		}

		public void Hide(bool hideBody)
		{
		}
	}
}
