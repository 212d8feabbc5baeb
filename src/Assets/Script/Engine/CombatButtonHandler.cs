/*
 * Builds one IActionButton per combat control and connects the HUD's press, release and item-1
 * callbacks to this handler. Press and release events are dispatched by CombatButtonType to the
 * matching button's OnButtonDown or OnButtonUp. Update forwards a tick to every button. Refresh
 * sends a release to the normal-attack and guard buttons without any input event. The item-1
 * button uses an HP potion through the inventory manager.
 */
using System;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class CombatButtonHandler
    {
        /// <summary>
        /// Buttons are created before the callbacks are registered, so a callback never finds an
        /// unset button field.
        /// </summary>
        public CombatButtonHandler(CombatHUDScene uiCombatScene)
        {
            CreateButtons(uiCombatScene);
            uiCombatScene.SetPressButtonAction(OnPress);
            uiCombatScene.SetReleaseButtonAction(OnRelease);
            uiCombatScene.SetItem1ButtonAction(OnItem1Clicked);
        }

        void CreateButtons(CombatHUDScene uiCombatScene)
        {
            m_normalAttackButton = new AttackButton();
            m_skillButton0 = new SkillButton(CombatButtonType.Skill1);
            m_skillButton1 = new SkillButton(CombatButtonType.Skill2);
            // The third skill slot is a NullButton; no case in OnPress or OnRelease routes to it,
            // and only Update reaches it.
            m_skillButton2 = new NullButton();
            m_guardButton = new GuardButton();
            // These three buttons receive the HUD; CommandButton, for one, sets its HUD status in
            // its own constructor.
            m_actionButton = new ActionButton(uiCombatScene);
            m_commandButton = new CommandButton(uiCombatScene);
            m_supportSkillButton = new SupportSkillButton(uiCombatScene);
        }

        private void OnItem1Clicked()
        {
            Engine.Instance.InventoryManager.UseHpPotion();
        }

        private void OnPress(CombatButtonType buttonType)
        {
            // Button types without a case here are ignored; OnRelease follows the same mapping.
            switch (buttonType)
            {
                case CombatButtonType.NormalAttack:
                    m_normalAttackButton.OnButtonDown();
                    break;
                case CombatButtonType.Action:
                    m_actionButton.OnButtonDown();
                    break;
                case CombatButtonType.Command:
                    m_commandButton.OnButtonDown();
                    break;
                case CombatButtonType.Guard:
                    m_guardButton.OnButtonDown();
                    break;
                case CombatButtonType.Skill1:
                    m_skillButton0.OnButtonDown();
                    break;
                case CombatButtonType.Skill2:
                    m_skillButton1.OnButtonDown();
                    break;
                case CombatButtonType.SupportSkill:
                    m_supportSkillButton.OnButtonDown();
                    break;
            }
        }

        private void OnRelease(CombatButtonType buttonType)
        {
            switch (buttonType)
            {
                case CombatButtonType.NormalAttack:
                    m_normalAttackButton.OnButtonUp();
                    break;
                case CombatButtonType.Action:
                    m_actionButton.OnButtonUp();
                    break;
                case CombatButtonType.Command:
                    m_commandButton.OnButtonUp();
                    break;
                case CombatButtonType.Guard:
                    m_guardButton.OnButtonUp();
                    break;
                case CombatButtonType.Skill1:
                    m_skillButton0.OnButtonUp();
                    break;
                case CombatButtonType.Skill2:
                    m_skillButton1.OnButtonUp();
                    break;
                case CombatButtonType.SupportSkill:
                    m_supportSkillButton.OnButtonUp();
                    break;
            }
        }

        public void Update()
        {
            m_normalAttackButton.Update();
            m_skillButton0.Update();
            m_skillButton1.Update();
            m_skillButton2.Update();
            m_guardButton.Update();
            m_actionButton.Update();
            m_commandButton.Update();
            m_supportSkillButton.Update();
        }

        /// <summary>
        /// Sends a release to the normal-attack and guard buttons as if they had been lifted; the
        /// other buttons are left as they are.
        /// </summary>
        public void Refresh()
        {
            m_normalAttackButton.OnButtonUp();
            m_guardButton.OnButtonUp();
        }

        IActionButton m_normalAttackButton;
        IActionButton m_skillButton0;
        IActionButton m_actionButton;
        IActionButton m_skillButton1;
        IActionButton m_skillButton2;
        IActionButton m_commandButton;
        IActionButton m_guardButton;
        IActionButton m_supportSkillButton;
    }
}
