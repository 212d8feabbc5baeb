using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Unity's part of the scenes: for each scene the code loads, a builder that makes the scene's
	/// root objects with the project's scripts, as the scene files would. A script's serialized
	/// fields are filled as a scene's would be: an object or component field gets a child object
	/// named after the field (carrying that component, its own fields filled the same way), a
	/// prefab (a field named "...Pref(ab)", a dialog, pop-up or window, or a script in a field
	/// named "_...") a blank placeholder prefab of its type; the prefabs of the village's dialogs
	/// get what their files hold beyond the blank (RegisterPrefabs).
	/// An object is built inactive, then switched on, so that every field is set before Awake.
	/// </summary>
	public static partial class Scenes
	{
		const int MaxDepth = 3;
		static readonly Assembly s_game = typeof(BootingSceneUI).Assembly;
		static readonly Regex s_prefabType = new Regex("(Dialog|PopUp|Popup|Window)$");

		public static void Register()
		{
			StandInHost.RegisterScene("SceneBooting", BuildBooting);
			StandInHost.RegisterScene("SceneStart", BuildStart);
			StandInHost.RegisterScene("Character_Select_Stage", BuildCharacterSelect);
			StandInHost.RegisterScene("Campfire_Map_R", () => BuildPeace<CampFireHUDScene>(typeof(CampFireLogicScript), null, VisitorSpots));
			StandInHost.RegisterScene("SceneVillage_R", () => VillageShops(BuildPeace<VillageHUDScene>(typeof(VillageLogicScript))));
			RegisterBattles();
			RegisterMulti();
			RegisterPrefabs();
		}

		/// <summary>
		/// What the prefabs of the village's dialogs hold beyond a blank placeholder: their lists'
		/// rows, buttons wired as the prefab wires them, tabs, banners and menus.
		/// </summary>
		static void RegisterPrefabs()
		{
			StandInHost.RegisterPrefab("MailBoxDialog", prefab => ScrollList(prefab.GetComponent<MailBoxDialog>().scrollViewWrap, typeof(MailBoxListRenderer),
				row => Wire(((MailBoxListRenderer)row).m_receiveButton, (MailBoxListRenderer)row, "OnButtonClick")));
			StandInHost.RegisterPrefab("ChatDialog", prefab =>
			{
				ScrollList(prefab.GetComponent<ChatDialog>().scrollViewWrap, typeof(ChatListRenderer), ChatRow);
				Stamps(prefab.GetComponent<ChatDialog>());
			});
			StandInHost.RegisterPrefab("ShopDialog", s_shopDialog = prefab =>
			{
				ShopDialog shop = prefab.GetComponent<ShopDialog>();
				ScrollList((UIWrapContentEx)Get(shop, "m_wrappedContentEx"), typeof(ShopRenderer), row => Wire(((ShopRenderer)row).buyButton.button, (ShopRenderer)row, "OnClickEvent"));
				Banners(prefab.transform);
				// The menu of the three shops (normal, guild, gacha): buttons with their pictures and title.
				Component menu = (Component)Get(shop, "m_naviagation");
				Items(menu, "m_buttons", 3);
				Items(menu, "m_buttonLabels", 3);
				foreach (UIButton button in (UIButton[])Get(menu, "m_buttons"))
				{
					foreach (string part in new[] { "Sprite_Black", "TitleLabel", "Sprite" })
						Child(button.transform, part);
				}
				// The shop's tabs are its own tab buttons.
				Fill(((Component)Get(Get(shop, "_shopMenuTabContainer"), "m_tabButtonPrefab")).gameObject.AddComponent<InventoryTabButton>(), 0);
			});
			StandInHost.RegisterPrefab("InventoryDialog", prefab => Fill(prefab.AddComponent<InventoryWindow>(), 0));
			StandInHost.RegisterPrefab("InventoryRenderer", prefab => Wire(ItemSlot(prefab.GetComponent<InventoryRenderer>()), prefab.GetComponent<InventoryRenderer>(), "OnClickEvent"));
			// A tab is a toggle button with its background; its tap is the toggle's, which its container hears of (nothing above it is sent the click).
			StandInHost.RegisterPrefab("TabButton", prefab =>
			{
				TabButton tab = prefab.GetComponent<TabButton>();
				tab.toggle = prefab.AddComponent<UIToggle>();
				tab.button = prefab.AddComponent<UIButton>();
				prefab.AddComponent<UISprite>();
				prefab.AddComponent<ClickMessage>();
			});
			// A stack item's information: its buttons (the unequip button's label on it) tell the dialog.
			StandInHost.RegisterPrefab("StackItemInfomationDialog", prefab =>
			{
				StackItemInfomationDialog dialog = prefab.GetComponent<StackItemInfomationDialog>();
				foreach (UIButton button in new[] { dialog.m_sellButton, dialog.m_useButton, dialog.m_equipPotionButton, dialog.m_unEquipPotionButton, dialog.m_runeUpgradeButton,
					dialog.m_runeChangeButton, dialog.m_StorageMoveButton, dialog.m_makingButton, dialog.m_closeButton })
					Wire(button, dialog, "OnButtonClick");
				Child(dialog.m_unEquipPotionButton.transform, "label").AddComponent<UILabel>();
			});
			StandInHost.RegisterPrefab("ItemInformationDialog", prefab =>
			{
				ItemSlot(prefab.GetComponent<ItemInformationDialog>().m_itemRenderer);
				Sockets(prefab.GetComponent<ItemInformationDialog>(), "m_descSockets", "m_socketPlusSprites", "m_descRuneSockets", "m_runeDescLabel", "m_runeValueLabel");
			});
			RegisterChallengePrefabs();
			RegisterMissionPrefabs();
			// The menu bar fades in and out with the tween on it; a tap on its grip (a toggle) slides it in and out.
			StandInHost.RegisterPrefab("CommonMenuBar", prefab =>
			{
				prefab.AddComponent<TweenAlpha>();
				ToggleTap.Add(prefab.GetComponent<CommonMenuBar>().slideGripToggle);
			});
			RegisterChannelPrefabs();
			RegisterShopPrefabs();
			RegisterEventPrefabs();
			RegisterItemPrefabs();
			RegisterSocialPrefabs();
		}

		/// <summary>
		/// A prefab's wiring of a button (an onClick delegate or a button message set in the prefab,
		/// which a copy of the prefab keeps for its own copy of the target): a click calls that
		/// method of the target, with the button's object where it takes one.
		/// </summary>
		public class ButtonMessage : MonoBehaviour
		{
			public MonoBehaviour target;
			public string method;

			void OnClick()
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				MethodInfo plain = target.GetType().GetMethod(method, flags, null, Type.EmptyTypes, null);
				if (plain != null)
					plain.Invoke(target, null);
				else
					target.GetType().GetMethod(method, flags, null, new[] { typeof(GameObject) }, null).Invoke(target, new object[] { gameObject });
			}
		}

		static void Wire(UIButton button, MonoBehaviour target, string method)
		{
			ButtonMessage message = button.gameObject.AddComponent<ButtonMessage>();
			message.target = target;
			message.method = method;
		}

		/// <summary>An item slot is a button; its set tags' labels sit on the tags; it has four sockets for runes.</summary>
		static UIButton ItemSlot(InventoryRenderer slot)
		{
			slot.m_setTagLabel.transform.SetParent(slot.m_setTagObject.transform, false);
			slot.m_setTagAllLabel.transform.SetParent(slot.m_setTagAllObject.transform, false);
			Sockets(slot, "m_sockets", "m_runeSlot");
			Icons(slot.transform);
			return slot.gameObject.AddComponent<UIButton>();
		}

		/// <summary>A banner has two pictures; a tap on a rotating banner opens what it shows.</summary>
		static void Banners(Transform parent)
		{
			foreach (BannerController banner in parent.GetComponentsInChildren<BannerController>(true))
			{
				Items(banner, "m_bannerList", 2);
				Items(banner, "m_bannerListTexture", 2);
				if (banner is ShopBanner)
					Wire(banner.gameObject.AddComponent<UIButton>(), banner, "OnButtonClick");
			}
		}

		/// <summary>An icon loader draws on the texture beside it.</summary>
		static void Icons(Transform parent)
		{
			foreach (UITextureLoaderFromAssetBundle icon in parent.GetComponentsInChildren<UITextureLoaderFromAssetBundle>(true))
				icon.gameObject.AddComponent<UITexture>();
		}

		/// <summary>A list of a dialog: its wrap content in a scroll view (a panel of its own), with rows of the row script, each wired.</summary>
		static void ScrollList(UIWrapContentEx wrap, Type rowType, Action<Component> wire)
		{
			Transform dialog = wrap.transform.parent;
			if (dialog.GetComponent<UIPanel>() == null)
				dialog.gameObject.AddComponent<UIPanel>();
			GameObject view = Child(dialog, "ScrollView");
			view.AddComponent<UIPanel>();
			view.AddComponent<UIScrollView>();
			wrap.transform.SetParent(view.transform, false);
			for (int i = 0; i < 4; i++)
			{
				Component row = Add(rowType, wrap.transform, "Row" + i, 0);
				if (wire != null)
					wire(row);
			}
			Icons(wrap.transform);
		}

		static void BuildBooting()
		{
			GameObject uiRoot = Root("UI Root");
			BootingSceneUI ui = Add<BootingSceneUI>(uiRoot.transform, "BootingSceneUI");
			ui.m_pcVersionLoginID.onChange.Add(new EventDelegate(ui.OnInputChange));
			// The terms' toggles and button sit on the terms panel; the screen-wide touch button is
			// shown by none of the states.
			foreach (Component part in new Component[] { ui.m_agreementButton, ui.m_agreeToggle0, ui.m_agreeToggle1, ui.m_agreeToggle2, ui.m_agreeToggle3, ui.m_agreeToggle4, ui.m_agreeToggle5, ui.m_allAgreeToggle })
				part.transform.SetParent(ui.m_agreementGameObject.transform, false);
			ui.m_touchScreenButton.gameObject.SetActive(false);
			Set(Get(ui, "m_cartoonCutScenePrefab"), "m_textureNames", new[] { "Page01" });
			GameObject scriptRoot = Root("BootingScript");
			BootingScript booting = scriptRoot.AddComponent<BootingScript>();
			booting.m_uiRoot = uiRoot;
			booting.m_systemMessageTable = Resources.Load<TextAsset>("SystemMessage");
			// Area 0 is the base game (the stand-in patch server's bundles).
			booting.m_installAllYes_Areas = new[] { 0 };
			booting.m_installAllNo_Areas = new[] { 0 };
			booting.m_audioControllerPrefab = Prefab<AudioController>();
			booting.m_loginAudioID = string.Empty;
			uiRoot.SetActive(true);
			scriptRoot.SetActive(true);
		}

		static void BuildStart()
		{
			EngineInitializerScript initializer = Entry();
			GameObject uiRoot = Root("UI Root_Start");
			uiRoot.AddComponent<UIRoot>();
			UIContainerStartScene container = Add<UIContainerStartScene>(uiRoot.transform, "UIContainerStartScene");
			Child(container.transform, "SceneResourceLoading");
			StartScene startScene = Add<StartScene>(container.transform, "SceneStart");
			GameObject touch = (GameObject)Get(startScene, "m_touchObject");
			touch.AddComponent<UIButton>().onClick.Add(new EventDelegate(startScene.OnClickTouchScreen));
			touch.SetActive(false);
			PvpResult(container.transform);
			uiRoot.SetActive(true);

			GameObject scriptRoot = Root("StartSceneScript");
			StartSceneScript script = Add<StartSceneScript>(scriptRoot.transform, "StartSceneScript");
			script.m_engineInitializer = initializer.gameObject;
			script.m_dataVersion = DataVersion(scriptRoot.transform);
			scriptRoot.SetActive(true);
		}

		/// <summary>
		/// A peaceful scene: the entry, a main camera, the logic script and its HUD under the kept UI
		/// container; prepare gives the HUD (prepareLogic the logic) what the scene holds beyond its blank fields, before it wakes.
		/// </summary>
		static THud BuildPeace<THud>(Type logicType, Action<Component> prepare = null, Action<Component> prepareLogic = null) where THud : Component
		{
			Entry();
			THud hud = null;
			UIContainer container = Engine.Instance.UIContainer;
			if (container != null)
			{
				// The scene before's HUD goes at once, so that the new scene's scripts find only the new one.
				foreach (HUDScene old in container.GetComponentsInChildren<HUDScene>(true))
					UnityEngine.Object.DestroyImmediate(old.gameObject);
				foreach (CharacterCreateScene scene in container.GetComponentsInChildren<CharacterCreateScene>(true))
					UnityEngine.Object.Destroy(scene.gameObject);
				hud = (THud)Add(typeof(THud), container.transform, typeof(THud).Name, 0, prepare);
				Banners(hud.transform);
				VillageHud(hud);
			}

			GameObject sceneRoot = Root("Scene");
			GameObject camera = Child(sceneRoot.transform, "Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			Fill(camera.AddComponent<CameraScript>(), 0);
			GameObject respawn = Child(sceneRoot.transform, "Respawn");
			respawn.tag = "Respawn";
			if (logicType != null)
				Add(logicType, sceneRoot.transform, logicType.Name, 0, prepareLogic);
			sceneRoot.SetActive(true);
			return hud;
		}

		/// <summary>The character select scene; its six class slots are toggles with a collider, its start button calls the scene.</summary>
		static void BuildCharacterSelect()
		{
			CharacterCreateScene scene = BuildPeace<CharacterCreateScene>(typeof(CharacterSelectLogicScript));
			Items(scene, "m_characterSlots", 6);
			foreach (CreateCharacterRenderer slot in (CreateCharacterRenderer[])Get(scene, "m_characterSlots"))
			{
				slot._Toggle = slot.gameObject.AddComponent<UIToggle>();
				slot.gameObject.AddComponent<BoxCollider>();
				slot.gameObject.AddComponent<UIButton>();
			}
			scene.m_SelectParticle = new GameObject[6];
			for (int i = 0; i < scene.m_SelectParticle.Length; i++)
				scene.m_SelectParticle[i] = Child(scene.transform, "m_SelectParticle" + i);
			scene._startButton.onClick.Add(new EventDelegate(scene.OnStartButtonClick));
		}

		/// <summary>The scene's entry (SceneEntryScript), first to wake, and its engine initializer.</summary>
		static EngineInitializerScript Entry()
		{
			GameObject root = Root("SceneEntry");
			EngineInitializerScript initializer = Add<EngineInitializerScript>(root.transform, "EngineInitializer");
			ServerConnectorScript connector = Prefab<ServerConnectorScript>();
			connector.m_dataVersionObject.AddComponent<DataVersion>().Version = 1;
			initializer.m_serverConnectorPrefab = connector;
			DataManager data = Prefab<DataManager>();
			data.m_shadowDecal = ((Component)Prefab(typeof(CreatureDecalScript), "ShadowDecal")).gameObject;
			data.m_allieDecal = ((Component)Prefab(typeof(CreatureDecalScript), "AllieDecal")).gameObject;
			data.m_enemyDecal = ((Component)Prefab(typeof(CreatureDecalScript), "EnemyDecal")).gameObject;
			data.m_creatureScriptPrefabs = new CreatureScript[6];
			data.m_creatureDefaultReplacements = new CreatureContentsReplacement[6];
			for (int classID = 0; classID < data.m_creatureScriptPrefabs.Length; classID++)
			{
				CreatureScript creature = (CreatureScript)Prefab(typeof(CreatureScript), "pc0" + classID);
				Set(creature, "m_shadowDecalPrefab", data.m_shadowDecal);
				creature.m_classID = classID;
				// Its archmage orb comes when it casts one; it acts in no group.
				creature.m_archmageOrbScriptInstance = null;
				creature.m_groupActionScript = null;
				creature.gameObject.AddComponent<Animator>();
				creature.gameObject.AddComponent<CapsuleCollider>();
				creature.gameObject.AddComponent<NavMeshAgent>();
				data.m_creatureScriptPrefabs[classID] = creature;
				// The class's contents, by asset path; a placeholder asset carries the script it is named after.
				CreatureContentsReplacement contents = (CreatureContentsReplacement)Prefab(typeof(CreatureContentsReplacement), "pc0" + classID + "_contents");
				contents.m_animatorControllerPrefabName = "Characters/pc0" + classID + "/pc0" + classID + ".controller";
				contents.m_motionEffectPrefabName = "Characters/pc0" + classID + "/" + nameof(MotionEffectScript);
				contents.m_motionSoundPrefabName = "Characters/pc0" + classID + "/" + nameof(MotionSoundScript);
				contents.m_skillPrefabName = "Characters/pc0" + classID + "/" + nameof(CreatureSkillScript);
				data.m_creatureDefaultReplacements[classID] = contents;
			}
			initializer.m_dataManagerPrefab = data;
			initializer.m_dummyStarterPrefab = null;
			Add<SceneEntryScript>(root.transform, "SceneEntryScript").m_engineInitializer = initializer;
			root.SetActive(true);
			return initializer;
		}

		static GameObject DataVersion(Transform parent)
		{
			GameObject data = Child(parent, "DataVersion");
			data.AddComponent<DataVersion>().Version = 1;
			return data;
		}

		static object Get(object target, string field)
		{
			return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>Sets a field of a prefab's script, as the prefab file would.</summary>
		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>Fills an array field of a script with that many child objects carrying the element's component.</summary>
		static void Items(Component owner, string field, int count)
		{
			FieldInfo info = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Array items = Array.CreateInstance(info.FieldType.GetElementType(), count);
			for (int i = 0; i < count; i++)
				items.SetValue(Add(info.FieldType.GetElementType(), owner.transform, field + i, MaxDepth - 1), i);
			info.SetValue(owner, items);
		}

		/// <summary>A scene root, inactive until its scene is built.</summary>
		static GameObject Root(string name)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			return root;
		}

		static GameObject Child(Transform parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent, false);
			return child;
		}

		static T Add<T>(Transform parent, string name) where T : Component
		{
			return (T)Add(typeof(T), parent, name, 0);
		}

		static Component Add(Type type, Transform parent, string name, int depth, Action<Component> prepare = null)
		{
			GameObject child = Child(parent, name);
			child.SetActive(false);
			Component component = type == typeof(Transform) ? child.transform : child.AddComponent(type);
			Fill(component, depth);
			if (prepare != null)
				prepare(component);
			child.SetActive(true);
			return component;
		}

		static T Prefab<T>() where T : Component
		{
			return (T)Prefab(typeof(T), typeof(T).Name);
		}

		/// <summary>A blank placeholder prefab carrying the script (Resources.Load of that type).</summary>
		static UnityEngine.Object Prefab(Type type, string name)
		{
			return (UnityEngine.Object)typeof(Resources).GetMethod("Load").MakeGenericMethod(type).Invoke(null, new object[] { name });
		}

		static void Fill(Component component, int depth)
		{
			for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour) && (type.Assembly == s_game || type.Assembly == typeof(UIWidget).Assembly); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField));
					object value = field.GetValue(component);
					if (!serialized || field.IsInitOnly || (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value)))
						continue;
					value = Blank(field, component.transform, depth);
					if (value != null)
						field.SetValue(component, value);
				}
			}
		}

		static object Blank(FieldInfo field, Transform parent, int depth)
		{
			Type type = field.FieldType;
			if (type == typeof(string))
				return string.Empty;
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if ((typeof(IList).IsAssignableFrom(type) || (type.IsClass && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type))) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			bool component = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component);
			if (type != typeof(GameObject) && !component)
				return null;
			string name = field.Name.ToLowerInvariant();
			if (name.Contains("pref") || s_prefabType.IsMatch(type.Name) || (field.Name.StartsWith("_") && type.Assembly == s_game))
				return type == typeof(GameObject) ? Resources.Load<GameObject>(field.Name) : Prefab(type, type.Name);
			if (type == typeof(GameObject))
				return Child(parent, field.Name);
			if (depth >= MaxDepth)
				return null;
			return Add(type, parent, field.Name, depth + 1);
		}
	}
}
