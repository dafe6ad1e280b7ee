/*
 * Stores the Camera on its own GameObject at Awake for other code to read; its render hooks do
 * nothing.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen.Lib
{
	public	class	CCameraMain : MonoBehaviour
	{
		public	Camera		m_Camera;

		public CCameraMain()
		{
		}

		void Awake()
		{
			m_Camera = GetComponent<Camera>();
		}

		void OnPreRender()
		{
		}

		void OnPostRender()
		{
		}

	}//end class

}//end namespace
