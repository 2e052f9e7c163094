// Stand-in for the Unity engine: colliders, layers and physics queries; nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>"Default" is 0; every other name gets a layer of its own from 8 up.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = 7 + layers.Count;
			return layer;
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;

		/// <summary>How far a point lies from the collider; 0 on or inside it.</summary>
		internal abstract float Distance(Vector3 point);

		/// <summary>The fraction along the segment where it first enters the collider, or -1.</summary>
		internal abstract float Enter(Vector3 start, Vector3 end);
	}

	/// <summary>A sphere about its object's position, its radius scaled by the largest of the object's scales.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		float worldRadius
		{
			get
			{
				Vector3 s = transform.localScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override float Distance(Vector3 point) { return Mathf.Max(0, Vector3.Distance(point, transform.position) - worldRadius); }

		internal override float Enter(Vector3 start, Vector3 end)
		{
			Vector3 d = end - start, f = start - transform.position;
			float a = Dot(d, d), b = Dot(f, d), c = Dot(f, f) - worldRadius * worldRadius;
			if (c <= 0 || b * b - a * c < 0) return -1;
			float t = (-b - (float)Math.Sqrt(b * b - a * c)) / a;
			return t >= 0 && t <= 1 ? t : -1;
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	}

	/// <summary>An upright box about its object's position, as large as the object's scale.</summary>
	public class BoxCollider : Collider
	{
		internal override float Distance(Vector3 point)
		{
			Vector3 p = transform.position, h = transform.localScale * 0.5f;
			return Vector3.Distance(point, new Vector3(
				Mathf.Clamp(point.x, p.x - h.x, p.x + h.x), Mathf.Clamp(point.y, p.y - h.y, p.y + h.y), Mathf.Clamp(point.z, p.z - h.z, p.z + h.z)));
		}

		/// <summary>A segment that starts on or inside the box does not enter it.</summary>
		internal override float Enter(Vector3 start, Vector3 end)
		{
			if (Distance(start) <= 0.0001f) return -1;
			Vector3 p = transform.position, h = transform.localScale * 0.5f;
			float near = 0, far = 1;
			float[] s = { start.x, start.y, start.z }, d = { end.x - start.x, end.y - start.y, end.z - start.z };
			float[] low = { p.x - h.x, p.y - h.y, p.z - h.z }, high = { p.x + h.x, p.y + h.y, p.z + h.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (s[i] < low[i] || s[i] > high[i]) return -1;
					continue;
				}
				float t1 = (low[i] - s[i]) / d[i], t2 = (high[i] - s[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject g in GameObject.Live())
				if ((layerMask >> g.layer & 1) != 0)
					foreach (Component c in g.components)
						if (c is Collider) yield return (Collider)c;
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		/// <summary>The nearest point where the segment enters a collider on one of the mask's layers.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = 2;
			foreach (Collider c in Colliders(layerMask))
			{
				float t = c.Enter(start, end);
				if (t >= 0 && t < nearest) nearest = t;
			}
			if (nearest > 1) return false;
			hitInfo.point = Vector3.Lerp(start, end, nearest);
			return true;
		}

		/// <summary>The colliders on the mask's layers that touch the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (c.Distance(position) <= radius) found.Add(c);
			return found.ToArray();
		}
	}
}
