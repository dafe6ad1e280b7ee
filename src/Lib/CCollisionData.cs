/*
 * Stores the collision shapes of one object as fixed arrays of boxes, circles and capsules, sized
 * when it is constructed. m_Type chooses which array is in use and m_Num how many leading entries
 * count. CreateBoundingBox folds those entries into the axis-aligned m_BoudingBox. Clear resets
 * type, count and owner but keeps the arrays so the instance can be filled again. Dispose drops
 * the arrays.
 */
namespace Telvefen.Lib {
	using System;
	using UnityEngine;

	public class CCollisionData : System.IDisposable {
		public enum Type {
			Invalid = -1,
			Box,
			Circle,
			Line,
			Capsule,
			Num,
		};
		
		/// <summary>
		/// The number of leading entries of the array chosen by m_Type that are in use. It must not
		/// exceed that array's length.
		/// </summary>
		public int m_Num;
		public CBox[] m_Box;
		public CCircle[] m_Circle;
		public CCapsule[] m_Capsule;
		public CBox m_BoudingBox;
		public CObject m_Object;
		public Type m_Type = Type.Invalid;
		
		/// <summary>
		/// A count of zero or less leaves that array null, so m_Type must not later select it with
		/// m_Num above zero.
		/// </summary>
		public CCollisionData(int num_box, int num_circle, int num_capsule)
		{
			if (num_box > 0) {
				m_Box = new CBox[num_box];
				for (int i = 0; i < m_Box.Length; i++) {
					m_Box[i] = new CBox();
				}
			}
			if (num_circle > 0) {
				m_Circle = new CCircle[num_circle];
				for (int i = 0; i < m_Circle.Length; i++) {
					m_Circle[i] = new CCircle();
				}
			}
			if (num_capsule > 0) {
				m_Capsule = new CCapsule[num_capsule];
				for (int i = 0; i < m_Capsule.Length; i++) {
					m_Capsule[i] = new CCapsule();
				}
			}
			m_BoudingBox = new CBox();
		}
		
		/// <summary>
		/// Drops references only; the shape objects themselves have no clean-up step called here.
		/// </summary>
		public void Dispose() {
			if (m_Box != null) {
				for (int i = 0; i < m_Box.Length; i++) {
					m_Box[i] = null;
				}
				m_Box = null;
			}
			if (m_Circle != null) {
				for (int i = 0; i < m_Circle.Length; i++) {
					m_Circle[i] = null;
				}
				m_Circle = null;
			}
			if (m_Capsule != null) {
				for (int i = 0; i < m_Capsule.Length; i++) {
					m_Capsule[i] = null;
				}
				m_Capsule = null;
			}
			m_BoudingBox = null;
		}
		
		/// <summary>
		/// With m_Num 0, or a type that has no case here (Line or Invalid), min stays at
		/// float.MaxValue and max at float.MinValue, so x and y end at float.MaxValue and w and h
		/// come out negative.
		/// </summary>
		public void CreateBoundingBox() {
			float min_x = float.MaxValue;
			float min_y = float.MaxValue;
			float max_x = float.MinValue;
			float max_y = float.MinValue;
			switch (m_Type) {
				case Type.Box: {
					for (int i = 0; i < m_Num; i++) {
						min_x = Mathf.Min(min_x, m_Box[i].x);
						min_y = Mathf.Min(min_y, m_Box[i].y);
						max_x = Mathf.Max(max_x, m_Box[i].x + m_Box[i].w);
						max_y = Mathf.Max(max_y, m_Box[i].y + m_Box[i].h);
					}
					break;
				}
				case Type.Circle: {
					for (int i = 0; i < m_Num; i++) {
						CCircle circle = m_Circle[i];
						// Two circles, (5, 5, r 3) and (10, 0, r 1), give min (2, -1) and max (11,
						// 8), so the box is x 2, y -1, w 9, h 9.
						min_x = Mathf.Min(min_x, circle.x - circle.r);
						min_y = Mathf.Min(min_y, circle.y - circle.r);
						max_x = Mathf.Max(max_x, circle.x + circle.r);
						max_y = Mathf.Max(max_y, circle.y + circle.r);
					}
					break;
				}
				case Type.Capsule: {
					for (int i = 0; i < m_Num; i++) {
						CCapsule capsule = m_Capsule[i];
						// thick works as a radius around both end points. A capsule from (0, 0) to
						// (10, 4) with thick 2 gives a box at (-2, -2) with size 14 by 8.
						min_x = Mathf.Min(min_x, capsule.x0 - capsule.thick);
						min_x = Mathf.Min(min_x, capsule.x1 - capsule.thick);
						min_y = Mathf.Min(min_y, capsule.y0 - capsule.thick);
						min_y = Mathf.Min(min_y, capsule.y1 - capsule.thick);
						max_x = Mathf.Max(max_x, capsule.x0 + capsule.thick);
						max_x = Mathf.Max(max_x, capsule.x1 + capsule.thick);
						max_y = Mathf.Max(max_y, capsule.y0 + capsule.thick);
						max_y = Mathf.Max(max_y, capsule.y1 + capsule.thick);
					}
					break;
				}
			}
			m_BoudingBox.x = min_x;
			m_BoudingBox.y = min_y;
			m_BoudingBox.w = max_x - min_x;
			m_BoudingBox.h = max_y - min_y;
			m_BoudingBox.Calc();
		}
		
		/// <summary>
		/// Leaves the shape arrays and m_BoudingBox allocated so the instance can be reused without
		/// new allocation.
		/// </summary>
		public void Clear() {
			m_Type = Type.Invalid;
			m_Num = 0;
			m_Object = null;
		}
	}
}
