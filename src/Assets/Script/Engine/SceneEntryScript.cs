/*
 * On Awake, initializes the engine through the assigned initializer and only then calls
 * TryDummyStarter.
 */
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;

namespace Assets.Script.Engine
{
	public class SceneEntryScript : MonoBehaviour
	{
		public EngineInitializerScript m_engineInitializer;

		void Awake()
		{
			m_engineInitializer.InitEngine();

			m_engineInitializer.TryDummyStarter();
		}
	}
}
