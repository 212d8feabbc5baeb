using UnityEngine;

namespace Assets.Script.Common.DecalMesh
{
	/// <summary>The decal meshes of the current stage (the ground that stains and shadows are laid on), from the stage's file.</summary>
	public static class DecalMeshManager
	{
		public static string StageFileName { get; private set; }
		public static string StageData { get; private set; }

		public static void Load(TextAsset file)
		{
			StageFileName = file.name;
			StageData = file.text;
		}

		public static void Clear()
		{
			StageFileName = null;
			StageData = null;
		}
	}
}
