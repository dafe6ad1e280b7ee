/*
 * Static 2D hit tests on the XY plane: point in box or circle, box against box, segment against
 * segment, circle against capsule, and multi-shape CCollisionData sets. For CCollisionData, only
 * Box pairs and Line pairs can hit, and every other type combination falls through to false.
 * Screen tests compare against the application-resolution box from CSystem. Several methods write
 * into the static s_WorkV_Box and s_WorkVec2_3, which each call overwrites.
 */
using UnityEngine;

namespace Telvefen.Lib{
	/// <summary>
	/// 当たり判定<br />
	/// ※2Dは全てXY平面とし、Zは考慮しない
	/// </summary>
	public class Collision{
		static        Vector2         s_WorkVec2_3        = new Vector2();
		static        CBox            s_WorkV_Box         = new CBox();
		#region ◆Pointとboxの判定
		public static bool Check( Vector2 pos, CBox box ){
			return IsOnArea2D( pos, box );
		}
		/// <summary>
		/// Edges count as inside, so a point exactly at x or x+w returns true.
		/// </summary>
		public static bool IsOnArea2D( Vector2 pos, CBox box ){
			if( pos.x < box.x )                     return false;
			if( pos.x > box.x + box.w )             return false;
			if( pos.y < box.y )                     return false;
			if( pos.y > box.y + box.h )             return false;
			return true;
		}
		/// <summary>
		/// 中心位置からbox.xにはwが、box.yにはhがそれぞれ等分配置されていると仮定
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="box"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static bool IsOnArea2D( Vector2 pos, CBox box, float scale ){
			// Scales the box about its center. For example, x=10, w=20 and scale 2 give w=40 and
			// x=10-(40-20)*0.5=0, so the span 0..40 keeps its center at 20.
			float w = box.w*scale;
			float h = box.h*scale;
			float x = box.x - (w-box.w)*0.5f;
			float y = box.y - (h-box.h)*0.5f;
			if( pos.x < x )                     return false;
			if( pos.x > x + w )                 return false;
			if( pos.y < y )                     return false;
			if( pos.y > y + h )                 return false;
			return true;
		}
		public static bool IsOnArea2D( Vector3 pos, CBox box ){
			if( pos.x < box.x )                     return false;
			if( pos.x > box.x + box.w )             return false;
			if( pos.y < box.y )                     return false;
			if( pos.y > box.y + box.h )             return false;
			return true;
		}
		public static bool IsOnScreen( Vector2 pos )            { return IsOnArea2D( pos, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) ); }
		public static bool IsOnScreen( Vector3 pos )            { return IsOnArea2D( pos, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) ); }
		/// <summary>
		/// Uses the box-box overload, where boxes that only touch at an edge do not count as on
		/// screen.
		/// </summary>
		public static bool IsOnScreen( CBox box )               { return IsOnArea2D( box, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) ); }

		/// <summary>
		/// The corners become a box in the shared s_WorkV_Box with width x2-x1 and height y2-y1, so
		/// (x2,y2) is expected to lie right of and below (x1,y1).
		/// </summary>
		public static bool IsOnScreen( float x1, float y1, float x2, float y2 ){
			s_WorkV_Box.x = x1;
			s_WorkV_Box.y = y1;
			s_WorkV_Box.w = x2-x1;
			s_WorkV_Box.h = y2-y1;
			return IsOnArea2D( s_WorkV_Box, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) );
		}
		public static bool IsOnScreen( CBox scrbox, float x1, float y1, float x2, float y2 ){
			s_WorkV_Box.x = x1;
			s_WorkV_Box.y = y1;
			s_WorkV_Box.w = x2-x1;
			s_WorkV_Box.h = y2-y1;
			return IsOnArea2D( s_WorkV_Box, scrbox );
		}
		public static bool IsOnScreen( CBox box, Vector2 offset ){
			// The offset is added to s_WorkV_Box rather than to box itself.
			s_WorkV_Box.Copy( box );
			s_WorkV_Box.x += offset.x;
			s_WorkV_Box.y += offset.y;
			return IsOnArea2D( s_WorkV_Box, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) );
		}
		public static bool IsOnScreen( CBox box, Vector3 offset ){
			s_WorkV_Box.Copy( box );
			s_WorkV_Box.x += offset.x;
			s_WorkV_Box.y += offset.y;
			return IsOnArea2D( s_WorkV_Box, CSystem.GetInstance().GetScreenBox( ResolutionType.Application ) );
		}
		#endregion


		#region ◆Pointとcircleの判定
		/// <summary>
		/// Compares squared distance with squared radius, so no square root is needed; a point on
		/// the rim counts. Example: center (0,0), r=5, point (3,4) gives 9+16=25 &lt;= 25, so true.
		/// </summary>
		public static bool Check( Vector2 pos, CCircle circle ){
			float x = pos.x-circle.x;
			float y = pos.y-circle.y;
			float dst = x*x + y*y;
			float r = circle.r*circle.r;
			if( dst <= r )  return true;
			return false;
		}
		#endregion


		#region ◆輪郭線で判定
		/// <summary>
		/// This overload scans the whole m_Box array, while the Vector3 overload stops at m_Num;
		/// Circle and Capsule sets return false.
		/// </summary>
		public static bool Check( Vector2 pos, CCollisionData cd ){
			switch( cd.m_Type ){
			case CCollisionData.Type.Box:
				for( int i=0; i<cd.m_Box.Length; i++ ){
					if( pos.x < cd.m_Box[i].x )                              continue;
					if( pos.x > cd.m_Box[i].x + cd.m_Box[i].w )              continue;
					if( pos.y < cd.m_Box[i].y )                              continue;
					if( pos.y > cd.m_Box[i].y + cd.m_Box[i].h )              continue;
					return true;
				}
				break;
			case CCollisionData.Type.Circle:        break;
			case CCollisionData.Type.Capsule:       break;
			}
			return false;
		}
		/// <summary>
		/// Returns true at the first of the first m_Num boxes that contains the point, edges
		/// included.
		/// </summary>
		public static bool Check( Vector3 pos, CCollisionData cd ){
			switch( cd.m_Type ){
			case CCollisionData.Type.Box:
				for( int i=0; i<cd.m_Num; i++ ){
					if( pos.x < cd.m_Box[i].x )                              continue;
					if( pos.x > cd.m_Box[i].x + cd.m_Box[i].w )              continue;
					if( pos.y < cd.m_Box[i].y )                              continue;
					if( pos.y > cd.m_Box[i].y + cd.m_Box[i].h )              continue;
					return true;
				}
				break;
			case CCollisionData.Type.Circle:        break;
			case CCollisionData.Type.Capsule:       break;
			}
			return false;
		}
		/// <summary>
		/// Overlap is strict: box0 spanning x 0..10 and box1 starting at x=10 return false.
		/// </summary>
		public static bool IsOnArea2D( CBox box0, CBox box1 ){
			if( box0.x + box0.w <= box1.x ) return false;
			if( box0.x >= box1.x + box1.w ) return false;
			if( box0.y + box0.h <= box1.y ) return false;
			if( box0.y >= box1.y + box1.h ) return false;
			return true;
		}
		/// <summary>
		/// Returns true as soon as any box of cd0 overlaps any box of cd1; only Box against Box is
		/// tested.
		/// </summary>
		public static bool Check( CCollisionData cd0, CCollisionData cd1 ){
			switch( cd0.m_Type ){
			case CCollisionData.Type.Box:
				switch( cd1.m_Type ){
				case CCollisionData.Type.Box:
					for( int i=0; i<cd0.m_Num; i++ ){
						for( int j=0; j<cd1.m_Num; j++ ){
							if( cd0.m_Box[i].x >= cd1.m_Box[j].x + cd1.m_Box[j].w )        continue;
							if( cd0.m_Box[i].y >= cd1.m_Box[j].y + cd1.m_Box[j].h )        continue;
							if( cd0.m_Box[i].x + cd0.m_Box[i].w <= cd1.m_Box[j].x )        continue;
							if( cd0.m_Box[i].y + cd0.m_Box[i].h <= cd1.m_Box[j].y )        continue;
							return true;
						}
					}
					break;
				case CCollisionData.Type.Circle:        break;
				case CCollisionData.Type.Capsule:       break;
				}
				break;
			case CCollisionData.Type.Circle:        break;
			case CCollisionData.Type.Capsule:       break;
			}
			return false;
		}
		/// <summary>
		/// rColPos is zeroed first, so a miss reports (0,0); its z is left unchanged.
		/// </summary>
		public static bool Check( ref Vector3 rColPos, CBox box0, CBox box1 ){
			rColPos.x = 0.0f;
			rColPos.y = 0.0f;
			if( box0.x >= box1.x + box1.w ) return false;
			if( box0.y >= box1.y + box1.h ) return false;
			if( box0.x + box0.w <= box1.x ) return false;
			if( box0.y + box0.h <= box1.y ) return false;
			// The overlap runs from the later near edge to the nearer far edge, also when one box
			// contains the other on an axis.
			float l = Mathf.Max( box0.x, box1.x );
			float r = Mathf.Min( box0.x + box0.w, box1.x + box1.w );
			float u = Mathf.Max( box0.y, box1.y );
			float d = Mathf.Min( box0.y + box0.h, box1.y + box1.h );
			// Example: box0 spanning x 0..10 and box1 spanning x 6..20 give l=6 and r=10, so the
			// reported x is 8.
			rColPos.x = l + (r-l)*0.5f;
			rColPos.y = u + (d-u)*0.5f;
			return true;
		}
		public static bool CheckLineLine( ref Vector3 rColPos, CLine line1, CLine line2 ){
			rColPos.x = 0.0f;
			rColPos.y = 0.0f;
			Vector2 v1 = new Vector2();
			v1.x = line1.x1 - line1.x0;
			v1.y = line1.y1 - line1.y0;
			Vector2 v2 = new Vector2();
			v2.x = line2.x1 - line2.x0;
			v2.y = line2.y1 - line2.y0;
			// A zero cross product means the segments are parallel or one has zero length; then no
			// hit is reported, even for collinear segments that overlap.
			float v1xv2 = Math.Vector2.Cross( v1, v2 );     // v1 ✕ v2
			if( v1xv2 == 0.0f ){
				return false;
			}
			Vector2 v3 = s_WorkVec2_3;
			v3.x = (line2.x0 - line1.x0);
			v3.y = (line2.y0 - line1.y0);
			float v3xv1 = Math.Vector2.Cross( v3, v1 );     // v3 ✕ v1
			float v3xv2 = Math.Vector2.Cross( v3, v2 );     // v3 ✕ v2
			// With Cross as the 2D cross product, t1 and t2 are where the crossing lies along
			// line1 and line2, 0 at the start point and 1 at the end point.
			float t1 = v3xv2 / v1xv2;
			float t2 = v3xv1 / v1xv2;
			// The 1e-5 margin lets a crossing just past an endpoint count, so segments meeting end
			// to end are not missed through rounding.
			if( t1+1.0e-5f < 0.0f || t1-1.0e-5f > 1.0f
			 || t2+1.0e-5f < 0.0f || t2-1.0e-5f > 1.0f ){
				return false;
			}
			// t1 is clamped so the reported point stays on line1; t2 is not needed after the range
			// test.
			if( t1 < 0.0f )         t1 = 0.0f;
			else if( t1 > 1.0f )    t1 = 1.0f;
			rColPos.x = line1.x0 + (line1.x1 - line1.x0) * t1;
			rColPos.y = line1.y0 + (line1.y1 - line1.y0) * t1;
			return true;
		}
		/// <summary>
		/// Uses only the first box of cd1 that overlaps box0, with strict comparisons so edge
		/// contact is no hit. rColPos receives per-axis overlap depths, not a position. Example:
		/// box0 spanning x 0..10 and box1 spanning x 8..20 give box0.x &lt; box1.x, so pushX = 10-8
		/// = 2.
		/// </summary>
		public static bool Check( ref Vector3 rColPos, CBox box0, CCollisionData cd1 ){
			rColPos.x = 0.0f;
			rColPos.y = 0.0f;
			switch( cd1.m_Type ){
			case CCollisionData.Type.Invalid:       break;
			case CCollisionData.Type.Box:
				for( int i=0; i<cd1.m_Num; i++ ){
					CBox box1 = cd1.m_Box[i];
					if( box0.x < box1.x + box1.w &&
						box0.y < box1.y + box1.h &&
						box0.x + box0.w > box1.x &&
						box0.y + box0.h > box1.y ){
						float pushX;
						if( box0.x < box1.x ){
							pushX = (box0.x + box0.w) - box1.x;             // 左
						}else{
							pushX = (box1.x + box1.w) - box0.x;             // 右
						}
						float pushY;
						if( box0.y < box1.y ){
							pushY = (box0.y + box0.h) - box1.y;             // 上
						}else{
							pushY = (box1.y + box1.h) - box0.y;             // 下
						}
						rColPos.x = pushX;
						rColPos.y = pushY;
						return true;
					}
				}
				break;
			case CCollisionData.Type.Circle:        break;
			case CCollisionData.Type.Capsule:       break;
			}
			return false;
		}
		/// <summary>
		/// Box pairs report the center of the first overlap found, as in the two-box overload. Line
		/// pairs read segments from m_Capsule and report the first crossing from CheckLineLine,
		/// which zeroes rColPos on each test. If no Box pair overlaps, or for any other type
		/// combination, rColPos is left as passed in.
		/// </summary>
		public static bool Check( ref Vector3 rColPos, CCollisionData cd1, CCollisionData cd2 ){
			switch( cd1.m_Type ){
			case CCollisionData.Type.Box:
				switch( cd2.m_Type ){
				case CCollisionData.Type.Invalid:       break;
				case CCollisionData.Type.Box:
					for( int i=0; i<cd1.m_Num; i++ ){
						CBox box = cd1.m_Box[i];
						for( int j=0; j<cd2.m_Num; j++ ){
							CBox box2 = cd2.m_Box[j];
							if( box.x < box2.x + box2.w &&
								box.y < box2.y + box2.h &&
								box.x + box.w > box2.x &&
								box.y + box.h > box2.y ){
								float l = Mathf.Max( box.x, box2.x );
								float r = Mathf.Min( box.x + box.w, box2.x + box2.w );
								float u = Mathf.Max( box.y, box2.y );
								float d = Mathf.Min( box.y + box.h, box2.y + box2.h );
								rColPos.x = l + (r-l)*0.5f;
								rColPos.y = u + (d-u)*0.5f;
								return true;
							}
						}
					}
					break;
				case CCollisionData.Type.Circle:        break;
				case CCollisionData.Type.Capsule:       break;
				}
				break;
			case CCollisionData.Type.Circle:        break;
			case CCollisionData.Type.Line:
				switch( cd2.m_Type ){
				case CCollisionData.Type.Invalid:       break;
				case CCollisionData.Type.Box:           break;
				case CCollisionData.Type.Circle:        break;
				case CCollisionData.Type.Line:
					for( int i=0; i<cd1.m_Num; i++ ){
						CLine line1 = cd1.m_Capsule[i];
						for( int j=0; j<cd2.m_Num; j++ ){
							CLine line2 = cd2.m_Capsule[j];
							if( CheckLineLine( ref rColPos, line1, line2 ) ){
								return true;
							}
						}
					}
					break;
				case CCollisionData.Type.Capsule:       break;
				}
				break;
			case CCollisionData.Type.Capsule:       break;
			}
			return false;
		}
		#endregion


		#region ◆その他
		/// <summary>
		/// The capsule is a segment of total width thick, so the hit radius is the circle radius
		/// plus half the thickness. Both end points are tested as circles first, then the closest
		/// point on the segment.
		/// </summary>
		public static bool Check( CCircle cir, CCapsule cap ){
			float s;
			Vector2 n = Work.Vector2.work1;     // 線分の方向
			Vector2 ec = new Vector2();
			Vector2 v1 = new Vector2();
			Vector2 w = new Vector2();
			n.x = cap.x1 - cap.x0;
			n.y = cap.y1 - cap.y0;
			s = n.sqrMagnitude;
			if( s == 0.0f ) return false;               // 直線の開始地点と終了地点が同じならfalse
			float radius = cir.r + cap.thick*0.5f;      // 衝突判定用の円の半径
			float r = radius*radius;                    // 衝突判定用の円の半径の二乗
			ec.x = cir.x - cap.x0;
			ec.y = cir.y - cap.y0;
			if( ec.sqrMagnitude <= r ) return true;

			v1.x = cir.x - cap.x1;
			v1.y = cir.y - cap.y1;
			if( v1.sqrMagnitude <= r ) return true;
			float dot = Vector2.Dot( ec, n );       // 内積
			// theta is the circle center's projection onto the segment, 0 at (x0,y0) and 1 at
			// (x1,y1). Example: segment (0,0)-(10,0) and center (4,3) give dot=40, s=100 and
			// theta=0.4, so the nearest point is (4,0) at squared distance 9.
			float theta = dot/s;
			// Outside 0..1 the nearest point is an end point, which was already tested above, so
			// false is final.
			if( theta < 0.0f || theta > 1.0f ) return false;

			// 最近接点
			w.x = cir.x - (cap.x0 + n.x*theta);
			w.y = cir.y - (cap.y0 + n.y*theta);
			if( w.sqrMagnitude <= r ) return true;

			return false;
		}
		#endregion
	}
}
