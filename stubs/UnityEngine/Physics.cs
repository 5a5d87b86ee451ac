// Stand-in for Unity's physics queries (UnityEngine.Physics): rays against the enabled boxes of active objects.
// Not Unity's code; written from its caller in src/GamePlayManager.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		// Every box that the ray enters within its length, as in Unity: not a box that holds the origin.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Host.Colliders())
			{
				box.Bounds(out Vector3 min, out Vector3 max);
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				bool inside = true;
				float[][] axes = { new[] { origin.x, dir.x, min.x, max.x }, new[] { origin.y, dir.y, min.y, max.y } };
				foreach (float[] axis in axes)
				{
					inside &= axis[0] > axis[2] && axis[0] < axis[3];
					if (axis[1] == 0)
					{
						if (axis[0] < axis[2] || axis[0] > axis[3])
							exit = float.NegativeInfinity;
						continue;
					}
					float near = (axis[2] - axis[0]) / axis[1];
					float far = (axis[3] - axis[0]) / axis[1];
					enter = Math.Max(enter, Math.Min(near, far));
					exit = Math.Min(exit, Math.Max(near, far));
				}
				if (!inside && enter <= exit && enter >= 0 && enter <= maxDistance)
					hits.Add(new RaycastHit { collider = box, transform = box.transform, distance = enter });
			}
			return hits.ToArray();
		}
	}
}
