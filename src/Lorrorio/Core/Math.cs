using UnityEngine;

namespace Lorrorio.Core
{
	/// <summary>
	/// Geometry helpers.
	/// </summary>
	public static class Math
	{
		/// <summary>
		/// Where the ray meets the plane that faces along normal and lies distance ahead of the ray's
		/// origin (measured against the normal).
		/// </summary>
		public static Vector3 PointOnPlane(Ray ray, float distance, Vector3 normal)
		{
			float along = Vector3.Dot(ray.direction, -normal);
			return ray.origin + ray.direction * (distance / along);
		}
	}
}
