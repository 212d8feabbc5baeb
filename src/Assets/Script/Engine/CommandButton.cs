/*
 * Launches the player's command skill when the HUD command button is pressed, but only if
 * CommandSkillManager reports the button enabled; release, double-click and Update do nothing.
 */
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
    public class CommandButton : IActionButton
    {
        public CommandButton(CombatHUDScene uiCombatScene)
        {
            // Sets the HUD command button's initial status when the button is created.
            uiCombatScene.SetButtonStatus(CombatButtonType.Command, false, string.Empty, 1.0f, false, 0);
        }

        public void Update()
        {
        }

        public void OnButtonDown()
        {
            if(!Engine.Instance.Player.CommandSkillManager.ButtonEnabled)
            {
                return;
            }

            Engine.Instance.Player.CommandSkillManager.Launch();
        }

        public void OnButtonUp()
        {
        }

        public void OnButtonDoubleClick()
        {
        }
    }
}
