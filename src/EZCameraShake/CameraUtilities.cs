/*
 * Damps each Euler axis as an angle, so wraparound past 360 takes the short way, and multiplies
 * vectors component by component.
 */
using UnityEngine;

namespace EZCameraShake
{	
	public class CameraUtilities
	{
		public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{	
			Vector3 c;
			c.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
			c.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
			c.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);
			return c;
		}

		public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
		{
			// (1,2,3) times (4,5,6) gives (4,10,18); v is a struct copy, so the caller's vector is
			// unchanged.
			v.x *= w.x;
			v.y *= w.y;
			v.z *= w.z;
			return v;
		}
	}
}
