using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.GuildBattle;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Script.Engine
{
	public partial class Engine
	{
		#region characters

		public CreatureInfo GetPlayerInfo(int classID)
		{
			for (int i = 0; i < m_playerInfos.Length; ++i)
			{
				if (m_playerInfos[i] != null && m_playerInfos[i].ClassID == classID)
				{
					return m_playerInfos[i];
				}
			}
			return null;
		}

		public CreatureInfo[] GetPlayerCreatures()
		{
			return m_playerInfos;
		}

		public void SetPlayerInfos(CreatureInfo[] creatureInfos)
		{
			m_playerInfos = creatureInfos ?? new CreatureInfo[0];
		}

		/// <summary>Replaces the info of the same class, or adds it (a new character).</summary>
		public void SetPlayerInfo(CreatureInfo creatureInfo)
		{
			List<CreatureInfo> infos = new List<CreatureInfo>(m_playerInfos);
			int index = infos.FindIndex(info => info.ClassID == creatureInfo.ClassID);
			if (index >= 0)
			{
				infos[index] = creatureInfo;
			}
			else
			{
				infos.Add(creatureInfo);
			}
			m_playerInfos = infos.ToArray();
		}

		public CreatureInfo GetMaxLevelCharacter()
		{
			CreatureInfo best = null;
			foreach (CreatureInfo info in m_playerInfos)
			{
				if (best == null || info.Level.RawValue > best.Level.RawValue)
				{
					best = info;
				}
			}
			return best;
		}

		public Level GetCharacterMaxLevel()
		{
			return new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value);
		}

		public void SetCreatureLevelExp(Level level, Exp experience)
		{
			CreatureInfo info = PlayerInfo;
			if (info != null)
			{
				info.Level = level;
				info.Exp = experience;
			}
		}

		/// <summary>Takes over the state of the character chosen on the game server.</summary>
		public void OnSelectCreatureReceived(SelectCreatureConfirmPacket packet)
		{
			PCClassID = packet.classID.RawValue;
			MapClearInfos = packet.MapClearInfos ?? new MapClearInfo[0];
			WorldMapCategorySelector.Initialize();
			WorldMapCategorySelector.SetCanPlayHighestCategory();
			RegionID = packet.RegionID;
			RestManager.RestTime = packet.RestSeconds;
			RoyalRankExp = packet.RoyalRankExp;
			RoyalRankSkillIndex = packet.RoyalRankSkillIndex;
			InventoryManager.CurrentSP = packet.SP;
			PlayerInfo.SkillMasteryInfos = packet.SkillMasteryInfos;
			PlayerInfo.CurrentSkillMastery = packet.CurrentSkillMastery;
			CurrentEquipmentSlotGroup = packet.ActivatedEquipmentSlotGroup;
			if (packet.InfinityTowerAdvancedStartAvailableInfos != null)
			{
				for (int i = 0; i < packet.InfinityTowerAdvancedStartAvailableInfos.Length && i < InfinityTowerInfos.Length; ++i)
				{
					InfinityTowerInfos[i] = packet.InfinityTowerAdvancedStartAvailableInfos[i];
				}
			}
			InventoryManager.SetItems(packet.InventoryItems, packet.StackInventoryItems, packet.ExpansionCount, packet.PetExpansionCount);
			InventoryManager.EquipPotionItem = packet.EquipStackItem;
			InventoryManager.EquipSpecialPotionItem = packet.EquipStackItem2;
			InventoryManager.CurrentAkkad = packet.Akkad;
			if (packet.TicketInfos != null)
			{
				TicketManager.Set(packet.TicketInfos);
			}
			ShopDataManager.ProcessPacketShopProductStateInfos(packet.ShopProductOpenInfos);
			// The tutorial goes on after the last guide the character cleared (-3: none to play).
			TutorialGuideManager.Init(packet.TutorialEnabled ? packet.TutorialSequence : -3);
		}

		#endregion

		#region maps

		public bool IsClearedMap(MapID mapID)
		{
			foreach (MapClearInfo info in MapClearInfos)
			{
				if (info.MapID == mapID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>A map is open when it has no previous map or its previous map is cleared.</summary>
		public bool IsOpenedMap(MapID mapID)
		{
			MapTable.MapInfo info = MapTable.Get(mapID);
			if (info == null)
			{
				return false;
			}
			return info.PreviousMap <= 0 || IsClearedMap(new MapID(info.PreviousMap));
		}

		/// <summary>The stars earned on the given maps (those of a category): a clear level (0 to 2) is one star more.</summary>
		public int GetMapClearLevelInCategory(MapID[] mapIDs)
		{
			int total = 0;
			foreach (MapClearInfo info in MapClearInfos)
			{
				if (System.Array.IndexOf(mapIDs, info.MapID) >= 0)
				{
					total += info.Level.RawValue + 1;
				}
			}
			return total;
		}

		/// <summary>Adds a cleared map, or raises its clear level.</summary>
		public void AppendMapClearInfo(MapClearInfo info)
		{
			MapClearInfo[] infos = MapClearInfos;
			for (int i = 0; i < infos.Length; ++i)
			{
				if (infos[i].MapID == info.MapID)
				{
					if (info.Level.RawValue > infos[i].Level.RawValue)
					{
						infos[i] = info;
					}
					return;
				}
			}
			List<MapClearInfo> list = new List<MapClearInfo>(infos);
			list.Add(info);
			MapClearInfos = list.ToArray();
		}

		#endregion

		#region servers

		/// <summary>True points the connector at the configured login server; false leaves it without one.</summary>
		public void SetConnectServerType(bool configuredServer)
		{
			ServerConnector.Init(configuredServer ? Config.ServerURL : string.Empty, Config.ServerPort);
		}

		/// <summary>Logs in on the login server, then connects to the game server it names.</summary>
		public void ConnectToGameServer(Action onConnected, Action<LoginConfirmPacket.ResultType> onLoginConfirm)
		{
			ServerConnector.Connect(onConnected, onLoginConfirm);
		}

		public IEnumerator KnightageNameCheck(string name, Action<int> onResult)
		{
			return ServerConnector.KnightageNameCheck(name, onResult);
		}

		public void ReconnectGameServer(Action<ProgressResult> resultCallback)
		{
			ServerConnector.ReconnectGameServer(resultCallback);
		}

		public void DisconnectGameServer()
		{
			if (NetworkIsAlive)
			{
				Network.Close();
			}
			Network = null;
		}

		public void SendCreaturePacket(IPacket packet)
		{
			if (NetworkIsAlive)
			{
				Network.Send(packet, false);
			}
		}

		/// <summary>Tells the game server the player leaves and closes both connections.</summary>
		public void ApplicationQuit()
		{
			if (NetworkIsAlive)
			{
				Network.Send(new LogoutPacket(), true);
				Network.FlushSend();
			}
			Destroy();
		}

		public void Destroy()
		{
			DisconnectGameServer();
			if (VillageNetworkIsAlive)
			{
				VillageNetwork.Close();
			}
			VillageNetwork = null;
			DisposeStageBless();
			Player = null;
			CreatureRepository = null;
			TriggerRepository = null;
			CrashObjectRepository.Clear();
			// The start scene's UI, kept across scenes, goes with the engine that kept it.
			if (UIContainer != null)
			{
				UnityEngine.Object.Destroy(UIContainer.transform.root.gameObject);
			}
		}

		#endregion

		#region levels

		public void LoadPeaceLevel(string sceneName, bool showLoading)
		{
			MapID = MapID.Invalid;
			CombatType = CombatType.Invalid;
			LoadLevel(sceneName, showLoading);
		}

		public void LoadLevelAfterLoading(string sceneName)
		{
			LoadLevel(sceneName, true);
		}

		/// <summary>A single stage: the game server takes its battle tickets, then its scene loads.</summary>
		public void LoadCombatLevel(MapID mapID)
		{
			BattleStartRequestPacket request = new BattleStartRequestPacket { MapID = mapID, UsingBless = GetStageBlessArray() };
			PacketBoomerangForGameServer<BattleStartRequestPacket, BattleStartConfirmPacket> boomerang = new PacketBoomerangForGameServer<BattleStartRequestPacket, BattleStartConfirmPacket>(request);
			ServerConnector.StartCoroutine(boomerang.Go(ServerConnector, confirm =>
			{
				TicketManager.Set(UserTicketType.PVE, new UserTicketInfo { UserTicketType = UserTicketType.PVE, TicketCount = confirm.TicketCount, RemainSec = confirm.RemainSec });
				InventoryManager.CurrentGold = confirm.Gold;
				InventoryManager.CurrentGem = confirm.Gem;
				LoadCombatLevel(mapID, CombatTicketType.None, true);
			}, true, null, true));
		}

		public void LoadCombatLevel(MapID mapID, CombatTicketType ticketType, bool showLoading, int mapLevel = 0)
		{
			MapTable.MapInfo info = MapTable.Get(mapID);
			if (info == null)
			{
				Debug.LogError("LoadCombatLevel: no map " + mapID.RawValue);
				return;
			}
			// A party or match mode asks the game server for its room first (mapLevel: the number of the room to join).
			if (m_roomGranted == false && RequestRoom(info, ticketType, UserID.Invalid, mapLevel, () => LoadCombatLevel(mapID, ticketType, showLoading, mapLevel)))
				return;
			m_roomGranted = false;

			MapID = mapID;
			CombatTicketType = ticketType;
			SeleteLevelChoice = mapID;
			CombatType = info.CombatType;
			CombatRecorder = new CombatRecorder(mapID);
			GameFinish = false;
			AddCombatTime = 0f;
			FinishMusicPlayed = false;
			// The village's creatures sync no more; the battle's logic says what it syncs with.
			HasToSync = SyncTo.None;
			// The dialogs that led here (the world map, the room) close.
			DialogManager.PopAll();
			LoadLevel(info.SceneName, showLoading);
		}

		/// <summary>Joins the room another player invited to: the game server is asked for that host's room, then its map loads.</summary>
		public void LoadCombatLevel(MapID mapID, UserID hostUserID, int roomID, bool showLoading, CombatTicketType ticketType)
		{
			MapTable.MapInfo info = MapTable.Get(mapID);
			if (info == null || RequestRoom(info, ticketType, hostUserID, roomID, () => LoadCombatLevel(mapID, ticketType, showLoading)) == false)
				LoadCombatLevel(mapID, ticketType, showLoading);
		}

		/// <summary>Set while the map of a room that the game server granted loads.</summary>
		private bool m_roomGranted;

		/// <summary>
		/// The start request of a party or match mode: a room of that host, that room (0: a new one),
		/// for the ticket chosen; once the game server grants it, load runs. False for the other modes.
		/// </summary>
		private bool RequestRoom(MapTable.MapInfo info, CombatTicketType ticketType, UserID hostUserID, int roomID, Action load)
		{
			bool useGem = ticketType == CombatTicketType.Gem;
			switch (info.CombatType)
			{
				case CombatType.EliteRaid:
					CoopEliteBattleInfoConfirmPacket elite = ChallengeModeDataManager.EliteRaidInfoData;
					return RequestRoom<CoopEliteBattleStartRequestPacket, CoopEliteBattleStartConfirmPacket>(new CoopEliteBattleStartRequestPacket { MapID = info.ID, OpponentID = hostUserID, RoomID = roomID,
						UsingBless = GetStageBlessArray(), UseNormalTicket = ticketType == CombatTicketType.NormalTicket, InfoTime = elite != null ? elite.InfoTime : 0 }, load);
				case CombatType.PvPLeague:
					return RequestRoom<RankingLeagueStartRequestPacket, RankingLeagueStartConfirmPacket>(new RankingLeagueStartRequestPacket { MapID = info.ID, UseGem = useGem }, load);
				case CombatType.FreeForAll:
					return RequestRoom<FreeForAllStartRequestPacket, FreeForAllStartConfirmPacket>(new FreeForAllStartRequestPacket { MapID = info.ID, UseGem = useGem }, load);
				case CombatType.GuildBattle:
					ServerLibrary.Packets.Guild.GuildInfo guild;
					GuildManager.GetMyGuildInfo(out guild);
					return RequestRoom<GuildBattleStartRequestPacket, GuildBattleStartConfirmPacket>(new GuildBattleStartRequestPacket { MapID = info.ID, GuildID = guild.GuildID, OpponentID = hostUserID, RoomID = roomID, UseGem = useGem }, load);
			}
			return false;
		}

		private bool RequestRoom<TSend, TReceive>(TSend request, Action load) where TSend : AbstractRequestPacket, IPacket where TReceive : IPacket
		{
			ServerConnector.StartCoroutine(new PacketBoomerangForGameServer<TSend, TReceive>(request).Go(ServerConnector, confirm =>
			{
				m_roomGranted = true;
				load();
			}, true, null, true));
			return true;
		}

		/// <summary>
		/// Loads the scene's asset bundle, then the scene; the loading screen shows meanwhile when
		/// showLoading is set. Runs on the server connector, which outlives the scenes.
		/// </summary>
		private void LoadLevel(string sceneName, bool showLoading)
		{
			if (showLoading && UIContainer != null)
			{
				UIContainer.CreateLoadingWaitingDialog(string.Empty);
			}
			ServerConnector.StartCoroutine(LoadLevelCoroutine(sceneName));
		}

		private IEnumerator LoadLevelCoroutine(string sceneName)
		{
			AssetBundleLoadLevelOperation operation = AssetBundleUtil.LoadLevelAssetBundle(sceneName, null);
			while (operation != null && !operation.IsDone())
			{
				yield return null;
			}

			DisposeStageBless();
			Player = null;
			IsPaused = false;
			m_levelLoadUnscaledTime = Time.realtimeSinceStartup;
			SceneManager.LoadScene(sceneName);
			yield return null;

			if (UIContainer != null)
			{
				UIContainer.LoadingWaitingDialogDestroy(string.Empty);
				// A battle's result closes with its scene (for the next stage, a retry or the village).
				UIContainer.ResultDialogDestroy();
			}
			if (OnLoadLevelSuccessd != null)
			{
				OnLoadLevelSuccessd();
			}
		}

		#endregion

		#region frame

		/// <summary>Advances the engine's clocks and the countdowns of tickets and mails; the scene logic calls it first in its Update.</summary>
		public void Update()
		{
			UnscaledDeltaTime = Time.unscaledDeltaTime;
			float scale = 1f;
			if (Time.realtimeSinceStartup < m_slowEndTime)
			{
				scale = m_slowScale;
			}
			DeltaTime = IsPaused ? 0f : Time.deltaTime * scale;
			CurrentTime += DeltaTime;
			TicketManager.Update();
			MailBoxManager.Update(UnscaledDeltaTime);
		}

		/// <summary>
		/// Slows the game to rate after delay seconds, for time seconds plus fadeOutTime (a hit stop
		/// with rate 0).
		/// </summary>
		public void Slow(float delay, float rate, float time, float fadeOutTime)
		{
			m_slowScale = Mathf.Clamp01(rate);
			m_slowEndTime = Time.realtimeSinceStartup + delay + time + fadeOutTime;
		}

		public float RandomRange(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		public void Vibrate()
		{
			if (Options.EnableVibrate)
			{
				Handheld.Vibrate();
			}
		}

		#endregion

		#region sound

		public void PlayMusic(string audioID, float fadeInTime = -1f)
		{
			if (!string.IsNullOrEmpty(audioID))
			{
				AudioController.PlayMusic(audioID, Options.BgmVolume, 0f, 0f);
			}
		}

		public void StopMusic(float fadeOutTime = -1f)
		{
			AudioController.StopMusic(fadeOutTime);
		}

		/// <summary>Plays the music of a finished stage once.</summary>
		public void PlayFinishMusic(string audioID)
		{
			if (FinishMusicPlayed)
			{
				return;
			}
			FinishMusicPlayed = true;
			PlayMusic(audioID);
		}

		#endregion

		#region UI

		public void CreateNotice(bool system, string message)
		{
			if (UIContainer != null)
			{
				UIContainer.CreateNotice(system, message);
			}
		}

		/// <summary>The UI position (relative to the UI root) of a world position, through the main camera.</summary>
		public Vector3 GetWorldToUIPosition(Vector3 worldPosition)
		{
			UnityEngine.Camera camera = UnityEngine.Camera.main;
			return camera != null ? GetViewportToUIPosition(camera.WorldToViewportPoint(worldPosition)) : Vector3.zero;
		}

		/// <summary>(0,0)-(1,1) of the viewport to UI units around the centre of the UI root.</summary>
		public Vector3 GetViewportToUIPosition(Vector3 viewportPosition)
		{
			float height = UIHeight;
			float width = Screen.height > 0 ? height * Screen.width / Screen.height : height;
			return new Vector3((viewportPosition.x - 0.5f) * width, (viewportPosition.y - 0.5f) * height, 0f);
		}

		public Vector3 GetScreenToUIPosition(float x, float y)
		{
			if (Screen.width <= 0 || Screen.height <= 0)
			{
				return Vector3.zero;
			}
			return GetViewportToUIPosition(new Vector3(x / Screen.width, y / Screen.height, 0f));
		}

		/// <summary>Turns the main camera's drawing of the world off (false) behind a full-screen dialog, and on again.</summary>
		public static void CullingMask(bool on)
		{
			UnityEngine.Camera camera = UnityEngine.Camera.main;
			if (camera == null)
			{
				return;
			}
			if (!on && s_savedCullingMask == null)
			{
				s_savedCullingMask = camera.cullingMask;
				camera.cullingMask = 0;
			}
			else if (on && s_savedCullingMask != null)
			{
				camera.cullingMask = s_savedCullingMask.Value;
				s_savedCullingMask = null;
			}
		}

		private static int? s_savedCullingMask;

		#endregion
	}
}
