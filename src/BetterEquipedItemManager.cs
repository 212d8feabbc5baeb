using System;

/// <summary>
/// Tells the screens that list equipment to look again for items better than the equipped
/// ones (after the bag or the equipment changed).
/// </summary>
public class BetterEquipedItemManager
{
	private event Action m_onCheck;

	public void AddOrRemoveEquipEvent(Action handler, bool add)
	{
		if (add)
		{
			m_onCheck += handler;
		}
		else
		{
			m_onCheck -= handler;
		}
	}

	public void CheckBetterEquip()
	{
		if (m_onCheck != null)
		{
			m_onCheck();
		}
	}
}
