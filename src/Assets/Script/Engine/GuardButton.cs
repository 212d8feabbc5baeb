/*
 * Drives guard input each frame. Holding the button starts guarding. A press within 0.12 s of the
 * last release, or while a move is requested, fires the mapped avoid skill instead. Releasing the
 * button, or a user-control halt, ends any guard and restarts the timer. Update must run every
 * frame so the timer advances and the halt is checked.
 */
namespace Assets.Script.Engine
{
    public class GuardButton : IActionButton
    {
        private int skillId { get { return Engine.Instance.Player.ButtonMapping.AvoidSkill; } }
        /// <summary>
        /// The window, in unscaled seconds after a release, in which a new press turns into the
        /// avoid skill instead of a guard.
        /// </summary>
        private const float ToleranceTime = .12f;
        private bool m_pressed;
        /// <summary>
        /// Starts equal to the window, and the check is strictly less-than, so the very first press
        /// guards.
        /// </summary>
        private float m_elapsedTime = ToleranceTime;

        public GuardButton()
        { }

        public void Update()
        {
            if (m_pressed)
            {
                OnButtonStay();
            }
            AvoidPress();

            // Unscaled time keeps the window the same length whatever the game's time scale.
            m_elapsedTime += Engine.Instance.UnscaledDeltaTime;
        }

        private void AvoidPress()
        {
            if (Engine.Instance.UserControlHalt.Halt)
            {
                ReleasePress();
            }
        }

        private void ReleasePress()
        {
            m_elapsedTime = 0;
            m_pressed = false;
            Engine.Instance.ButtonPressed = false;

            if (Engine.Instance.Player.IsGuarding)
            {
                Engine.Instance.Player.GuardEnd();
            }
        }

        private void OnButtonStay()
        {
            Launch();
        }

        public void OnButtonDown()
        {
            m_pressed = true;
            Engine.Instance.ButtonPressed = true;

            Launch();
        }

        private void Launch()
        {
            if (Engine.Instance.AttackButtonPressed)
            {
                return;
            }

            // Example: release at 0 s and press again at 0.1 s; since 0.1 < 0.12 the skill fires.
            // While the button is held, Launch reruns each frame, so the skill is requested every
            // frame until the timer passes 0.12 s, and from then on the guard starts.
            if (m_elapsedTime < ToleranceTime || Engine.Instance.MoveRequested)
            {
                Engine.Instance.Player.Skill(skillId, CombatButtonType.Guard);
            }
            else if (!Engine.Instance.Player.IsGuarding)
            {
                Engine.Instance.Player.GuardStart();
            }
        }

        public void OnButtonUp()
        {
            ReleasePress();
        }

        public void OnButtonDoubleClick()
        {
        }
    }
}
