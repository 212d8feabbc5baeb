using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// What the prefabs of the item growth, crafting and storage dialogs hold beyond a blank: their
		/// work benches' renderer places, before/after labels, the forge menu's buttons, and the
		/// composite buttons whose button sits on the part itself.
		/// </summary>
		static void RegisterItemPrefabs()
		{
			StandInHost.RegisterPrefab("ItemLevelUpDialog", prefab =>
			{
				ItemLevelUpDialog dialog = prefab.GetComponent<ItemLevelUpDialog>();
				Set(dialog, "levelupColors", Array.CreateInstance(Get(dialog, "levelupColors").GetType().GetElementType(), 6));
				foreach (string labels in new[] { "baHeaderLabels", "baBeforeLabels", "baAfterLabels" })
					Items(dialog, labels, 4);
				dialog.targetItemRendererInstantiator.m_prefab = Resources.Load<GameObject>("InventoryRenderer");
				Items(dialog, "materialRendererInstantiators", 3);
				foreach (ObjectInstantiator place in dialog.materialRendererInstantiators)
					place.m_prefab = Resources.Load<GameObject>("ItemLevelupMaterialRenderer");
				foreach (UIContainerProxy part in new[] { dialog.optionMaterialContainer, dialog.autoInsertMaterialsToggle, dialog.levelupButton })
					OwnButton(part, "button");
				Items(dialog.optionMaterialContainer, "labels", 2);
				Items(dialog.levelupButton, "labels", 1);
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("ItemLevelupMaterialRenderer", prefab =>
			{
				prefab.AddComponent<UIButtonIdentifier>();
				Icons(prefab.transform);
				OwnButton(prefab.GetComponent<ItemLevelupMaterialRenderer>(), "m_button");
			});
			StandInHost.RegisterPrefab("ItemLevelUpSuccessDialog", prefab => Wire(prefab.GetComponent<ItemLevelUpSuccessDialog>().m_confirmButton, prefab.GetComponent<ItemLevelUpSuccessDialog>(), "CloseDialog"));
			StandInHost.RegisterPrefab("ItemUpgradeDialog", prefab =>
			{
				MaterialList(prefab.GetComponent<ItemUpgradeDialog>());
				Items((Component)Get(prefab.GetComponent<ItemUpgradeDialog>(), "m_upgradeButton"), "labels", 1);
			});
			// The item before and after its upgrade; a tap closes it.
			StandInHost.RegisterPrefab("ItemUpgradeSuccessDialog", prefab =>
			{
				ItemSlot(prefab.GetComponent<ItemUpgradeSuccessDialog>().m_oldRenderer);
				ItemSlot(prefab.GetComponent<ItemUpgradeSuccessDialog>().m_newRenderer);
				prefab.AddComponent<UIButton>();
			});
			StandInHost.RegisterPrefab("ValueChangeDialog", prefab =>
			{
				ValueChangeDialog dialog = prefab.GetComponent<ValueChangeDialog>();
				MaterialList(dialog.m_materialScrollView);
				dialog.m_changeEffect.AddComponent<UIParticleSystem>();
			});
			StandInHost.RegisterPrefab("NeedMaterialSlot", prefab => Icons(prefab.transform));
			// Four option rows: a toggle (a tap picks the option or leaves it), its name and value labels and a "new" mark each.
			StandInHost.RegisterPrefab("ExistingOptionChagneDialog", prefab =>
			{
				ExistingOptionChagneDialog dialog = prefab.GetComponent<ExistingOptionChagneDialog>();
				MaterialList(dialog.m_materialScrollView);
				Items(dialog, "m_toggleTitleLabels", 4);
				Items(dialog, "m_toggleDataLabels", 4);
				dialog.m_newLabelObject = Objects(prefab.transform, "m_newLabelObject", 4);
				dialog.m_changeEffect.AddComponent<UIParticleSystem>();
				dialog.m_toggleEffect.AddComponent<UIParticleSystem>();
				foreach (UIToggle toggle in new[] { dialog.m_toggle0, dialog.m_toggle1, dialog.m_toggle2, dialog.m_toggle3 })
					Click(toggle.gameObject, dialog, "OnToggleClick");
			});
			// The storage: six tabs a side (each side's own), the bag's and the storage's lists, the bag's expansion button.
			StandInHost.RegisterPrefab("StorageDialog", prefab =>
			{
				StorageDialog dialog = prefab.GetComponent<StorageDialog>();
				Items(dialog, "m_mainSortButtons", 6);
				Items(dialog, "m_storageSortButtons", 6);
				foreach (UIButton tab in dialog.m_mainSortButtons)
					Wire(tab, dialog, "inventoryMainTabButtonClick");
				foreach (UIButton tab in dialog.m_storageSortButtons)
					Wire(tab, dialog, "StorageTabButtonClick");
				Wire(dialog.m_inventoryExtentionButton, dialog, "ExtendsInventorySize");
				dialog.m_inventoryToStorageDialogPrefab = Resources.Load<StorageItemMoveDialog>("StorageItemMoveDialog");
			});
			// The count of a stack item to sell or move: its buttons tell the dialog; the plus and minus buttons take touches through their colliders.
			StandInHost.RegisterPrefab("CountEventDialog", prefab =>
			{
				CountEventDialog dialog = prefab.GetComponent<CountEventDialog>();
				foreach (UIButton button in new[] { dialog.m_allCountButton, dialog.m_confirmButton, dialog.m_cancelButton, dialog.m_sellButton, dialog.m_plusButton, dialog.m_minusButton })
					Wire(button, dialog, "OnClickEvent");
				dialog.m_plusButton.gameObject.AddComponent<BoxCollider>();
				dialog.m_minusButton.gameObject.AddComponent<BoxCollider>();
			});
			// The notice before a first move to the storage (or of lacking tickets): its confirm closes it.
			StandInHost.RegisterPrefab("PassTicketNoticeDialog", prefab => Wire(prefab.GetComponent<PassTicketNoticeDialog>().m_confirmButton, prefab.GetComponent<PassTicketNoticeDialog>(), "OnButtonClick"));
			// An item's three sockets with their runes' descriptions.
			StandInHost.RegisterPrefab("StorageItemMoveDialog", prefab =>
			{
				StorageItemMoveDialog dialog = prefab.GetComponent<StorageItemMoveDialog>();
				foreach (string field in new[] { "m_runeDescLabel", "m_runeValueLabel", "m_descSockets", "m_descRuneSockets" })
					Items(dialog, field, 3);
				Icons(prefab.transform);
			});
			// The grade pick: a toggle (a button) a grade from D to X, and the confirm.
			foreach (string name in new[] { "ItemGradeSellDialog", "ItemGradeDisassembleDialog" })
			{
				StandInHost.RegisterPrefab(name, prefab =>
				{
					ItemGradeSelectDialog dialog = prefab.GetComponent<ItemGradeSelectDialog>();
					Items(dialog, "m_gradeToggles", 10);
					foreach (UIToggle toggle in dialog.m_gradeToggles)
						Click(toggle.gameObject, null, null);
					Wire(Child(prefab.transform, "m_confirmButton").AddComponent<UIButton>(), dialog, "OnConfirmButtonClick");
				});
			}
			// An item's disassembly: the item, a label a material, the confirm and the cancel.
			StandInHost.RegisterPrefab("ItemDisassembleDialog", prefab =>
			{
				ItemDisassembleDialog dialog = prefab.GetComponent<ItemDisassembleDialog>();
				ItemSlot(dialog.m_itemRenderer);
				Items(dialog, "m_materialLabels", 4);
				Wire(Child(prefab.transform, "m_confirmButton").AddComponent<UIButton>(), dialog, "OnConfirmButtonClick");
				Wire(Child(prefab.transform, "m_cancelButton").AddComponent<UIButton>(), dialog, "OnButtonClick");
			});
			// Crafting: the legend page's list of items, its material places and buttons; a recipe is a
			// toggle with six material places, an option a toggle.
			StandInHost.RegisterPrefab("MakingLegendItemDialog", prefab =>
			{
				MakingLegendItemDialog dialog = prefab.GetComponent<MakingLegendItemDialog>();
				ScrollList(dialog.m_wrapContent, typeof(InventoryRenderer), row => Wire(ItemSlot((InventoryRenderer)row), (InventoryRenderer)row, "OnClickEvent"));
				Items(dialog, "m_materialRendererPos", 2);
				foreach (UIButton button in new[] { dialog.m_attributeCloseButton, dialog.m_optionCloseButton, dialog.m_changeOptionButton, dialog.m_makingButton, dialog.m_makingFreeButton })
					Click(button.gameObject, dialog, "OnClickButton");
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("MakingAttributeRenderer", prefab =>
			{
				MakingAttributeRenderer renderer = prefab.GetComponent<MakingAttributeRenderer>();
				prefab.AddComponent<UIToggle>();
				Click(prefab, renderer, "OnClickRenderer");
				renderer.m_materialItemPos = Objects(prefab.transform, "m_materialItemPos", 6);
				renderer.m_possibleMakingLabel.transform.SetParent(Child(prefab.transform, "possible").transform, false);
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("MakingLegendItemsOptionPenderer", prefab =>
			{
				MakingLegendItemsOptionPenderer renderer = prefab.GetComponent<MakingLegendItemsOptionPenderer>();
				Click(renderer.m_toggle.gameObject, renderer, "OnToggleChange");
			});
			StandInHost.RegisterPrefab("MakingLegendItemMaterialRenderer", prefab => Icons(prefab.transform));
			StandInHost.RegisterPrefab("MakingLegendItemResultPopup", prefab =>
			{
				MakingLegendItemResultPopup popup = prefab.GetComponent<MakingLegendItemResultPopup>();
				Items(popup, "m_selectedOptionLabels", 3);
				Click(popup.m_makingButton.gameObject, popup, "OnClickButton");
				Click(popup.m_closeButton.gameObject, popup, "OnClickButton");
			});
			// The accessory pick: a kind a button (shown for the kinds the ticket offers), then the
			// items of the kind, a button each.
			StandInHost.RegisterPrefab("JewelryItemSelectDialog", prefab =>
			{
				JewelryItemSelectDialog dialog = prefab.GetComponent<JewelryItemSelectDialog>();
				Items(dialog, "m_ItemSelectRenderers", 5);
				foreach (JewelryItemSelectRenderer kind in dialog.m_ItemSelectRenderers)
				{
					kind.gameObject.AddComponent<UIButton>();
					kind.gameObject.SetActive(false);
				}
			});
			// The equipment kind picked for a selected item mail: a button (with its kind's name) a kind of the table's five.
			StandInHost.RegisterPrefab("EquipItemTypeSelectDialog", prefab =>
			{
				EquipItemTypeSelectDialog dialog = prefab.GetComponent<EquipItemTypeSelectDialog>();
				dialog.m_itemTypes = new[] { ItemType.Weapon, ItemType.Helmet, ItemType.Armor, ItemType.Glove, ItemType.Boots };
				Items(dialog, "m_typeButtons", dialog.m_itemTypes.Length);
				for (int i = 0; i < dialog.m_itemTypes.Length; i++)
					Child(dialog.m_typeButtons[i].transform, "label").AddComponent<UILabel>().text = dialog.m_itemTypes[i].ToString();
			});
			StandInHost.RegisterPrefab("ItemSelectDialog", prefab =>
			{
				ItemSelectDialog dialog = prefab.GetComponent<ItemSelectDialog>();
				Wire(ItemSlot(dialog.m_InventoryRenderer), dialog.m_InventoryRenderer, "OnClickEvent");
				ItemSlot(dialog.m_InventorySeleteRenderer);
			});
			// Synthesis: five material places with their minus marks, the list of the items that can go in.
			StandInHost.RegisterPrefab("SyntheticDialog", prefab =>
			{
				SyntheticDialog dialog = prefab.GetComponent<SyntheticDialog>();
				dialog.m_materialSlots = Objects(prefab.transform, "m_materialSlots", 5);
				dialog.m_minusButtonGOs = Objects(prefab.transform, "m_minusButtonGOs", 5);
				dialog.m_resultIcons = Objects(prefab.transform, "m_resultIcons", 5);
				ScrollList(dialog.m_uiWrapContentExForCreate, typeof(InventoryRenderer), row => Wire(ItemSlot((InventoryRenderer)row), (InventoryRenderer)row, "OnClickEvent"));
				Wire(dialog.m_syntheticButton, dialog, "OnClickSyntheic");
				Icons(prefab.transform);
			});
			// An immortal item's reveal: its clip plays as it opens, its effects are particles.
			StandInHost.RegisterPrefab("RewardImmortalItemDialog", prefab =>
			{
				RewardImmortalItemDialog dialog = prefab.GetComponent<RewardImmortalItemDialog>();
				dialog.animationEventTrigger.gameObject.AddComponent<AnimationEvents>().m_marks = 2;
				foreach (GameObject effect in new[] { dialog.rendererEffect, dialog.startRendererEffect, dialog.optionLabelEffect })
					effect.AddComponent<UIParticleSystem>();
			});
			// Runes: four socket places, a button each, and the list of the bag's runes.
			StandInHost.RegisterPrefab("ItemSocketDialog", prefab =>
			{
				ItemSocketDialog dialog = prefab.GetComponent<ItemSocketDialog>();
				ItemSlot(dialog.m_itemRenderer);
				Items(dialog, "m_sockets", 4);
				foreach (RuneSocketToggle socket in dialog.m_sockets)
					Wire(OwnButton(socket, "m_uiButton"), socket, "OnButtonClick");
				MaterialList(dialog.m_runeList);
				Icons(prefab.transform);
			});
			// A rune's upgrade and compose: the list of the runes that can go in, the material places
			// (two for an upgrade, one for a compose), the buttons, the upgrade's success animation
			// (off until it plays) and the compose's effect.
			StandInHost.RegisterPrefab("StackItemChangeDialog", prefab =>
			{
				StackItemChangeDialog dialog = prefab.GetComponent<StackItemChangeDialog>();
				MaterialList(dialog);
				dialog.m_upgradeMaterialgs = new[] { MaterialPlace(dialog.m_upgradeContainer.transform, "m_upgradeMaterialgs0"), MaterialPlace(dialog.m_upgradeContainer.transform, "m_upgradeMaterialgs1") };
				dialog.m_changeMaterial = MaterialPlace(dialog.m_changeContainer.transform, "m_changeMaterial");
				foreach (UIButton button in new[] { dialog.m_changeButton, dialog.m_exitButton, dialog.m_helpButton, dialog.m_shopminiButton })
					Wire(button, dialog, "OnButtonClick");
				dialog.m_upgradeSuccessEffect.gameObject.AddComponent<AnimationEvents>();
				dialog.m_upgradeSuccessEffect.gameObject.SetActive(false);
				dialog.m_changeEffectObject.AddComponent<UIParticleSystem>();
				Icons(prefab.transform);
			});
			// The reward of a rune's upgrade: its confirm button (with its click sound) closes it.
			StandInHost.RegisterPrefab("ItemRewardCompleteDialog", prefab =>
			{
				ItemRewardCompleteDialog dialog = prefab.GetComponent<ItemRewardCompleteDialog>();
				dialog.m_confirmButton.gameObject.AddComponent<FactorialUIPlaySound>();
				Wire(dialog.m_confirmButton, dialog, "OnButtonClick");
				Icons(prefab.transform);
			});
			// The forge menu: five buttons with their labels and event marks.
			StandInHost.RegisterPrefab("ForgeMenuBar", prefab =>
			{
				ForgeMenuBar bar = prefab.GetComponent<ForgeMenuBar>();
				FieldInfo field = typeof(ForgeMenuBar).GetField("m_menuItems", BindingFlags.Instance | BindingFlags.NonPublic);
				ForgeMenuBar.MenuItem[] items = new ForgeMenuBar.MenuItem[5];
				for (int i = 0; i < items.Length; i++)
				{
					items[i].button = Child(prefab.transform, "menu" + i).AddComponent<UIButton>();
					items[i].label = Child(items[i].button.transform, "label").AddComponent<UILabel>();
					items[i].eventBadge = (EventBadge)Add(typeof(EventBadge), items[i].button.transform, "eventBadge", 0);
				}
				field.SetValue(bar, items);
			});
		}

		/// <summary>
		/// A prefab's wiring of a click that ButtonMessage does not cover: the target's method runs,
		/// given the clicked object if it takes one.
		/// </summary>
		public class ClickMessage : MonoBehaviour
		{
			public MonoBehaviour target;
			public string method;

			void OnClick()
			{
				MethodInfo call = target != null ? target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (call != null)
					call.Invoke(target, call.GetParameters().Length == 0 ? null : new object[] { gameObject });
			}
		}

		static void Click(GameObject clicked, MonoBehaviour target, string method)
		{
			if (clicked.GetComponent<UIButton>() == null)
				clicked.AddComponent<UIButton>();
			// A toggle here switches (NGUI's checkbox) before the target hears of it.
			if (clicked.GetComponent<UIToggle>() != null)
				clicked.AddComponent<ToggleTap>();
			ClickMessage message = clicked.AddComponent<ClickMessage>();
			message.target = target;
			message.method = method;
		}

		/// <summary>A material place of the rune dialog: where the rune's slot goes, its minus mark and its grade line.</summary>
		static StackItemChangeDialog.MaterialGameObject MaterialPlace(Transform parent, string name)
		{
			GameObject place = Child(parent, name);
			return new StackItemChangeDialog.MaterialGameObject { pos = place.transform, minus = Child(place.transform, "minus"), hightGradeLine = Child(place.transform, "hightGradeLine").AddComponent<UISprite>() };
		}

		/// <summary>
		/// The events of the animation that a prefab plays on the object when it is switched on: its
		/// start at once, its marks (if any) half a second apart, its end a second later.
		/// </summary>
		public class AnimationEvents : MonoBehaviour
		{
			public int m_marks;
			int m_frame;

			void OnEnable()
			{
				m_frame = 0;
			}

			void Update()
			{
				UIAnimationEventTrigger trigger = GetComponent<UIAnimationEventTrigger>();
				int frame = m_frame++;
				if (frame == 0)
					trigger.OnStarted();
				else if (frame % 15 == 0 && frame / 15 <= m_marks)
					trigger.OnAdditionalEvent(frame / 15 - 1);
				if (frame == 30)
					trigger.OnFinished();
			}
		}

		/// <summary>A list of material renderers (a prefab of their own); a bundle's dialog that is one is a dialog too.</summary>
		static void MaterialList(MaterialScrollView list)
		{
			Set(list, "_materialRenderer", Resources.Load<MaterialItemRenderer>("MaterialItemRenderer"));
			if (list.GetComponent<DialogComponent>() == null && list.transform.parent == null)
				list.gameObject.AddComponent<DialogComponent>();
		}

		/// <summary>The four sockets' parts of an item's view (a part an array field).</summary>
		static void Sockets(Component view, params string[] fields)
		{
			foreach (string field in fields)
				Items(view, field, 4);
			Icons(view.transform);
		}

		static GameObject[] Objects(Transform parent, string name, int count)
		{
			GameObject[] objects = new GameObject[count];
			for (int i = 0; i < count; i++)
				objects[i] = Child(parent, name + i);
			return objects;
		}

		/// <summary>A composite part whose button is the part itself: the field's button goes on the part's own object.</summary>
		static UIButton OwnButton(Component part, string field)
		{
			Component old = (Component)Get(part, field);
			if (old != null)
				UnityEngine.Object.DestroyImmediate(old.gameObject);
			UIButton button = part.gameObject.AddComponent<UIButton>();
			Set(part, field, button);
			return button;
		}
	}
}
