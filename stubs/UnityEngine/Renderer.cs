// Stand-in for the Unity engine: Renderer, what draws an object (nothing is drawn; the material is kept).
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		Material m_material;

		public bool enabled = true;

		/// <summary>A renderer always has a material: a blank one when none was given.</summary>
		public Material material
		{
			get
			{
				if ((object)m_material == null)
					m_material = new Material(Shader.Find("Standard"));
				return m_material;
			}
			set { m_material = value; }
		}

		/// <summary>The renderer's materials (one material here).</summary>
		public Material[] materials
		{
			get { return new Material[] { material }; }
		}

		public Material[] sharedMaterials
		{
			get { return materials; }
		}
	}
}
