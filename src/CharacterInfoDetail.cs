/*
 * Fills a character detail panel with a creature's stats, level, title and royal rank, and handles
 * the panel's slide-and-fade toggle and the press-and-hold tooltips on the title and royal rank
 * labels. Awake writes the fixed captions and starts the detail dialog fading out.
 * SetCharacterDetailInfo then clears every value label and refills it from a CreatureStat and a
 * CreatureInfo. It also stores the equipped title id and royal rank info, which OnButtonPress
 * reads later to build tooltip text. Only one tooltip is tracked at a time in m_tooltip;
 * OnButtonRelease and fadeOutEffect dispose it.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using System;
using UnityEngine;

public class CharacterInfoDetail : MonoBehaviour
{
    /// <summary>
    /// Moved by OnClickArrow between local origin and a raised position to show or hide the detail
    /// section.
    /// </summary>
    public GameObject container;

    public UILabel m_attackTitleLabel;

    public UILabel m_deffenceTitleLabel;

    public UILabel m_hpTitleLabel;

    public UILabel m_LevelTitleLabel;

    public UILabel m_titleTitleLabel;

    public UILabel m_royalTitleLabel;

    public UILabel m_attackDataLabel;

    public UILabel m_deffenceDataLabel;

    public UILabel m_hpDataLabel;

    public UILabel m_titleDataLabel;

    public UILabel m_royalDataLabel;

    public UILabel m_levelDataLabel;

    /// <summary>
    /// Group captions; each caption label below lists one stat name per line, in the same order as
    /// the matching value label fills its lines.
    /// </summary>
    public UILabel m_offenceTitle;

    public UILabel m_deffenceTitle;

    public UILabel m_othersTitle;

    /// <summary>
    /// Multi-line caption labels. Each holds the same number of lines as its value counterpart, for
    /// example m_offenceData and m_offenceValue both have seven lines.
    /// </summary>
    public UILabel m_offenceData;

    public UILabel m_defenceData;

    public UILabel m_offenceData2;

    public UILabel m_defenceData2;

    public UILabel m_offenceData3;

    public UILabel m_defenceData3;

    public UILabel m_othersData1;

    public UILabel m_othersData2;

    /// <summary>
    /// Value labels written by SetCharacterDetailInfo, one formatted percent per line, aligned with
    /// the caption label of the same group.
    /// </summary>
    public UILabel m_offenceValue;

    public UILabel m_defenceValue;

    public UILabel m_resistanceValue;

    public UILabel m_offenceValue2;

    public UILabel m_defenceValue2;

    public UILabel m_resistanceValue2;

    public UILabel m_offenceValue3;

    public UILabel m_defenceValue3;

    public UILabel m_othersValue1;

    public UILabel m_othersValue2;

    /// <summary>
    /// The one tooltip currently open. A non-null value blocks OnButtonPress from opening another.
    /// </summary>
    public TooltipRenderer m_tooltip;

    public UITextureLoaderFromAssetBundle m_titleSprite;

    public UISprite m_royalSprite;

    /// <summary>
    /// Faded in or out by SetCharacterInfoAlpha.
    /// </summary>
    public GameObject detailInfoDialog;

    /// <summary>
    /// Rotated to +90 or -90 degrees on the z axis by OnClickArrow to show which way the panel will
    /// move next.
    /// </summary>
    public GameObject m_detailShowButtonArrow;

    public LevelBackground m_levelBackground;

    /// <summary>
    /// False means collapsed. It starts false, so the first OnClickArrow raises the panel and fades
    /// the dialog in.
    /// </summary>
    private bool m_characterInfoState;

    /// <summary>
    /// Copy of the target's equipped title id, with -1 meaning none, kept for building the title
    /// tooltip.
    /// </summary>
    private int EquippedTitleid;

    /// <summary>
    /// Royal rank info of the last target, reused by OnButtonPress for the royal tooltip's option
    /// id and rank.
    /// </summary>
    private RoyalRankInfo royalInfo;

    /// <summary>
    /// Writes the captions that never change with the target. The level caption here is picked from
    /// the local player's own level, and SetCharacterDetailInfo overwrites it for the actual
    /// target.
    /// </summary>
    private void Awake()
    {
        this.m_attackTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AttackPower);
        this.m_deffenceTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DeffencePower);
        this.m_hpTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.HealthPower);
        this.m_LevelTitleLabel.text = ((Engine.Instance.PlayerInfo.Level > new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)) ? UIStringDatas.GetStringData(UIStringDatas.StringData.GuardianLevelText) : UIStringDatas.GetStringData(UIStringDatas.StringData.LevelText));
        this.m_titleTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Designation);
        this.m_royalTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RoyalRank);
        this.m_offenceTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Attack);
        this.m_deffenceTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Deffence);
        this.m_othersTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Others);
        // Captions are joined with "\n" so one label shows a column; the value label built in
        // SetCharacterDetailInfo must keep the same line count and order.
        this.m_offenceData.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncOffence_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncSkillDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecCooltime_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_Reflect_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_ReflectShort_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_ReflectLong_Percent);
        this.m_offenceData2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncAttackSpeed_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncCriticalHit_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncCriticalDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_InAccuracyRate_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncAttackStability_Percent);
        this.m_offenceData3.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncGroggy_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncGroggyTime_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncGroggyDownTime_Percent);
        this.m_defenceData.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncDefence_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecShortDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecLongDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncMaxHp_Percent);
        this.m_defenceData2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncMoveSpeed_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_IncCriticalResist_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecCriticalDamage_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DecCriticalAvoid_Percent);
        this.m_defenceData3.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_DebuffImmun_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_PoisoningDebuffImmun_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_FlameDebuffImmun_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_FrostDebuffImmun_Percent) + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterStat_ElecticDebuffImmun_Percent);
        this.m_othersData1.text = UIStringDatas.GetStringData(UIStringDatas.StringData.IncreaseGetGoldPercent);
        this.m_othersData2.text = UIStringDatas.GetStringData(UIStringDatas.StringData.IncreaseGetExpPercent);
        // Starts a fade of the detail dialog from alpha 1 to 0, so it begins hidden, matching
        // m_characterInfoState being false.
        this.SetCharacterInfoAlpha(false);
    }

    /// <summary>
    /// Clears the labels first, then fills them, so a value not set below shows the reset
    /// placeholder rather than data from the previous target. Expects stat and target to be
    /// non-null.
    /// </summary>
    public void SetCharacterDetailInfo(CreatureStat stat, CreatureInfo target)
    {
        this.ResetAllData();
        this.m_attackDataLabel.text = stat.FinalOffenceValue.ToString();
        this.m_deffenceDataLabel.text = stat.FinalDefenceValue.ToString();
        this.m_hpDataLabel.text = stat.TotalMaxHp.IntString(0L);
        // Values that use PercentRaw have 10000 subtracted before formatting, so they are shown as
        // an offset from that base: a PercentRaw of 11500 is passed to ToFloatString as 1500.
        // Lines using FloatString are shown as stored.
        this.m_offenceValue.text = ValueBlock.ToFloatString(stat.TotalOffence.PercentRaw - 10000L) + "%\n" + stat.IncDamagePercent.FloatString(0L) + "%\n" + stat.IncSkillDamagePercent.FloatString(0L) + "%\n" + stat.DecCooltimePercent.FloatString(0L) + "%\n" + stat.ReflectPercent.FloatString(0L) + "%\n" + stat.ReflectShortPercent.FloatString(0L) + "%\n" + stat.ReflectLongPercent.FloatString(0L) + "%";
        // The hit rate line goes the other way: 10000 is added to its Raw, so a Raw of -500 is
        // formatted from 9500.
        this.m_offenceValue2.text = ValueBlock.ToFloatString(stat.AttackSpeed.PercentRaw - 10000L) + "%\n" + stat.CriticalHitPercent.FloatString(0L) + "%\n" + stat.IncCriticalDamagePercent.FloatString(0L) + "%\n" + ValueBlock.ToFloatString(stat.IncHitRatePercent.Raw + 10000L) + "%\n" + ValueBlock.ToFloatString(stat.LimitedAttackStabilityPercent) + "%";
        this.m_offenceValue3.text = ValueBlock.ToFloatString(stat.IncGroggyPercent.PercentRaw - 10000L) + "%\n" + stat.IncGroggyTimePercent.FloatString(0L) + "%\n" + stat.IncGroggyDownTimePercent.FloatString(0L) + "%";
        this.m_defenceValue.text = ValueBlock.ToFloatString(stat.TotalDefence.PercentRaw - 10000L) + "%\n" + stat.DecDamagePercent.FloatString(0L) + "%\n" + ValueBlock.ToFloatString(stat.DecShortDamagePercent.PercentRaw - 10000L) + "%\n" + ValueBlock.ToFloatString(stat.DecLongDamagePercent.PercentRaw - 10000L) + "%\n" + ValueBlock.ToFloatString(stat.TotalMaxHp.PercentRaw - 10000L) + "%";
        this.m_defenceValue2.text = ValueBlock.ToFloatString(stat.MoveSpeed.PercentRaw - 10000L) + "%\n" + stat.CriticalResistPercent.FloatString(0L) + "%\n" + stat.DecCriticalDamagePercent.FloatString(0L) + "%\n" + stat.AvoidPercent.FloatString(0L) + "%";
        // The general debuff immunity is shown alone on the first line and added to each
        // element-specific immunity. For example, a general 500 with a poisoning 200 formats 700
        // for the poisoning line.
        long raw = stat.DebuffImmunPercent.Raw;
        long poisoningImmun = stat.PoisoningDebuffImmunPercent.Raw + raw;
        long flameImmun = stat.FlameDebuffImmunPercent.Raw + raw;
        long frostImmun = stat.FrostDebuffImmunPercent.Raw + raw;
        long electricImmun = stat.ElectricDebuffImmunPercent.Raw + raw;
        this.m_defenceValue3.text = ValueBlock.ToFloatString(raw) + "%\n" + ValueBlock.ToFloatString(poisoningImmun) + "%\n" + ValueBlock.ToFloatString(flameImmun) + "%\n" + ValueBlock.ToFloatString(frostImmun) + "%\n" + ValueBlock.ToFloatString(electricImmun) + "%";
        this.m_othersValue1.text = ValueBlock.ToFloatString(stat.IncGoldPercent.Raw) + "%";
        this.m_othersValue2.text = ValueBlock.ToFloatString(stat.IncExpPercent.Raw) + "%";
        // Levels above the configured max class level are shown as guardian levels. The number
        // shown is the excess, so a raw level 65 with a max of 60 displays "5" under the guardian
        // caption.
        if (target.Level > new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value))
        {
            this.m_levelDataLabel.text = (target.Level.RawValue - FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value).ToString();
            this.m_LevelTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuardianLevelText);
            this.m_levelBackground.SetData(target.Level);
        }
        else
        {
            this.m_levelDataLabel.text = target.Level.ToString();
            this.m_LevelTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LevelText);
            this.m_levelBackground.SetData(target.Level);
        }
        // -1 means no title, and then the label keeps the no-title text set by ResetAllData. An id
        // whose title is not found in MissionTable also shows that text.
        this.EquippedTitleid = target.EquippedTitle;
        if (target.EquippedTitle != -1)
        {
            TitleInfo title = MissionTable.GetTitle(target.EquippedTitle);
            if (title == null)
            {
                this.m_titleDataLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailNoTitle);
            }
            else
            {
                this.m_titleDataLabel.text = title.Name;
            }
        }
        // An empty rank name shows the no-rank text. The icon is only assigned when IconURL is
        // non-empty; otherwise the sprite stays null from ResetAllData.
        this.royalInfo = MissionTable.GetRoyalRankInfo(target.RoyalRank);
        if (string.IsNullOrEmpty(this.royalInfo.Name))
        {
            this.m_royalDataLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NoRoyalRank);
        }
        else
        {
            this.m_royalDataLabel.text = this.royalInfo.Name;
        }
        if (!string.IsNullOrEmpty(this.royalInfo.IconURL))
        {
            this.m_royalSprite.spriteName = this.royalInfo.IconURL;
        }
    }

    private void SetTransform(int kingdomstoneCount)
    {
    }

    /// <summary>
    /// Puts every value label back to a placeholder: "-" for the main numbers and royal rank, empty
    /// for the percent columns, and the no-title text for the title. It also clears both sprites.
    /// </summary>
    private void ResetAllData()
    {
        this.m_attackDataLabel.text = "-";
        this.m_deffenceDataLabel.text = "-";
        this.m_hpDataLabel.text = "-";
        this.m_titleDataLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailNoTitle);
        this.m_royalDataLabel.text = "-";
        this.m_offenceValue.text = string.Empty;
        this.m_defenceValue.text = string.Empty;
        this.m_resistanceValue.text = string.Empty;
        this.m_titleSprite.SetTextureName(null);
        this.m_royalSprite.spriteName = null;
    }

    /// <summary>
    /// Toggles the panel. When expanded it tweens the container back to the origin over 0.1s; when
    /// collapsed it tweens it to y = 462. The state is flipped before the fade call, so the dialog
    /// fades in on opening and out on closing.
    /// </summary>
    public void OnClickArrow()
    {
        if (this.m_characterInfoState)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(this.container, 0.1f, new Vector3(0f, 0f, 0f));
            tweenPosition.method = UITweener.Method.EaseInOut;
            this.m_detailShowButtonArrow.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        }
        else
        {
            TweenPosition tweenPosition = TweenPosition.Begin(this.container, 0.1f, new Vector3(0f, 462f, 0f));
            tweenPosition.method = UITweener.Method.EaseInOut;
            this.m_detailShowButtonArrow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        }
        this.m_characterInfoState = !this.m_characterInfoState;
        this.SetCharacterInfoAlpha(this.m_characterInfoState);
    }

    /// <summary>
    /// Fades detailInfoDialog over 0.2s. Setting from after Begin makes every fade start at the
    /// full opposite alpha instead of the current one, so toggling mid-fade jumps before animating.
    /// </summary>
    public void SetCharacterInfoAlpha(bool state)
    {
        if (state)
        {
            TweenAlpha tweenAlpha = TweenAlpha.Begin(this.detailInfoDialog, 0.2f, 1f);
            tweenAlpha.from = 0f;
        }
        else
        {
            TweenAlpha tweenAlpha = TweenAlpha.Begin(this.detailInfoDialog, 0.2f, 0f);
            tweenAlpha.from = 1f;
        }
    }

    /// <summary>
    /// Opens a tooltip for the title or royal rank label that was pressed. It does nothing while
    /// m_tooltip is still set, and ignores any other target.
    /// </summary>
    public void OnButtonPress(GameObject target)
    {
        if (target == this.m_titleDataLabel.gameObject)
        {
            if (this.m_tooltip != null)
            {
                return;
            }
            string text = string.Empty;
            UIContainer uiContainer = Engine.Instance.UIContainer;
            // The title tooltip text is chosen in three ways. A known title with an option id uses
            // that option's description, with newlines turned into spaces so it stays on one line.
            // A known title with option id -1 uses fixed text 1. No title, or an unknown title,
            // uses fixed text 2.
            if (this.EquippedTitleid != -1 && MissionTable.GetTitle(this.EquippedTitleid) != null)
            {
                int optionId = MissionTable.GetTitle(this.EquippedTitleid).OptionID;
                if (optionId != -1)
                {
                    OptionTableInfo info = OptionTable.GetInfo(new OptionTableID(OptionTableID.OptionCat.Item, optionId));
                    // An option id with no entry in OptionTable gives an empty tooltip text rather
                    // than skipping the tooltip.
                    text = ((info != null) ? info.GetDescAppendValue(true).Replace("\n", " ") : string.Empty);
                }
                else
                {
                    text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailEquippedTootip1);
                }
            }
            else
            {
                text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailEquippedTootip2);
            }
            // The tooltip is created with an offset from the label's position. It is then parented
            // to the label and its localPosition is reset, so its transform sits at the label's
            // own origin and follows the label.
            this.m_tooltip = uiContainer.CreateTooltipRenderer(text, (int)target.transform.position.x + 10, (int)target.transform.position.y + 80, false, false, 0f);
            this.m_tooltip.transform.parent = target.transform;
            this.m_tooltip.transform.localPosition = Vector3.zero;
        }
        else if (target == this.m_royalDataLabel.gameObject)
        {
            if (this.m_tooltip != null)
            {
                return;
            }
            string text = string.Empty;
            UIContainer uiContainer = Engine.Instance.UIContainer;
            // With no option entry for the rank, no tooltip is opened. Rank above 1 shows the
            // option description with its newlines kept; rank 1 or below shows the fixed
            // royal-rank text.
            OptionTableInfo info = OptionTable.GetInfo(new OptionTableID(OptionTableID.OptionCat.Item, this.royalInfo.OptionID));
            if (info == null)
            {
                return;
            }
            text = ((this.royalInfo.Rank > 1) ? info.GetDescAppendValue(false) : UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailRoyalRankTootip));
            this.m_tooltip = uiContainer.CreateTooltipRenderer(text, (int)target.transform.position.x + 10, (int)target.transform.position.y + 80, false, false, 0f);
            this.m_tooltip.transform.parent = target.transform;
            this.m_tooltip.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Closes the tooltip when either tooltip label is released. A release on any other object
    /// leaves it open.
    /// </summary>
    public void OnButtonRelease(GameObject target)
    {
        if (target == this.m_titleDataLabel.gameObject || target == this.m_royalDataLabel.gameObject)
        {
            if (this.m_tooltip == null)
            {
                return;
            }
            this.m_tooltip.DisposeDialog();
        }
    }

    /// <summary>
    /// Disposes any open tooltip so it does not stay on screen after this effect.
    /// </summary>
    protected void fadeOutEffect()
    {
        if (this.m_tooltip != null)
        {
            this.m_tooltip.DisposeDialog();
        }
    }
}
