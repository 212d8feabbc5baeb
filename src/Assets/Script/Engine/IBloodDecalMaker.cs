/*
 * Makes a blood decal mesh at a given position, rotation and radius, plus a Delete call.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	public interface IBloodDecalMaker
	{
		DecalMeshScript AddBloodDecal(Vector3 position, Quaternion rotation, float radius);

		void Delete();
	}
}
