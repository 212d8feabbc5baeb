/*
 * Renders one item slot in a list, taking one of several data shapes: a gacha reward, an owned
 * inventory item, an item table entry, a stack inventory item or stack table info. Each setData
 * overload fills in the icon, name, grade label, sockets, lock marker and set tags, and stores the
 * ids and callbacks that OnClickEvent reports when the slot is clicked. DataRefresh handles the
 * grade text, gradients and background sprites. It prepends color codes to whatever NameLabel
 * already holds, so the result depends on whether it runs before or after a name is written.
 * Holding the button down starts PressAndHold, which calls OnPressRepeatDelegate repeatedly with
 * shorter waits. Grade X items start a delayed effect through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

public class InventoryRenderer : MonoBehaviour
{
   public const UITweener.Method PRESSING_METHOD = UITweener.Method.EaseIn;
   public const float PRESSING_START_INTERVAL_SECONDS = 0.2f;          // NOTE: Pressing AddItem 버튼시 초기 반복호출 되는 간격 (초).
   public const float PRESSING_COUNT_MAX_SPEED = 100f;                 // NOTE: Pressing AddItem 버튼시 초기 가속을 결정하는 값.

   public UITextureLoaderFromAssetBundle IconImage;
   public UISprite BackGroundImage;
   public UISprite HightGradeImage;
   public UISprite StackItemTitleSprite;
   public UISprite ClassLockSprite;
   public UILabel GradeLabel;
   public UILabel ItemLevelLabel;
   public UILabel NameLabel;
   public UILabel ClassLockLabel;
   /// <summary>
   /// Receives the colored value text written by CompareToEquipedItem.
   /// </summary>
   public UILabel m_compareValue;
   public GameObject m_itemSocketContainer;
   /// <summary>
   /// m_sockets and m_runeSlot are read in pairs by the same index: socket frame i and rune icon i.
   /// </summary>
   public UISprite[] m_sockets;
   public UITextureLoaderFromAssetBundle[] m_runeSlot;
   public UISprite m_compareEquipItem;
   public GameObject m_isBestItem;
   public UISprite m_overSprite;
   public UIButtonIdentifier m_identifier;
   public GameObject m_itemLock;
   public GameObject m_EffectOnPressing;
   public GameObject m_newBadge;
   public GameObject m_maxLevel;

   //// SET OBJECT
   public GameObject m_setTagObject;
      public GameObject m_setTagAllObject;
      public UILabel m_setTagLabel;
      public UILabel m_setTagAllLabel;

   // 장착 비교
   public UISprite m_compareIconParent;
   public GameObject m_compareIconObject;

   /// <summary>
   /// When false, CompareToEquipedItem returns after dimming the compare indicator, so no up or
   /// down arrow is shown.
   /// </summary>
   public bool isInventoryScene;

   public bool IsRuneChange = false; // 신규 룬 장착 구분을 위한 조건

   public int GetStackItemCount { get { return m_stackItemCount; } }
   public InventoryItem GetInventoryItem { get { return m_inventoryItem; } }
   public ItemID ID { get { return m_itemID; } }

   /// <summary>
   /// Set by setData(InventoryItem) and cleared by setData(StackInventoryItem) and Emptify. On
   /// click it receives m_itemID.
   /// </summary>
   private System.Action<ItemID> m_clickEvent;
   /// <summary>
   /// OnClickEvent calls this without a null check whenever m_itemIndex is above -1, so callers
   /// that pass an index must also assign it.
   /// </summary>
   public System.Action<int> m_SeletClickEvent;
   /// <summary>
   /// Set by setData(StackInventoryItem) and cleared by setData(InventoryItem) and Emptify. On
   /// click it receives m_stackTableID.
   /// </summary>
   private System.Action<StackItemTableID> m_stackClickEvent;
   public System.Action<StackInventoryItem> RemoveMaterialEvent;
   public System.Action<StackItemTableID> AddAllStackItemEvent;
   public System.Action<StackInventoryItem> OnPressRepeatDelegate;   // NOTE: Pressing AddItem 버튼에 반응하는 게 필요해 설치.
   /// <summary>
   /// -1 means no index is bound. setData(ItemInfo) stores idx here, and the ItemTableID overload
   /// stores the produced group id.
   /// </summary>
   private int m_itemIndex = -1;

   private ItemID m_itemID = ItemID.Invalid;
   public int m_grade;     // 제작 리스트에서 사용하기 위해 public
   public bool m_stackItemType;
   public StackItemTableID m_stackTableID = StackItemTableID.Invalid;  // 제작 리스트에서 사용하기 위해 public

   /// <summary>
   /// Displayed as "x" plus the count, for example 12 becomes "x12".
   /// </summary>
   protected int m_stackItemCount;             // 하위 클래스에서 사용하기 위해 protected
   /// <summary>
   /// Passed to OnPressRepeatDelegate on every repeat of PressAndHold.
   /// </summary>
   protected StackInventoryItem m_selectedStackItem;
   private InventoryItem m_inventoryItem;

   // 연출 관련

   public GameObject UndyingEffect;
   /// <summary>
   /// min and max bound RandomDealyTime. Unity's integer Random.Range excludes max, so min 2 and
   /// max 5 gives delays of 2, 3 or 4 seconds.
   /// </summary>
   public int min;
   public int max;
   /// <summary>
   /// Guards OnDealyEffect, so a timer that fires after the slot is rebound to a non X item shows
   /// nothing.
   /// </summary>
   bool EffectState = false;

   /// <summary>
   /// Called by name through Invoke from OnImmortalEffect. It shows the effect only if EffectState
   /// is still set when the timer fires.
   /// </summary>
   public void OnDealyEffect()
   {
      if (EffectState)
      {
         UndyingEffect.gameObject.SetActive(true);
      }
   }

   /// <summary>
   /// Hides the effect and clears the flag. It does not cancel a pending Invoke; the cleared flag
   /// makes that Invoke do nothing. Slots without an effect object return at once.
   /// </summary>
   public void OffDealyEffect()
   {
      if (UndyingEffect == null)
      {
         return;
      }

      UndyingEffect.gameObject.SetActive(false);
      EffectState = false;
   }

   int RandomDealyTime()
   {
      int sec = UnityEngine.Random.Range(min, max);

      return sec;
   }


   /// <summary>
   /// Starts from Emptify, so any earlier ids and callbacks are dropped, and disables the button so
   /// a reward slot cannot be clicked.
   /// </summary>
   public void setData(GachaData data, bool isRaidReward = false)
   {
      Emptify();

      gameObject.GetComponent<UIButton>().isEnabled = false;
      ItemLevelLabel.gameObject.SetActive(isRaidReward);

      if (IconImage.assetName != data.iconURL)
         IconImage.SetTextureName(data.iconURL);

      // Runs before the name is written, so the grade color it prepends to NameLabel is replaced
      // wherever a name is set below.
      DataRefresh(data.itemGrade, false);

      // A count of 0 gives an empty label. Raid rewards prefix the count, so 3 becomes "x3".
      ItemLevelLabel.text = data.number == 0 ? string.Empty : data.number.ToString();

      if (isRaidReward)
         ItemLevelLabel.text = data.number == 0 ? string.Empty : "x" + data.number;

      // Near zero alpha keeps the class lock and compare indicators hidden while the widgets stay
      // in place.
      ClassLockSprite.alpha = 0.005f;
      m_compareEquipItem.alpha = 0.005f;
      m_compareIconParent.alpha = m_compareEquipItem.alpha;

      // Non item rewards hide every socket. Item rewards get their socket count from itemInfo
      // below.
      if (data.gachaType != GachaType.Item)
      {
         SetSocketCount(0);
      }

      if (data.itemInfo != null && NameLabel != null)
      {
         // Grade 0 gets no color code. Any other grade is prefixed with its color.
         NameLabel.text = data.itemGrade == 0 ? data.itemInfo.Name : UIDefines.ItemGradeToColorCode(data.itemGrade) + data.itemInfo.Name;

         SetSocketCount(data.itemInfo.SocketCount);
      }

      if (data.stackItemInfo != null)
      {
         // When stack info is present its plain name replaces any item name set above.
         NameLabel.text = data.stackItemInfo.Name;
      }

      ShowNameEffect(false);

      if(m_setTagObject != null)
         m_setTagObject.SetActive(false);
      if (m_setTagAllObject != null)
         m_setTagAllObject.SetActive(false);
   }

   /// <summary>
   /// Binds an owned item. A non-null clickEvent is stored for OnClickEvent. A null one disables
   /// the button and leaves m_clickEvent as it was.
   /// </summary>
   public void setData(InventoryItem item, System.Action<ItemID> clickEvent = null)
   {
      if (item == null)
         return;

      ItemLevelLabel.gameObject.SetActive(false);

      m_itemID = item.ID;
      m_inventoryItem = item;
      m_stackClickEvent = null;
      if (clickEvent != null)
      {
         m_clickEvent = clickEvent;
      }
      else
      {
         gameObject.GetComponent<UIButton>().isEnabled = false;
      }

      // If the table has no entry for the item, the method returns after storing the id and item,
      // leaving the rest of the display from the previous binding.
      ItemInfo info = ItemTable.GetItemInfo(item.ItemTableID);

      if (info == null)
         return;

      m_grade = (int)(item.Info.Grade);
      m_stackItemType = false;

      // Pets use the pet socket limit for their grade; every other type uses the general limit.
      int maxSocketCount = info.Type == ItemType.Pet ? ItemMaxSocketHelper.GetMaxPetSocketCount(item.Info.Grade)
                                                     : ItemMaxSocketHelper.GetMaxSocketCount(item.Info.Grade);

      OnImmortalEffect(info);

      m_itemLock.SetActive(item.ItemLock);

      if (IconImage.assetName != info.IconID)
         IconImage.SetTextureName(info.IconID);

      // A socket is shown only when its index is below maxSocketCount and the item is gear or a
      // pet; every other socket is near invisible. For example, a limit of 3 with 4 sockets shows
      // indices 0 to 2. On a weapon, the last socket uses the slot_slot02 frame.
      for (int i = 0; i < m_sockets.Length; ++i)
      {
         if (i < maxSocketCount)
         {
            if (ItemTypeHelper.IsInCategory(item.Info.Category, ItemCategory.Gear) || item.Info.Type == ItemType.Pet)
            {
               m_sockets[i].alpha = 1f;

               if (i == m_sockets.Length - 1 && item.Info.Type == ItemType.Weapon)
               {
                  m_sockets[i].spriteName = "slot_slot02";
               }
               else
               {
                  m_sockets[i].spriteName = "slot_slot01";
               }

               if (m_runeSlot[i] != null)
               {
                  m_runeSlot[i].GetTexture().alpha = 1f;
               }
            }
            else
            {
               m_sockets[i].alpha = 0.005f;
               if (m_runeSlot[i] != null)
               {
                  m_runeSlot[i].GetTexture().alpha = 0.005f;
               }
            }
         }
         else
         {
            m_sockets[i].alpha = 0.005f;
            if (m_runeSlot[i] != null)
            {
               m_runeSlot[i].GetTexture().alpha = 0.005f;
            }
         }
      }

      // Passing the item level makes DataRefresh append it to the grade label, so level 5 adds
      // "+5".
      DataRefresh(info.Grade, false, false, item.Level, info.NativeCategory);

      // When the item is locked, ClassLockChecker has already hidden the compare indicator, so the
      // comparison runs only for equippable items.
      bool canEquip = ClassLockChecker(info);

      if (canEquip)
      {
         CompareToEquipedItem(item, info);
      }

      if (NameLabel != null)
      {
         // Overwrites the colored name that DataRefresh produced a few lines earlier.
         NameLabel.text = UIDefines.ItemGradeToColorCode(item.Info.Grade, item.Info.NativeCategory) + item.NameForRenderer;

         //Grade : 10 일 경우 NameLabel.text 텍스트 색상 하드코딩해서 변경 시켜줌
         if (item.Info.Grade == GradeType.X)
         {
            NameLabel.text = "[FFFFFFFF]" + item.NameForRenderer;
         }

         // An option group whose Name_Effect_ID is 1 turns on the name gradient. The grade check
         // further down can then change its type.
         DynamicOptionGroupElement element = DynamicOptionGroupTable.GetElement(item.DynamicOptionGroupID);
         if (element != null)
         {
            ShowNameEffect(element.Name_Effect_ID == 1);
         }
      }

      // Socketed runes load their stack icon. Empty entries clear the icon. Comparing assetName
      // first skips reloading a texture that is already set.
      for (int i = 0; i < item.SocketInfos.Length; i++)
      {
         if (item.SocketInfos[i] != StackItemTableID.Invalid)
         {
            StackItemInfo stackItemInfo = StackItemTable.GetInfo(item.SocketInfos[i]);

            if (m_runeSlot[i] != null && m_runeSlot[i].assetName != stackItemInfo.IconID)
            {
               m_runeSlot[i].SetTextureName(stackItemInfo.IconID);
            }
         }
         else
         {
            if (m_runeSlot[i] != null && m_runeSlot[i].assetName != string.Empty)
            {
               m_runeSlot[i].SetTextureName(string.Empty);
            }
         }
      }

      // Grades 6 to 9 use gradient type 1 and grades 10 and up use type 2. For example, grade 7
      // gives type 1. Below 6 the effect stays as set above.
      if ((int)item.Info.Grade >= 6 && (int)item.Info.Grade < 10)
         ShowNameEffect(true, 1);
      else if ((int)item.Info.Grade >= 10)
         ShowNameEffect(true, 2);

      CheckMaxLevel(item);
      // 세트 태그 관련
      if (item.EquipTargetIndex >= EquipIndex.StatCostumeWeapon &&
          item.EquipTargetIndex < EquipIndex.Pet)
      {
         SetTagCostume(item.IsEquip);
      }
      else
      {
         SetTag(item.EquipmentSlotGroup);
      }
   }

   /// <summary>
   /// Shows the max level marker on a pet once its exp reaches the exp listed for its grade. For
   /// example, exp 500 against 500 shows it. A listed exp of 0 never shows it.
   /// </summary>
   private void CheckMaxLevel(InventoryItem item)
   {
      if (item.Info.Type == ItemType.Pet)
      {
         int exp = item.Exp;
         int maxExp = PetGradeTable.GetExp(item.Info.Grade);

         m_maxLevel.SetActive(exp >= maxExp && maxExp != 0);
      }
      else
      {
         m_maxLevel.SetActive(false);
      }
   }

   /// <summary>
   /// Renders a table entry with no owned item. idx is stored for m_SeletClickEvent. With
   /// isShowDetailData false the icon and name are left untouched, except that the grade X branch
   /// below still writes the name.
   /// </summary>
   public void setData(ItemInfo item, int idx = -1, bool isShowDetailData = true)
   {
      if (item == null)
         return;

      ItemLevelLabel.gameObject.SetActive(false);
      m_itemIndex = idx;
      m_grade = (int)(item.Grade);
      m_stackItemType = false;

      // The item is looked up again by id. An unknown id returns after the index and grade are
      // already stored.
      ItemInfo info = ItemTable.GetItemInfo(item.ID);

      if (info == null)
         return;

      m_itemLock.SetActive(false);

      if (IconImage.assetName != info.IconID && isShowDetailData)
         IconImage.SetTextureName(info.IconID);

      // Table entries never show sockets.
      for (int i = 0; i < m_sockets.Length; ++i)
         m_sockets[i].alpha = 0.005f;

      if (NameLabel != null && isShowDetailData)
      {
         NameLabel.text = UIDefines.ItemGradeToColorCode(item.Grade) + item.Name;
      }

      if ((int)item.Grade >= 6 && (int)item.Grade < 10)
      {
         ShowNameEffect(true, 1);
      }
      else if ((int)item.Grade >= 10)
      {
         ShowNameEffect(true, 2);
      }

      // Sets the grade label directly instead of calling DataRefresh, so no level suffix or high
      // grade image is applied.
      GradeLabel.text = UIDefines.ItemGradeToColorCode(item.Grade) + UIDefines.SystemGradeToDisplayGrade(item.Grade);

      if (item.Grade == GradeType.X)
      {
         GradeLabel.applyGradient = true;
         GradeLabel.gradientTop = Util.HexStringToColor("FFF157FF");
         GradeLabel.gradientBottom = Util.HexStringToColor("FF862DFF");

         GradeLabel.text = UIDefines.SystemGradeToDisplayGrade(item.Grade);

         NameLabel.text = "[FFFFFFFF]" + item.Name;
      }
      else
      {
         GradeLabel.applyGradient = false;
      }

      // The background follows the item's native category, while the button's normal sprite uses
      // the Equip background.
      BackGroundImage.spriteName = UIDefines.SlotBGSlotImageSelect(item.Grade, item.NativeCategory);

      UIButton button = GetComponent<UIButton>();

      if (button != null)
         button.normalSprite = UIDefines.SlotBGSlotImageSelect(item.Grade, ItemCategory.Equip);
   }

   /// <summary>
   /// Used for crafting lists. It calls setData(ItemInfo) with idx -1, then stores producedGorupId
   /// as the index so a click reports the group id. The GameObject is renamed to the numeric grade,
   /// for example "4".
   /// </summary>
   public void setData(ItemTableID itemTableID, int producedGorupId)
   {
      ItemInfo item = ItemTable.GetItemInfo(itemTableID);

      if (item == null)
         return;

      setData(item);

      gameObject.name = ((int)(item.Grade)).ToString();

      if (NameLabel != null)
         NameLabel.text = UIDefines.ItemGradeToColorCode(item.Grade) + GetItemNameWithoutLegendType(item.Name);

      m_itemIndex = producedGorupId;

      if(m_setTagObject != null)
         m_setTagObject.SetActive(false);
      if(m_setTagAllObject != null)
         m_setTagAllObject.SetActive(false);
   }

   //ItemTable 아이템이름 값에서 인지도 텍스트 제거 item.Name은 NoLegend 이기때문에 전설로 명시
   private string GetItemNameWithoutLegendType(string itemTableName)
   {
      int index = itemTableName.IndexOf(" ");

      if (index < 0)
         return string.Empty;

      return itemTableName.Substring(index + 1);
   }

   /// <summary>
   /// Toggles the name gradient together with its color tween. type selects the tween's gradient
   /// and defaults to 0.
   /// </summary>
   void ShowNameEffect(bool isShow, int type = 0)
   {
      if (NameLabel != null)
      {

         NameLabel.applyGradient = isShow;
         TweenColorGrident tween = NameLabel.GetComponent<TweenColorGrident>();
         if (tween != null)
         {
            tween.enabled = isShow;
            tween.SetGridentType = type;
         }
      }
   }

   /// <summary>
   /// socketCount 0 hides every socket. With 2 and four slots, indices 0 and 1 are shown and 2 and
   /// 3 are hidden. The loop length comes from m_runeSlot and indexes m_sockets with the same i.
   /// </summary>
   protected void SetSocketCount(int socketCount)
   {
      for (int i = 0; i < m_runeSlot.Length; ++i)
      {
         if (i < socketCount)
         {
            m_sockets[i].alpha = 1f;

            if (m_runeSlot[i] != null)
            {
               m_runeSlot[i].GetTexture().alpha = 1f;
            }
         }
         else
         {
            m_sockets[i].alpha = 0.005f;

            if (m_runeSlot[i] != null)
            {
               m_runeSlot[i].GetTexture().alpha = 0.005f;
            }
         }
      }
   }

   /// <summary>
   /// Binds a stack item. The item click callback is cleared, but the stack callback is only
   /// replaced when a new one is passed, so a null clickEvent keeps the previous one.
   /// </summary>
   public void setData(StackInventoryItem item, System.Action<StackItemTableID> clickEvent = null, bool isEquipSocketMode = false)
   {
      OffDealyEffect();
      m_selectedStackItem = item;

      m_itemLock.SetActive(false);
      m_compareEquipItem.alpha = 0.005f;
      m_compareIconParent.alpha = m_compareEquipItem.alpha;
      SetSocketCount(0);

      StackItemInfo info = StackItemTable.GetInfo(item.StackItemTableID);

      m_stackTableID = item.StackItemTableID;
      m_grade = (int)item.Info.Grade;
      m_stackItemCount = item.Count;
      m_stackItemType = true;

      if (IconImage.assetName != info.IconID)
         IconImage.SetTextureName(info.IconID);

      // DataRefresh below prepends a second grade color to this already colored name.
      NameLabel.text = UIDefines.ItemGradeToColorCode(info.Grade) + info.Name;
      ShowNameEffect(false);

      if (info.StackItemCategory == StackItemCategory.Stone)
      {
         DataRefresh(info.Grade, true);
      }
      else
      {
         DataRefresh(info.Grade, true);
      }

      // Near zero alpha hides the class lock, since stack items have no class restriction.
      ClassLockSprite.alpha = 0.001f;
      ItemLevelLabel.gameObject.SetActive(true);
      ItemLevelLabel.text = "x" + m_stackItemCount;

      m_clickEvent = null;

      if (clickEvent != null)
         m_stackClickEvent = clickEvent;

      m_maxLevel.SetActive(false);

      if(m_setTagObject != null)
         m_setTagObject.SetActive(false);
      if (m_setTagAllObject != null)
         m_setTagAllObject.SetActive(false);
   }

   /// <summary>
   /// Display only: the button is disabled, no count is shown and neither click callback is
   /// changed.
   /// </summary>
   public void setData(StackItemInfo data)
   {
      gameObject.GetComponent<UIButton>().isEnabled = false;

      m_itemLock.SetActive(false);
      m_compareEquipItem.alpha = 0.005f;
      m_compareIconParent.alpha = m_compareEquipItem.alpha;
      SetSocketCount(0);

      m_grade = (int)data.Grade;
      m_stackItemType = true;

      if (IconImage.assetName != data.IconID)
         IconImage.SetTextureName(data.IconID);

      NameLabel.text = UIDefines.ItemGradeToColorCode(data.Grade) + data.Name;
      ShowNameEffect(false);

      if (data.StackItemCategory == StackItemCategory.Stone)
      {
         DataRefresh(data.Grade, true);
      }
      else
      {
         DataRefresh(data.Grade, true);
      }

      ClassLockSprite.alpha = 0.001f;

      gameObject.GetComponent<UIButton>().isEnabled = false;

      m_itemLock.SetActive(false);

      if(m_setTagObject != null)
         m_setTagObject.SetActive(false);
      if (m_setTagAllObject != null)
         m_setTagAllObject.SetActive(false);
   }

   public void SetSelected(bool state)
   {
      if (state)
         m_overSprite.alpha = 1f;
      else
         m_overSprite.alpha = 0.005f;
   }

   /// <summary>
   /// Writes the grade label, then picks the background sprites. GradeType.None or a rune leaves
   /// the grade label empty and the name untouched. Otherwise the name gets a color prefix, grade X
   /// gets a gradient with a white name prefix, and HeirEquip replaces the grade text with the heir
   /// string.
   /// </summary>
   protected void DataRefresh(GradeType value, bool isStackItem, bool isRune = false, byte level = 0, ItemCategory itemCategory = ItemCategory.Equip)
   {
      if (value == GradeType.None || isRune)
      {
         GradeLabel.text = string.Empty;
      }
      else
      {
         GradeLabel.text = UIDefines.ItemGradeToColorCode(value, ItemCategory.Equip) + UIDefines.SystemGradeToDisplayGrade(value);
         NameLabel.text = UIDefines.ItemGradeToColorCode(value, itemCategory) + NameLabel.text;

         if (value == GradeType.X)
         {
            GradeLabel.applyGradient = true;
            GradeLabel.gradientTop = Util.HexStringToColor("FFF157FF");
            GradeLabel.gradientBottom = Util.HexStringToColor("FF862DFF");

            GradeLabel.text = UIDefines.SystemGradeToDisplayGrade(value);

            NameLabel.text = "[FFFFFFFF]" + NameLabel.text;
         }
         else if (itemCategory == ItemCategory.HeirEquip)
         {
            GradeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Heir);

            GradeLabel.applyGradient = true;
            GradeLabel.gradientTop = Util.HexStringToColor("DEEFFFFF");
            GradeLabel.gradientBottom = Util.HexStringToColor("7DC0FFFF");
         }
         else
         {
            GradeLabel.applyGradient = false;
         }
      }

      // Clears the name gradient. Callers that want it turn it back on after this call.
      ShowNameEffect(false);

      // Appended even when the grade label is empty, so a None grade at level 3 shows just "+3".
      if (level != 0)
         GradeLabel.text += "+" + level;

      // Stack items use a fixed equip frame plus the high grade image and title bar. Other items
      // get a background by grade and category. The button's normal sprite is kept equal to the
      // background so it returns to the same sprite after hover or press.
      HightGradeImage.gameObject.SetActive(isStackItem);

      if (isStackItem)
      {
         HightGradeImage.spriteName = UIDefines.SlotHighGradeBGSelect(value);

         UIButton button = GetComponent<UIButton>();

         string fileName = "slot_equip_01";

         BackGroundImage.spriteName = fileName;

         button.normalSprite = fileName;

         StackItemTitleSprite.spriteName = UIDefines.StackItemTitleBarBGSelect(value);
      }
      else if (itemCategory == ItemCategory.HeirEquip)
      {
         UIButton button = GetComponent<UIButton>();
         string fileName = UIDefines.SlotBGSlotImageSelect(value, itemCategory);

         BackGroundImage.spriteName = fileName;

         button.normalSprite = fileName;
      }
      else
      {
         UIButton button = GetComponent<UIButton>();
         string fileName = UIDefines.SlotBGSlotImageSelect(value, ItemCategory.Equip);

         BackGroundImage.spriteName = fileName;

         button.normalSprite = fileName;
      }
   }

   /// <summary>
   /// Clears the bound ids, both click callbacks, the icon, the labels and the sockets. m_itemIndex
   /// and NameLabel are left as they were.
   /// </summary>
   public void Emptify()
   {
      m_itemID = ItemID.Invalid;
      m_stackTableID = StackItemTableID.Invalid;
      m_clickEvent = null;
      m_stackClickEvent = null;

      if (IconImage.assetName != string.Empty)
         IconImage.SetTextureName(string.Empty);

      GradeLabel.text = string.Empty;
      ItemLevelLabel.text = string.Empty;

      SetSocketCount(0);
   }

   /// <summary>
   /// Starts with the indicator at low alpha. In the inventory scene, equip category items compare
   /// their TotalValue with the item equipped at the same EquipTargetIndex.
   /// </summary>
   private void CompareToEquipedItem(InventoryItem item, ItemInfo info)
   {
      m_compareEquipItem.alpha = 0.01f;
      m_compareIconParent.alpha = m_compareEquipItem.alpha;

      if (!isInventoryScene)

         return;

      EquipIndex itemType = item.EquipTargetIndex;

      if (ItemTypeHelper.IsInCategory(info.Category, ItemCategory.Equip))
      {
         InventoryItem equipedItem = Assets.Script.Engine.Engine.Instance.InventoryManager.GetEquippedItem(itemType);
         string colorCode = string.Empty;
         string valueText = string.Empty;

         // Nothing equipped or a higher total shows the up arrow with the green difference. For
         // example, 120 against 100 gives "[B5D063]20"; with nothing equipped it gives 120.
         if (equipedItem == null || item.TotalValue > equipedItem.TotalValue)
         {
            m_compareEquipItem.alpha = 1;
            m_compareIconParent.alpha = m_compareEquipItem.alpha;
            m_compareEquipItem.spriteName = "slot_icon_up";
            colorCode = "[B5D063]";

            int equipedItemTotalValue = equipedItem == null ? 0 : equipedItem.TotalValue;
            valueText = Math.Abs(item.TotalValue - equipedItemTotalValue).ToString();
         }
         else if (item.TotalValue < equipedItem.TotalValue)
         {
            m_compareEquipItem.alpha = 1;
            m_compareIconParent.alpha = 0.01f;
            m_compareEquipItem.spriteName = "slot_icon_down";
            colorCode = "[FA6868]";
         }

         // With equal totals neither branch runs, so the text is the uncolored total and the
         // indicator stays dim.
         m_compareValue.text = colorCode + (valueText != string.Empty ? valueText : (item.TotalValue).ToString());
      }
   }

   public void IsBestItem()
   {
      m_isBestItem.SetActive(true);
   }

   public void ShowBestItem(bool isShow)
   {
      m_isBestItem.SetActive(isShow);
   }

   public void SetNewBadge(bool isShow)
   {
      m_newBadge.SetActive(isShow);
   }

   /// <summary>
   /// Refreshes the lock marker from the last bound inventory item. It does nothing if none is
   /// bound.
   /// </summary>
   public void UpdateLock()
   {
      if (m_inventoryItem != null)
      {
         m_itemLock.SetActive(m_inventoryItem.ItemLock);
      }
   }

   /// <summary>
   /// Class ids 0 to 5 map to their "only" strings; any other id gives an empty string.
   /// </summary>
   string GetClassLockDesc(ClassID id)
   {
      if (id == new ClassID(0))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlyWarrior);
      else if (id == new ClassID(1))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlyMage);
      else if (id == new ClassID(2))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlySwardMaster);
      else if (id == new ClassID(3))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlyGrowLancer);
      else if (id == new ClassID(4))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlyMajesty);
      else if (id == new ClassID(5))
         return UIStringDatas.GetStringData(UIStringDatas.StringData.OnlyShadowWalker);

      return string.Empty;
   }

   /// <summary>
   /// Returns false and shows the lock, with a reason, when the item's class differs from the
   /// player's and its raw class is not 10, or when the player's level is below RequireLv. The
   /// class check is skipped when there is no Player.
   /// </summary>
   bool ClassLockChecker(ItemInfo info)
   {
      if (Assets.Script.Engine.Engine.Instance.Player != null)
      {
         if (info.ClassID.RawValue != Assets.Script.Engine.Engine.Instance.Player.ClassID && info.ClassID.RawValue != 10)
         {
            ClassLockSprite.alpha = 1f;
            m_compareEquipItem.alpha = 0.005f;
            m_compareIconParent.alpha = m_compareEquipItem.alpha;
            ClassLockLabel.text = GetClassLockDesc(info.ClassID);

            return false;
         }
      }

      if (info.RequireLv > Assets.Script.Engine.Engine.Instance.PlayerInfo.Level.RawValue)
      {
         ClassLockSprite.alpha = 1f;
         m_compareEquipItem.alpha = 0.005f;
         m_compareIconParent.alpha = m_compareEquipItem.alpha;
         // RequireLv 71 or more shows the guardian class string. Lower values show the number, so
         // 30 gives the limit text plus " Lv.30".
         if (info.RequireLv >= 71)
         {
            ClassLockLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LimitLevel) + UIStringDatas.GetStringData(UIStringDatas.StringData.GurdianClass);
         }
         else
         {
            ClassLockLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LimitLevel) + " Lv." + info.RequireLv;
         }

         return false;
      }

      ClassLockSprite.alpha = 0.005f;

      return true;
   }

   /// <summary>
   /// Needs both tag objects. A and B show the small tag with that letter, ALL shows only the all
   /// tag, and the invalid group hides the small tag.
   /// </summary>
   private void SetTag(EquipmentSlotGroup itemSlotType)
   {
      if (m_setTagObject == null || m_setTagAllObject == null)
         return;

      m_setTagAllObject.SetActive(false);

      switch (itemSlotType)
      {
         case EquipmentSlotGroup.INVALID_EQUIPMENT_SLOT_GROUP:
            m_setTagObject.SetActive(false);
            break;
         case EquipmentSlotGroup.EQUIPMENT_SLOT_A:
            m_setTagObject.SetActive(true);
            m_setTagLabel.text = "A";
            break;
         case EquipmentSlotGroup.EQUIPMENT_SLOT_B:
            m_setTagObject.SetActive(true);
            m_setTagLabel.text = "B";
            break;
         case EquipmentSlotGroup.EQUIPMENT_SLOT_ALL:
            m_setTagObject.SetActive(false);
            m_setTagAllObject.SetActive(true);
            m_setTagAllLabel.text = "ALL";
            break;
      }
   }

   /// <summary>
   /// An equipped costume shows the all tag with an empty label. An unequipped one shows neither
   /// tag.
   /// </summary>
   private void SetTagCostume(bool isEquip)
   {
      if (m_setTagObject == null || m_setTagAllObject == null)
         return;

      m_setTagObject.SetActive(false);
      m_setTagAllObject.SetActive(false);

      if (isEquip)
      {
         m_setTagAllObject.SetActive(true);
         m_setTagAllLabel.text = string.Empty;
      }
   }

   /// <summary>
   /// Fires every callback that is set. Because the item and stack setData calls clear each other's
   /// callback, usually only one of those two fires, and the index callback fires as well whenever
   /// an index is bound.
   /// </summary>
   public virtual void OnClickEvent()
   {
      if (m_clickEvent != null)
         m_clickEvent(m_itemID);

      if (m_stackClickEvent != null)
         m_stackClickEvent(m_stackTableID);

      if (m_itemIndex > -1)
         m_SeletClickEvent(m_itemIndex);
   }

   /// <summary>
   /// Shared by OnPress and PressAndHold. A release sets it to false, and the loop ends the next
   /// time it resumes.
   /// </summary>
   protected bool isPressing;

   /// <summary>
   /// Restarts the coroutine on both press and release, and the string form is what lets
   /// StopCoroutine find it by name. On release the new run ends at once because isPressing is
   /// false.
   /// </summary>
   protected virtual void OnPress(bool isPressed_)
   {
      isPressing = isPressed_;

      if (OnPressRepeatDelegate != null)
      {
         StopCoroutine("PressAndHold");
         StartCoroutine("PressAndHold");
      }
   }

   /// <summary>
   /// Calls the delegate first, then waits. The wait is Util.Sample of i/iMax on an EaseIn curve
   /// times 0.2 s, with i counting down from 100, so the ratio runs from 1.0 to 0.01 over the first
   /// 100 repeats. After that it repeats every frame.
   /// </summary>
   protected IEnumerator PressAndHold()
   {
      float iMax = PRESSING_COUNT_MAX_SPEED;
      int i = (int)iMax;

      while (isPressing)
      {
         OnPressRepeatDelegate(m_selectedStackItem);

         if (i > 0)
         {
            float intervalSecs = Util.Sample(UITweener.Method.EaseIn, i / iMax, true) * PRESSING_START_INTERVAL_SECONDS;
            --i;
            yield return new WaitForSeconds(intervalSecs);
         }
         else
         {
            yield return null;
         }
      }
   }

   /// <summary>
   /// Resets any running effect first. Grade X schedules OnDealyEffect after a random whole number
   /// of seconds and sets the flag it checks.
   /// </summary>
   public void OnImmortalEffect(ItemInfo _info)
   {
      OffDealyEffect();

      if (_info.Grade == GradeType.X)
      {
         Invoke("OnDealyEffect", RandomDealyTime());
         EffectState = true;
      }
      else
      {
         OffDealyEffect();
         EffectState = false;
      }
   }

   /// <summary>
   /// Destroys the whole slot GameObject, not only this component.
   /// </summary>
   public void Dispose()
   {
      Destroy(gameObject);
   }
}
