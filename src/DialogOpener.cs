using System.Collections;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Opens, once the village HUD is up, the dialog that another scene reserved in
/// Engine.villageDialogOpener (e.g. the guild dialog to return to after a guild battle).
/// </summary>
public class DialogOpener : MonoBehaviour
{
	public enum DialogOpenerType
	{
		None,
		Inventory,
		Shop,
		GameModeSelection,
		InfinityTowerSelection,
		InfinityTowerRoom,
		League,
		RaidSelection,
		AbyssSelection,
		AbyssRoom,
		DayDungeon,
		WeekendDungeonRoom,
		WeekdayGoldDungeon,
		FreeForAll,
		ResultSecneToInventory,
		ResultSecneToShop,
		ResultSecneToSkill,
		WorldMap,
		EliteWorldMap,
		GuildInfoDialog,
		RecommendationGuildInfoDialog,
		ResultSecneToShopElite,
		ResultSecneToSkillElite,
		GuildMapDialog,
		GuildVersusDialog,
	}

	/// <summary>
	/// A reserved dialog and the arguments that its opener reads.
	/// </summary>
	public class DialogOpenerReserveInfo
	{
		public DialogOpenerType type;
		public object[] parameters;

		public DialogOpenerReserveInfo(DialogOpenerType type, params object[] parameters)
		{
			this.type = type;
			this.parameters = parameters;
		}
	}

	public delegate IEnumerator OpenDialogDelegate(DialogOpenerType targetDialog, params object[] params_);

	public OpenDialogDelegate openDialogDelegate;

	void Start()
	{
		DialogOpenerReserveInfo reserved = Engine.Instance.villageDialogOpener;
		if (reserved != null && reserved.type != DialogOpenerType.None && openDialogDelegate != null)
		{
			StartCoroutine(openDialogDelegate(reserved.type, reserved.parameters));
		}
	}
}
