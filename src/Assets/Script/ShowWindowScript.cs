/*
 * Turns an attached FactorialBloomScript on or off from Options.EnableBloom at start, and swaps
 * the material of an optional background MeshRenderer, ignoring the call when none is assigned.
 */
using UnityEngine;

namespace Assets.Script
{
    public class ShowWindowScript : MonoBehaviour
    {
        public MeshRenderer m_backgroundRenderer;

        private void Start()
        {
            FactorialBloomScript bloom = gameObject.GetComponent<FactorialBloomScript>();
            if (bloom != null)
                bloom.enabled = Options.EnableBloom;
        }

        public void SetBackgroundMaterial(Material backGroundMaterial)
        {
            if (m_backgroundRenderer != null)
            {
                m_backgroundRenderer.material = backGroundMaterial;
            }
        }
    }
}
