// Stand-in for the Unity engine: LayerMask; Unity's built-in layers keep their numbers, the
// project's own layers get the free numbers from 8 up in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		/// <summary>-1 once the 32 layers are used up, as for an unknown name in Unity.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (s_layers.TryGetValue(layerName, out layer))
				return layer;
			layer = s_layers.Count + 3;
			if (layer > 31)
				return -1;
			s_layers[layerName] = layer;
			return layer;
		}
	}
}
