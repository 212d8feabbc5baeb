// Stand-in for the Unity engine: the physics step's trigger messages (no other physics runs).
// Internal. Once a frame, after FixedUpdate, each enabled collider of an active live object that
// is a trigger is tested against every other such collider of another object: spheres and
// capsules by their radius around a point or segment, boxes as the axis-aligned box of their
// bounds, other colliders as a point. A pair that overlaps gets OnTriggerEnter(other) on its
// first step, OnTriggerStay(other) on the next ones and OnTriggerExit(other) once it no longer
// overlaps, sent to every script on both objects. A pair whose collider is disabled, deactivated
// or destroyed is forgotten without OnTriggerExit. Layers all meet (the code sets up no layer
// matrix) and no Rigidbody is needed. Nothing is done while no trigger collider exists.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsTriggers
	{
		/// <summary>Every collider made (Collider's constructor adds it); assets and destroyed ones are dropped by the step.</summary>
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		static Dictionary<long, KeyValuePair<Collider, Collider>> s_touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		/// <summary>A point or segment (a to b) with a radius around it, or an axis-aligned box (a min, b max).</summary>
		struct Shape
		{
			public Vector3 a;
			public Vector3 b;
			public float radius;
			public bool box;

			public Vector3 Closest(Vector3 p)
			{
				if (box)
					return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
				Vector3 d = b - a;
				float length = Dot(d, d);
				return length < 1e-10f ? a : a + d * Mathf.Clamp01(Dot(p - a, d) / length);
			}
		}

		static float Dot(Vector3 u, Vector3 v)
		{
			return u.x * v.x + u.y * v.y + u.z * v.z;
		}

		static bool Usable(Collider c)
		{
			return !c.m_destroyed && c.enabled && c.m_gameObject.IsLive && c.m_gameObject.activeInHierarchy;
		}

		internal static void Step()
		{
			s_colliders.RemoveAll(c => c.m_destroyed || (object)c.m_gameObject == null || c.m_gameObject.m_isAsset);
			List<Collider> live = s_colliders.FindAll(Usable);
			if (s_touching.Count == 0 && !live.Exists(c => c.isTrigger))
				return;

			Shape[] shapes = live.ConvertAll(ShapeOf).ToArray();
			var touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
			{
				if (!live[i].isTrigger)
					continue;
				for (int j = 0; j < live.Count; j++)
				{
					if (j == i || (live[j].isTrigger && j < i) || live[j].m_gameObject == live[i].m_gameObject || !Overlap(shapes[i], shapes[j]))
						continue;
					Collider first = live[i].m_instanceId < live[j].m_instanceId ? live[i] : live[j];
					Collider second = first == live[i] ? live[j] : live[i];
					touching[((long)first.m_instanceId << 32) | (uint)second.m_instanceId] = new KeyValuePair<Collider, Collider>(first, second);
				}
			}

			Dictionary<long, KeyValuePair<Collider, Collider>> before = s_touching;
			s_touching = touching;
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching)
				Tell(pair.Value.Key, pair.Value.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in before)
				if (!touching.ContainsKey(pair.Key))
					Tell(pair.Value.Key, pair.Value.Value, "OnTriggerExit");
		}

		static Shape ShapeOf(Collider c)
		{
			Transform t = c.transform;
			Vector3 position = t.position, s = t.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			SphereCollider sphere = c as SphereCollider;
			if (sphere != null)
				return new Shape { a = position, b = position, radius = sphere.radius * scale };
			CapsuleCollider capsule = c as CapsuleCollider;
			if (capsule != null)
			{
				Vector3 axis = capsule.direction == 0 ? Vector3.right : capsule.direction == 2 ? Vector3.forward : Vector3.up;
				float radius = capsule.radius * scale;
				Vector3 half = t.rotation * axis * Mathf.Max(0f, capsule.height * 0.5f * scale - radius);
				return new Shape { a = position - half, b = position + half, radius = radius };
			}
			Bounds bounds = c.bounds;
			return new Shape { a = bounds.min, b = bounds.max, box = true };
		}

		/// <summary>Projects back and forth between the two cores to their nearest points (both are convex).</summary>
		static bool Overlap(Shape x, Shape y)
		{
			Vector3 p = (x.a + x.b) * 0.5f, q = y.Closest(p);
			for (int i = 0; i < 8; i++)
			{
				p = x.Closest(q);
				q = y.Closest(p);
			}
			float reach = x.radius + y.radius;
			return (p - q).sqrMagnitude <= reach * reach;
		}

		static void Tell(Collider a, Collider b, string message)
		{
			if (!Usable(a) || !Usable(b))
				return;
			Send(a, b, message);
			if (Usable(a) && Usable(b))
				Send(b, a, message);
		}

		static void Send(Collider self, Collider other, string message)
		{
			foreach (Component c in self.m_gameObject.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					EngineLoop.Send((MonoBehaviour)c, message, other);
		}

		internal static void Reset()
		{
			s_colliders.Clear();
			s_touching.Clear();
		}
	}
}
