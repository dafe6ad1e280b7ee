/*
 * Abstract base for tasks that tracks init, loading and end flags, sums load time, carries a
 * priority and links to neighbours through m_Prev and m_Next. A typical sequence is OnInit, then
 * LoadStart, repeated OnLoad calls and finally LoadEnd. IsReady turns true once init is set and
 * loading is cleared. Subclasses that override the virtual methods must call the base versions, or
 * these flags are never set or cleared.
 */
using UnityEngine;

using Work = Telvefen.Lib.Work;

namespace Telvefen.Lib
{
	//!< TaskÌOU
	public abstract class CTask
	{
		public CTask() : base()
		{
		}

		//!< úµ
		public virtual void	OnInit()
		{
			m_bTaskInit = true;
			m_bTaskLoading = false;
			m_bTaskEnd = false;
		}

		public virtual void	OnExit()
		{
			m_bTaskInit = false;
			m_bTaskLoading = false;
		}

		//!< XV 
		public abstract void	OnUpdate();

		//!< ` 
		public abstract void	OnRender();

		//!< [h 
		public virtual void	OnLoad()
		{
			// Adds CSystem's frame time on each call, so GetLoadTime returns the sum since the
			// last LoadStart reset it to 0.
			m_LoadTime += CSystem.GetInstance().GetFrameTime();
		}

		//!< æè¸Ú½Û°Ù¨İÀÙ‚ğİ’è 
		public void	SetPriority(int pri)
		{
			m_Priority = pri;
		}

		//!< æè¸Ú½Û°Ù¨İÀÙ‚ğæ¾ 
		public int	GetPriority()
		{
			return m_Priority;
		}

		//!< úsÏÌæ¾ 
		public bool	IsInitialized()
		{
			return m_bTaskInit;
		}

		//!< [hÀsÌæ¾ 
		public bool	IsLoading()
		{
			return m_bTaskLoading;
		}

		//!< [h¨æØğÈÂÊğæ¾ 
		public virtual bool IsReady()
		{
			return (m_bTaskInit && !m_bTaskLoading);
		}

		//!< IåÌæ¾ 
		public bool	IsEnd()
		{
			return m_bTaskEnd;
		}

		//!< [hÌJn 
		public virtual void	LoadStart()
		{
			m_bTaskLoading = true;	// ‚±±‚Ö‚Ñ‚Æ‚á‚ğ
			m_LoadPhase = 0;
			m_LoadTime = 0;
		}

		//!< [hI§ 
		public virtual void	LoadEnd()
		{
			if(m_bTaskLoading)
			{
			}
			m_bTaskLoading = false;
		}

		//!< Iü^sIm 
		public void	End()
		{
			m_bTaskEnd = true;
		}

		//!< [hpÉvµÄÔ(bP) 
		public float	GetLoadTime()
		{
			return m_LoadTime;
		}

		private bool	m_bTaskInit;		//!< °­úsÏÌüÀs1üÓî¤ª
		private bool	m_bTaskLoading;		//!< °­[hÅ‚ª‚Ì‚İvZ
		private bool	m_bTaskEnd;			//!< °­EPŠJn ennskIu@põ½1üİÀ{*/
		private float	m_LoadTime;			//!< °­¯̄Úœ°¯¸ŞÅ³©^¼Ì«ı(bP) 
		protected int	m_LoadPhase;		//!< °­[hõi 

		public		CTask	m_Prev;		//!< °­OÌCX^Xø©çÌƒNìÖ“— 
		public		CTask	m_Next;		//!< °­ÌCX^Xø©çÌƒNìÖ“— 

		private		int		m_Priority = 1000; //!< °­TaskDraw—Dæ
	}
}
