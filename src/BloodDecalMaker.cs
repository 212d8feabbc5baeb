using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Blood stains left where creatures fall: each a decal that fades after LifeTime seconds; the
/// newest MaxDecals are kept, an older one gives way.
/// </summary>
public class BloodDecalMaker : IBloodDecalMaker
{
	public const int MaxDecals = 32;
	public const float LifeTime = 10f;

	private readonly Queue<DecalMeshScript> m_decals = new Queue<DecalMeshScript>();

	public DecalMeshScript AddBloodDecal(Vector3 position, Quaternion rotation, float radius)
	{
		while (m_decals.Count >= MaxDecals)
		{
			DecalMeshScript old = m_decals.Dequeue();
			if (old != null)
			{
				Object.Destroy(old.gameObject);
			}
		}
		GameObject gameObject = new GameObject("BloodDecal");
		gameObject.transform.position = position;
		gameObject.transform.rotation = rotation;
		DecalMeshScript decal = gameObject.AddComponent<DecalMeshScript>();
		decal.Radius = radius;
		decal.m_lifeTime = LifeTime;
		m_decals.Enqueue(decal);
		return decal;
	}

	public void Delete()
	{
		foreach (DecalMeshScript decal in m_decals)
		{
			if (decal != null)
			{
				Object.Destroy(decal.gameObject);
			}
		}
		m_decals.Clear();
	}
}
