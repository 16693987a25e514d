/*
 * Static relay to the registered ParentScene's message window, where string ids are first resolved
 * through GlobalData.GetStringData. Only DebugText checks for a registered scene; every other call
 * needs SetScene to have run first.
 */
using UnityEngine;

public class StaticWindow
{
	static private ParentScene m_scene = null;

	static public void SetScene( ParentScene scene )
	{
		m_scene = scene;
	}

	static public	void	StartWindowId( string id )
	{
		m_scene.StartWindow( GlobalData.GetStringData( id ) );
	}

	static public	void	StartWindowIdYN( string id )
	{
		m_scene.StartYNWindow( GlobalData.GetStringData( id ) );
	}

	static public	void	StartWindow( string text )
	{
		m_scene.StartWindow( text );
	}

	static public	bool	IsWindow()
	{
		return	m_scene.IsWindow();
	}

	static public	int		GetWindowSelectButton()
	{
		return	m_scene.GetWindowSelectButton();
	}

	static public	void	WindowInput()
	{
		m_scene.WindowInput();
	}

	static public	void	DebugText( string text )
	{
		if ( m_scene != null )
		{
			m_scene.SetDebugText( text );
		}
	}
}
