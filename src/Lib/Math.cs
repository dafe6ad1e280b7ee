/*
 * Provides static 2D and 3D vector helpers in nested classes named Vector2 and Vector3. These
 * shadow the Unity types, so Unity's own types are written out in full. Most helpers write results
 * through ref parameters instead of returning new vectors. The angle helpers build on Normalize
 * and on dot and cross products, and the 3D angle and rotation helpers use only x and y.
 */
using System;
using UnityEngine;
using Work = Telvefen.Lib.Work;

namespace Telvefen.Lib
{
	public class Math
	{
		public class Vector2
		{
			/// <summary>
			/// Backing value for the Zero property; the getter returns a struct copy, so callers
			/// cannot change it.
			/// </summary>
			private static UnityEngine.Vector2 m_Zero = new UnityEngine.Vector2(0.0f, 0.0f);

			/// <summary>
			/// Shared scratch values; GetVectorAngleDegFromPos copies them into locals, so the
			/// statics themselves stay unchanged.
			/// </summary>
			public static UnityEngine.Vector2 m_LocalWork1 ;
			public static UnityEngine.Vector2 m_LocalWork2 ;
			public static UnityEngine.Vector2 m_LocalWork3 ;
			public static UnityEngine.Vector2 m_LocalWork4 ;

			/// <summary>
			/// Returns the z part of the 3D cross product; (1,0) with (0,1) gives 1, and swapping
			/// the arguments gives -1.
			/// </summary>
			public static float Cross(UnityEngine.Vector2 vec1, UnityEngine.Vector2 vec2)
			{
				return vec1.x * vec2.y - vec1.y * vec2.x;
			}

			public static void Normalize(ref UnityEngine.Vector2 vec)
			{
				float n = vec.magnitude;

				// A NaN or zero magnitude leaves the vector as it is, so a zero vector stays zero.
				if(!float.IsNaN(n) && n != 0.0f)
				{
					vec.x /= n;
					vec.y /= n;
				}
			}

			/// <summary>
			/// Writes the normalized source into vec_dst and leaves vec_src untouched, because
			/// vec_src is passed by value.
			/// </summary>
			public static void Normalize(ref UnityEngine.Vector2 vec_dst, UnityEngine.Vector2 vec_src)
			{
				float n = vec_src.magnitude;

				// When the magnitude is NaN or zero the source is copied unnormalized.
				if(!float.IsNaN(n) && n != 0.0f)
				{
					vec_dst.x = vec_src.x / n;
					vec_dst.y = vec_src.y / n;
				}
				else
				{
					vec_dst.x = vec_src.x;
					vec_dst.y = vec_src.y;
				}
			}

			//!< 
			public static void Rotate(ref UnityEngine.Vector2 vec, float rad)
			{
				// Saves the original x and y so the new x does not feed into the y formula;
				// rotating (1,0) by π/2 gives about (0,1).
				float tempx = vec.x;
				float tempy = vec.y;
				
				float sin = Mathf.Sin(rad);
				float cos = Mathf.Cos(rad);

				vec.x = tempx * cos - tempy * sin;
				vec.y = tempx * sin + tempy * cos;
			}

			//!< xp 
			public static float GetRadianRad(UnityEngine.Vector2 vec)
			{
				// Angle from the +x axis in the range -π to π; (0,1) gives π/2.
				return Mathf.Atan2(vec.y, vec.x);
			}

			//!< xp 
			public static float GetRadianDeg(UnityEngine.Vector2 vec)
			{
				return Utility.RadToDeg(Mathf.Atan2(vec.y, vec.x));
			}

			//!< Ö˜µÊpÊÚæ(Ê—¼˜) 
			public static float GetVectorAngleLightRad(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2)
			{
				// Unsigned angle from 0 to π, taken by Acos of the x-y dot product, so both inputs
				// should be unit length. A dot of exactly 0 returns float.MaxValue.
				float angle = float.MaxValue;

				float dot = v1.x * v2.x + v1.y * v2.y;

				if(dot != 0.0f)
				{
					angle = Mathf.Acos(dot);
				}

				return angle;
			}

			//!< Ö˜µÊpÊÚæ 
			public static float GetVectorAngleRad(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2)
			{
				// Signed angle from v1 to v2 via Atan2(cross, dot), with no need for unit length;
				// v1 (1,0) and v2 (0,1) give cross 1 and dot 0, so π/2.
				float angle = float.MaxValue;

				float dot = v1.x * v2.x + v1.y * v2.y;
				float cross = v1.x * v2.y - v1.y * v2.x;

				// Only a zero-length vector (dot and cross both 0) returns float.MaxValue.
				if(dot != 0.0f || cross != 0.0f)
				{
					angle = Mathf.Atan2(cross, dot);
				}

				return angle;
			}

			//!< Ö˜µÊpÊÚæx¼nÍU½@¶ÄÌÝÉ 
			//!< pos1ª3D(Vector3)…2D(Vector2)Ä½Ä½…½Ì2DÌÝÉªgpÂü
			public static float GetVectorAngleDegFromPos(UnityEngine.Vector3 pos1, UnityEngine.Vector3 pos2)
			{
				// Copies the x and y of both positions into Vector2 locals so the Vector2 overload
				// handles them; z is ignored.
				UnityEngine.Vector2		w1 = m_LocalWork3;
				UnityEngine.Vector2		w2 = m_LocalWork4;

				w1.x = pos1.x;
				w1.y = pos1.y;

				w2.x = pos2.x;
				w2.y = pos2.y;

				return GetVectorAngleDegFromPos(w1, w2);
			}

			//!< Ö˜µÊpÊÚæx¼nÍU½@¶ÄÌÝÉ 
			public static float GetVectorAngleDegFromPos(UnityEngine.Vector2 pos1, UnityEngine.Vector2 pos2)
			{
				float		deg;

				// Measures the direction from pos1 to pos2 against the +x axis; pos1 (0,0) and
				// pos2 (0,5) give v2 (0,1) and 90 degrees.
				UnityEngine.Vector2		v1 = m_LocalWork1;
				UnityEngine.Vector2		v2 = m_LocalWork2;
					
				v1.x = 1.0f;
				v1.y = 0.0f;

				v2.x = pos2.x - pos1.x;
				v2.y = pos2.y - pos1.y;
				Normalize(ref v2);

				// Truncated to whole degrees, so 45.9 becomes 45; equal positions give no angle, and
				// MaxValue goes into the int cast.
				deg = (int)Utility.RadToDeg(GetVectorAngleRad(v1, v2));

				return deg;
			}

			//!< ü²êÖæ«WOvµÄn_§[Ì•ûpæ¾µÜ·(nº§a) 
			public static void GetDirectionVector(
				ref UnityEngine.Vector2 dir, 
				UnityEngine.Vector2 v1, 
				UnityEngine.Vector2 v2)
			{
				// Unit vector pointing from v1 to v2; equal points give the zero vector.
				dir.x = v2.x - v1.x; 
				dir.y = v2.y - v1.y; 

				Normalize(ref dir);
			}
			
			//!< ü²êÖæ«WOvµÄn_§[Ì•ûpæ¾µÜ·(nº§a)½Ì 
			//!< nÍ3D(Vector3)…2D(Vector2)Ä½Ä½…½Ì2DªªlDÂîz 
			public static void GetDirectionVector(
				ref UnityEngine.Vector2 dir, 
				UnityEngine.Vector3 v1, 
				UnityEngine.Vector3 v2)
			{
				// Only x and y of the Vector3 points are used; the z difference never enters dir.
				dir.x = v2.x - v1.x; 
				dir.y = v2.y - v1.y; 

				Normalize(ref dir);
			}
			
			//!< 0Ü‘ç¡(Vector2.zero³ÆÌƒvpeB) 
			public static UnityEngine.Vector2 Zero
			{
				get { return m_Zero; }
			}
		}

		//!< 3Dx¬[^ì<Wp 
		public class Vector3
		{
			/// <summary>
			/// Backing value for the Vector3 Zero property, returned as a copy.
			/// </summary>
			private static UnityEngine.Vector3 m_Zero = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

			public static UnityEngine.Vector3 m_LocalWork1 = new UnityEngine.Vector3(0, 0, 0);
			public static UnityEngine.Vector3 m_LocalWork2 = new UnityEngine.Vector3(0, 0, 0);

			//!< íÌªÌß» 
			public static void Normalize(ref UnityEngine.Vector3 vec)
			{
				float n = vec.magnitude;

				if(!float.IsNaN(n) && n != 0.0f)
				{
					vec.x /= n;
					vec.y /= n;
					vec.z /= n;
				}
			}

			//!< íÌªÌß» 
			public static void Normalize(ref UnityEngine.Vector3 vec_dst, UnityEngine.Vector3 vec_src)
			{
				float n = vec_src.magnitude;

				if(!float.IsNaN(n) && n != 0.0f)
				{
					vec_dst.x = vec_src.x / n;
					vec_dst.y = vec_src.y / n;
					vec_dst.z = vec_src.z / n;
				}
				else
				{
					vec_dst.x = vec_src.x;
					vec_dst.y = vec_src.y;
					vec_dst.z = vec_src.z;
				}
			}

			//!< íÌ² */
			public static void Rotate(ref UnityEngine.Vector3 vec, float rad)
			{
				// Rotates only x and y about the z axis and leaves vec.z as it was.
				float tempx = vec.x;
				float tempy = vec.y;
				
				float sin = Mathf.Sin(rad);
				float cos = Mathf.Cos(rad);

				vec.x = tempx * cos - tempy * sin;
				vec.y = tempx * sin + tempy * cos;
			}

			//!< íÌâxÌæ¾ 
			public static float GetRadianRad(UnityEngine.Vector3 vec)
			{
				return Mathf.Atan2(vec.y, vec.x);
			}

			//!< íÌâxÌæ¾ 
			public static float GetRadianDeg(UnityEngine.Vector3 vec)
			{
				return Utility.RadToDeg(Mathf.Atan2(vec.y, vec.x));
			}

			//!< Ö˜µÊpÊÚæ(Ê—¼˜) */
			public static float GetVectorAngleLightRad(UnityEngine.Vector3 v1, UnityEngine.Vector3 v2)
			{
				float angle = float.MaxValue;

				float dot = v1.x * v2.x + v1.y * v2.y;

				if(dot != 0.0f)
				{
					angle = Mathf.Acos(dot);
				}

				return angle;
			}

			//!< Ö˜µÊpÊÚæ */
			public static float GetVectorAngleRad(UnityEngine.Vector3 v1, UnityEngine.Vector3 v2)
			{
				float angle = float.MaxValue;

				// As in the 2D version, this signed angle uses only the x and y components.
				float dot = v1.x * v2.x + v1.y * v2.y;
				float cross = v1.x * v2.y - v1.y * v2.x;

				if(dot != 0.0f || cross != 0.0f)
				{
					angle = Mathf.Atan2(cross, dot);
				}

				return angle;
			}
			//!< ü²êÖæ«WOvµÄn_§[Ì•ûpæ¾µÜ·(nº§a) */
			public static void GetDirectionVector(
				ref UnityEngine.Vector3 dir, 
				UnityEngine.Vector3 v1, 
				UnityEngine.Vector3 v2)
			{
				// All three components are used here, unlike the 2D overload that takes Vector3
				// points.
				dir.x = v2.x - v1.x; 
				dir.y = v2.y - v1.y; 
				dir.z = v2.z - v1.z; 

				Normalize(ref dir);
			}

			public static UnityEngine.Vector3 Zero
			{
				get { return m_Zero; }
			}
		}
	}
}
