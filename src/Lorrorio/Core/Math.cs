using UnityEngine;

namespace Lorrorio.Core
{
    public static class Math
    {
        /// <summary>
        /// Where the ray meets the plane of that normal lying at that distance from the origin
        /// (the points p with dot(normal, p) + distance = 0).
        /// </summary>
        public static Vector3 PointOnPlane(Ray ray, float distance, Vector3 normal)
        {
            float enter = -(Vector3.Dot(normal, ray.origin) + distance) / Vector3.Dot(normal, ray.direction);
            return ray.origin + ray.direction * enter;
        }
    }
}
