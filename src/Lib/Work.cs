/*
 * Holds shared static scratch objects grouped by type, so callers can reuse values instead of
 * allocating new ones. The vector, color and quaternion fields are structs, so reading one into a
 * local copies it. Box, Circle and Capsule hold shared class instances that every user writes
 * through.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class Work
	{
		public class Vector2
		{
			/// <summary>
			/// Both start as (0,0). GetZero and GetOne rewrite the components before returning, so
			/// changes made through the public fields do not leak into their results.
			/// </summary>
			public static UnityEngine.Vector2 zero = new UnityEngine.Vector2();
			public static UnityEngine.Vector2 one = new UnityEngine.Vector2();
			public static UnityEngine.Vector2 work1 = new UnityEngine.Vector2();
			public static UnityEngine.Vector2 work2 = new UnityEngine.Vector2();
			public static UnityEngine.Vector2 work3 = new UnityEngine.Vector2();
			public static UnityEngine.Vector2 work4 = new UnityEngine.Vector2();

			public static UnityEngine.Vector2 GetZero()
			{
				zero.x = 0.0f;
				zero.y = 0.0f;
				return zero;
			}

			public static UnityEngine.Vector2 GetOne()
			{
				one.x = 1.0f;
				one.y = 1.0f;
				return one;
			}
		}

		public class Vector3
		{
			public static UnityEngine.Vector3 zero = new UnityEngine.Vector3();
			public static UnityEngine.Vector3 one = new UnityEngine.Vector3();
			public static UnityEngine.Vector3 work1 = new UnityEngine.Vector3();
			public static UnityEngine.Vector3 work2 = new UnityEngine.Vector3();
			public static UnityEngine.Vector3 work3 = new UnityEngine.Vector3();
			public static UnityEngine.Vector3 work4 = new UnityEngine.Vector3();

			public static UnityEngine.Vector3 GetZero()
			{
				zero.x = 0.0f;
				zero.y = 0.0f;
				zero.z = 0.0f;
				return zero;
			}

			public static UnityEngine.Vector3 GetOne()
			{
				one.x = 1.0f;
				one.y = 1.0f;
				one.z = 1.0f;
				return one;
			}
		}

		public class Vector4
		{
			public static UnityEngine.Vector4 work1 = new UnityEngine.Vector4();
		}

		public class Color4
		{
			public static Color work1 = new Color();
			public static Color work2 = new Color();
		}

		public class Quaternion
		{
			/// <summary>
			/// A default Quaternion is all zeros, not the identity, so GetIdentity assigns
			/// Quaternion.identity on each call.
			/// </summary>
			private static UnityEngine.Quaternion m_QtnIdentity= new UnityEngine.Quaternion();

			public static UnityEngine.Quaternion work1 = new UnityEngine.Quaternion();
			public static UnityEngine.Quaternion work2 = new UnityEngine.Quaternion();

			public static UnityEngine.Quaternion GetIdentity()
			{
				m_QtnIdentity = UnityEngine.Quaternion.identity;
				return m_QtnIdentity;
			}
		}
		
		public class Box
		{
			/// <summary>
			/// A single shared CBox; two callers using work1 at the same time overwrite each
			/// other's values.
			/// </summary>
			public static CBox work1 = new CBox();
			public static CBox work2 = new CBox();
		}
		
		public class Circle
		{
			public static CCircle work1 = new CCircle();
			public static CCircle work2 = new CCircle();
		}
		
		public class Capsule
		{
			public static CCapsule work1 = new CCapsule();
			public static CCapsule work2 = new CCapsule();
		}
	}
}
