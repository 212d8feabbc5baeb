/*
 * Names the combat ticket types: None, Gem and NormalTicket.
 */
namespace Assets.Script.Engine
{
	public enum CombatTicketType
	{
		None,
		Gem,
		NormalTicket
	}
}
