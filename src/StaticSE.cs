/*
 * Static relay so any code can play sounds or set volumes through the ParentScene registered with
 * SetScene. While no scene is registered, every call does nothing and SEPlay returns false;
 * otherwise SEPlay returns the scene's result.
 */
using UnityEngine;

public class StaticSE
{
	static private ParentScene m_scene = null;

	static public void SetScene( ParentScene scene )
	{
		m_scene = scene;
	}

	static	public	bool	SEPlay( GLOBAL_SE_DEFINE seNo )
	{
		if ( m_scene != null )
		{
		    return  m_scene.SEPlay( seNo );
        }
        else
        {
            return    false;
        }
	}

	static	public	void	CancelSePlay()
	{
		if ( m_scene != null )
		{
		    m_scene.CancelSePlay();
        }
	}

	static	public	void	KetteiSePlay()
	{
		if ( m_scene != null )
		{
		    m_scene.KetteiSePlay();
        }
    }

	static	public	void	CursorSePlay()
	{
		if ( m_scene != null )
		{
		    m_scene.CursorSePlay();
        }
	}

	static	public	void	SetBGMVolume( float vol )
	{
		if ( m_scene != null )
		{
		    m_scene.SetBGMVolume( vol );
        }
	}

	static	public	void	SetSEVolume( float vol )
	{
		if ( m_scene != null )
		{
		    m_scene.SetSEVolume( vol );
        }
	}

}
