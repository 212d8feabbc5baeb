/*
 * Fades this object toward transparency while it blocks the line from the player to the camera,
 * and fades it back once the line is clear. Start collects the object's own colliders, loads the
 * see-through shader for m_shaderTarget and records the shader of every child renderer material.
 * Each LateUpdate casts a ray from the player's center toward the camera against the collider
 * bounds. On a hit, the materials switch to the see-through shader and their alpha property drops
 * toward m_seeThroughAlpha. When the line clears, alpha rises back to 1 and the recorded shaders
 * are put back.
 */
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class SeeThroughObjectScript : MonoBehaviour
    {
        public enum ShaderTarget
        {
            Object,
            CreatureFlexible2
        }

        /// <summary>
        /// Lowest alpha reached while the object blocks the view.
        /// </summary>
        public float m_seeThroughAlpha = 0.6f;
        private float m_alpha = 1.0f;
        /// <summary>
        /// Alpha change per second; fading from 1 to the default 0.6 takes 0.4 seconds.
        /// </summary>
        private const float m_fadeSpeed = 1.0f;

        public ShaderTarget m_shaderTarget;

        /// <summary>
        /// Loaded once per instance, for the shader type picked by that instance's m_shaderTarget.
        /// </summary>
        private Shader m_seeThroughShader;
        private Renderer[] m_renderers;
        /// <summary>
        /// Recorded in Materials enumeration order, which RestoreOriginalShaders relies on to match
        /// by index.
        /// </summary>
        private List<Shader> m_originalShaders;

		private Collider[] m_colliders;

        void Start()
        {
			m_colliders = gameObject.GetComponents<Collider>();

			GetSeethroughShader();

			m_renderers = gameObject.GetComponentsInChildren<Renderer>();

            BackupOriginalShaders();
        }

        private void GetSeethroughShader()
        {
            if (m_seeThroughShader != null)
                return;

            switch (m_shaderTarget)
            {
                case ShaderTarget.Object:
                    m_seeThroughShader = Shader.Find("RPG/Object/See though Object");
                    break;
                case ShaderTarget.CreatureFlexible2:
                    m_seeThroughShader = Shader.Find("RPG/Creature/Creature Flexible2 Seethrough");
                    break;
            }
        }

        private void BackupOriginalShaders()
        {
			m_originalShaders = new List<Shader>();

			foreach (Material m in Materials)
			{
				m_originalShaders.Add(m.shader);
			}
        }

        private void SetSeeThroughShader()
        {
			foreach (Material m in Materials)
			{
				// Checked before the swap because it reads the material's current shader name.
				bool shouldReEnableCutoff = ForceEnableCutoff(m);

				m.shader = m_seeThroughShader;

				// 강제로 키워드 복구시키는 코드
				if (shouldReEnableCutoff)
				{
					m.EnableKeyword("CUTOFF_ON");
				}
			}
		}

		private static bool ForceEnableCutoff(Material m)
		{
			// Matches the three named transparent object shaders whose materials get CUTOFF_ON
			// enabled after the swap.
			return m.shader.name == "RPG/Object/Object cutoff no branch(Transparent)"
			       || m.shader.name == "RPG/Object/Object Grass no branch(Transparent)"
			       || m.shader.name == "RPG/Object/Object Signal cutoff(Transparent)";
		}

		private void RestoreOriginalShaders()
        {
			int i = 0;

			foreach (Material m in Materials)
			{
				m.shader = m_originalShaders[i];

				i++;
			}
        }

		/// <summary>
		/// Renderer.materials returns each renderer's own material instances, so shader and alpha
		/// changes do not touch shared materials. Yields nothing before Start has filled
		/// m_renderers.
		/// </summary>
		private IEnumerable<Material> Materials
		{
			get
			{
				if (m_renderers == null)
				{
					yield break;
				}

				foreach (Renderer r in m_renderers)
				{
					foreach (Material m in r.materials)
					{
						yield return m;
					}
				}
			}
		}

		void LateUpdate()
        {
			if (m_colliders == null || m_colliders.Length == 0)
            {
	            return;
            }

			if (Util.IsNull(Engine.Instance.Player))
            {
	            return;
            }

            Vector3 dir = Engine.Instance.Camera.Position - Engine.Instance.Player.Center;

			// IntersectRay tests the axis-aligned bounds of each collider, not its exact shape.
			Ray ray = new Ray(Engine.Instance.Player.Center, dir);

	        // At 60 frames per second, delta is about 0.0167, so alpha falls from 1 to 0.6 in
	        // about 24 frames.
	        float delta = Engine.Instance.DeltaTime * m_fadeSpeed;

			bool intersected = CheckIntersectWithColliders(ray);

			if (intersected)
			{
				if (m_alpha > m_seeThroughAlpha)
				{
					// The shader swap happens only while alpha is still exactly 1, at the start of
					// a fade-out. A fade reversed midway keeps the see-through shader.
					if (m_alpha == 1.0f)
					{
						SetSeeThroughShader();
					}

					m_alpha = Mathf.Max(m_alpha - delta, m_seeThroughAlpha);

					ChangeControlAlpha(m_alpha);
				}
			}
			else
			{
				if (m_alpha < 1.0f)
				{
					m_alpha = Mathf.Min(m_alpha + delta, 1.0f);

					ChangeControlAlpha(m_alpha);

					// Mathf.Min makes alpha land exactly on 1, so the originals are restored once
					// per fade-in.
					if (m_alpha == 1.0f)
					{
						 RestoreOriginalShaders();
					}
				}
			}
		}

		private bool CheckIntersectWithColliders(Ray ray)
		{
			if (m_colliders == null || m_colliders.Length == 0)
			{
				return false;
			}

			foreach (Collider c in m_colliders)
			{
				if (c.bounds.IntersectRay(ray))
				{
					return true;
				}
			}

			return false;
		}

        private void ChangeControlAlpha( float curAlpha )
        {
			foreach (Material m in Materials)
			{
				m.SetFloat(ShaderProperties.SeeThroughlAlphaProperty, curAlpha);
			}
        }
    }
}
