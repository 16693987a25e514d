using UnityEngine;

public class ReloadScene : ParentScene {

    private enum PHASE : int
    {
        START                   ,
        END                     ,
    }
    PHASE m_phase;


    // Use this for initialization
    void Start () {
        base.Start();
    }
	
	// Update is called once per frame
	void Update () {
        base.Update();
        // Only runs once: the phase moves to END, so the async load is not started again on later
        // frames.
        if (m_phase == PHASE.START)
        {
            SetLoadingVisible(true);
            NextScene(SCENE_NO.GAME_MAIN_SCENE_ID);
            m_phase = PHASE.END;
        }
	}
}
