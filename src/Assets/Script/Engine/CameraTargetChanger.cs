/*
 Purpose: Changes camera target.
 
 Target changes are called by 'OnPlayerClick' and 'OnPartyMemberClick'.
 */

namespace Assets.Script.Engine {
	using ServerLibrary.Packets;
	public class CameraTargetChanger {
		/// <summary>
		/// Starts false, so clicks are ignored until SetEnabled(true) is called.
		/// </summary>
		bool m_enabled;
		public bool Enabled {
			get { return m_enabled; }
		}
		/// <summary>
		/// Subscribes to the combat HUD at construction, so the HUD scene must exist before this
		/// object is built. It never unsubscribes.
		/// </summary>
		public CameraTargetChanger() {
			var hudScene = Engine.Instance.UIContainer.CombatHUDScene;
			hudScene.OnPlayerClick += OnPlayerClick;
			hudScene.OnPartyMemberClick += OnPartyMemberClick;
		}
		/// <summary>
		/// Camera will be followed by your beloved player.
		/// </summary>
		public void OnPlayerClick() {
			if (!m_enabled)
				return;
			Engine.Instance.Camera.SetTarget(new CameraTarget(Engine.Instance.Player), false);
			Engine.Instance.UIContainer.KillNotice();

		}
		/// <summary>
		/// Camera will be followed by someone in your party.
		/// </summary>
		/// <param name="netID">NetID of the target.</param>
		void OnPartyMemberClick(NetID netID) {
			if (!m_enabled)
				return;

			CreatureScript creature = Engine.Instance.CreatureRepository.Get(netID);
			// The clicked member may not be in the creature repository; the camera then keeps its
			// current target.
			if (null == creature)
				return;

			Engine.Instance.Camera.SetTarget(new CameraTarget(creature), false);
			Engine.Instance.UIContainer.KillNotice();
		}
		public void SetEnabled(bool _enabled) {
			// The early return on no change stops a repeat SetEnabled(false) from resetting the
			// camera again.
			if (m_enabled == _enabled)
				return;

			m_enabled = _enabled;

			// Turning the feature off always puts the camera back on the player.
			if (!m_enabled) {
				Engine.Instance.Camera.SetTarget(new CameraTarget(Engine.Instance.Player), false);
			}
		}
	}
}
