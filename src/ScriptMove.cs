/*
 * Runs a scripted story scene with the AliScript player and supplies the callbacks the script
 * invokes. SetInit registers handlers for BGM, sound effects, animation triggers, waiting on
 * animations and item checks. StartDraw picks a script number, and Update then moves through
 * START, LOAD, WAIT and END: it binds characters and backgrounds, requests the script, starts it
 * once loaded, and ends when the script stops. While skip mode is on, Update advances the script
 * every frame. The owner must call KeyInput for button handling and can poll IsEnd to learn when
 * the scene has finished.
 */
using UnityEngine;

public class ScriptMove : MonoBehaviour
{
    public AliScript m_script;
    public AliScriptChara[] m_chara;
    public GameObject[] m_scriptBg;
    public Animator[] m_scriptAnim;

    public SwitchBtnIcon m_skipBtn;

    /// <summary>
    /// Chooses the script assets; StartDraw with 5 makes Update request "adv5" and "text5".
    /// </summary>
    int m_scriptNo;
    enum PHASE
    {
        START,
        LOAD,
        WAIT,
        END,
    };

    /// <summary>
    /// Starting at END makes IsEnd true until StartDraw is first called.
    /// </summary>
    PHASE m_phase = PHASE.END;
    float m_scriptSeTimer;
    bool m_scriptSkip;

    ParentScene m_scene;
    MainScene m_mainScene;

    /// <summary>
    /// -1 means no delayed sound effect is pending. A second delayed effect set before the first
    /// plays replaces it, because only one number and one timer are kept.
    /// </summary>
    int m_scriptSeNo = -1;

    /// <summary>
    /// Counts the waiting calls made to ScriptCheckAnim. ScriptAnimFunc resets it so each new
    /// animation gets the same short wait.
    /// </summary>
    int m_scriptAnimTime;

    public void SetInit( ParentScene scene, MainScene main )
    {
        m_mainScene = main;
        m_scene = scene;
        // Each handler is registered under the number given here, with the script object passed as
        // the extra data.
        m_script.SetFunction( ScriptAnimFunc, 2, m_script );
        m_script.SetFunction( ScriptCheckAnim, 3, m_script );
        m_script.SetFunction( ScriptCheckItem, 4, m_script );
        m_script.SetFunction( ScriptStartBGM, 5, m_script );
        m_script.SetFunction( ScriptStopBGM, 6, m_script );
        m_script.SetFunction( ScriptStartSe, 7, m_script );
        m_script.SetBwoiNode( m_mainScene.m_bo );
        m_script.SetSeFunc(ScriptSePlay);
        m_skipBtn.SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_R);
        m_scriptSeNo = -1;
    }

    public void StartDraw( int id )
    {
        m_scriptNo = id;
        m_phase = PHASE.START;
    }

    public bool IsEnd()
    {
        return m_phase == PHASE.END;
    }

    public int GetScriptNo()
    {
        return m_scriptNo;
    }

    void Update()
    {
        // The countdown runs before the phase switch, so a delayed effect still plays after the
        // script has stopped. For example, node {5, 1500} from ScriptStartSe plays effect 5 once
        // about 1.5 seconds have passed.
        if(m_scriptSeNo >= 0)
        {
            m_scriptSeTimer -= Time.deltaTime;
            if( m_scriptSeTimer < 0f)
            {
                m_scene.SEPlay((GLOBAL_SE_DEFINE)m_scriptSeNo);
                m_scriptSeNo = -1;
            }
        }
        switch( m_phase )
        {
            case PHASE.START:
                m_scriptSkip = false;
                // Characters are bound from number 1, so m_chara[0] is character 1. Null entries
                // leave their number unbound. Every bound character starts hidden until the script
                // shows it.
                for ( int i = 0; i < m_chara.Length; i++ )
                {
                    if (m_chara[i] != null)
                    {
                        m_script.SetCharaData(i + 1, m_chara[i].gameObject);
                        m_chara[i].SetVisible(false);
                    }
                }
                for ( int i = 0; i < m_scriptBg.Length; i++ )
                {
                    // Backgrounds are bound from 100, so three backgrounds become 100, 101 and
                    // 102, apart from the character numbers.
                    m_script.SetBgNode(100 + i, m_scriptBg[i]);
                }
                m_script.GetComponent< Animator >().SetBool("Start", true );
                m_script.SetScript("adv" + m_scriptNo, "text" + m_scriptNo, null );
                m_phase = PHASE.LOAD;
                break;
            case PHASE.LOAD:
                if(m_script.IsScriptLoad())
                {
                    // The loading display stays up until IsScriptLoad reports the script as
                    // loaded, and only then does the script start.
                    m_scene.SetLoadingVisible(false);
                    m_script.StartScript();
                    m_phase = PHASE.WAIT;
                }
                break;
            case PHASE.WAIT:
                // The stop check comes first, so a finished script ends the scene instead of being
                // advanced again by skip mode.
                if(m_script.IsStop())
                {
                    m_script.GetComponent< Animator >().SetBool("Start", false);
                    m_phase = PHASE.END;
                }
                else if( m_scriptSkip )
                {
                    m_script.TouchFunc();
                }
                break;
            default:
                break;
        }
    }

    public void KeyInput()
    {
        // Input counts only while the script is running. A or B advances one step, and R toggles
        // skip mode.
        if( m_phase == PHASE.WAIT && !m_script.IsStop() )
        {
            if( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_A ) || GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_B )  )
            {
                m_script.TouchFunc();
            }
            else if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_R))
            {
                OnScriptSkip();
            }
        }
    }

    /// <summary>
    /// These callbacks return ADV_FUNCTION_RETURN_CONTINUE, so the script goes on to its next
    /// command.
    /// </summary>
    public int ScriptStartBGM( object scriptData, object setData )
    {
        int[] node = (int[])scriptData;
        // node[0] is the BGM number passed straight to the scene.
        m_scene.BGMPlay(node[0]);

        return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
    }

    public int ScriptStopBGM( object scriptData, object setData )
    {
        // -1 is the value this scene passes to BGMPlay to stop the music.
        m_scene.BGMPlay(-1);

        return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
    }

    public int ScriptStartSe( object scriptData, object setData )
    {
        int[] node = (int[])scriptData;
        
        // With a second value the effect is delayed by that many milliseconds; {3, 500} waits 0.5
        // s and Update plays it. With one value it plays at once.
        if(node.Length > 1 )
        {
            m_scriptSeNo = node[0];
            m_scriptSeTimer = node[1] / 1000f;
        }
        else
        {
            m_scene.SEPlay( (GLOBAL_SE_DEFINE)node[0] );
        }

        return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
    }

    public int ScriptSePlay( object scriptData, object setData )
    {
        // In skip mode every text and button sound is suppressed, so fast-forwarding stays silent.
        if(m_scriptSkip)
        {
            return 0;
        }
        int[] node = (int[])scriptData;
        if( node[0] == AliScript.TEXT_SKIP_SE )
        {
            // The page sound plays only when node[1] is 0 for the text-skip sound.
            if(node[1]==0)
            {
                m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_PAGE_NO );
            }
        }
        else if( node[0] == AliScript.BUTTON_SELECT_SE )
        {
            m_scene.KetteiSePlay();
        }
        return 0;
    }
    public void OnScriptSkip()
    {
        // Pressing skip again returns to normal pace. The decide sound plays in both directions.
        m_scriptSkip = !m_scriptSkip;
        m_scene.KetteiSePlay();
    }

    public int ScriptAnimFunc( object scriptData, object setData )
    {
        m_scriptAnimTime = 0;
        int[] node = ( int[] )scriptData;
        // node[0] picks the Animator. An index past the end of m_scriptAnim is ignored, and the
        // script still continues.
        if(m_scriptAnim.Length > node[0])
        {
            if(node.Length >= 2)
            {
                // An optional second value picks a numbered trigger, so {1, 2} fires "Start2" on
                // m_scriptAnim[1].
                m_scriptAnim[node[0]].SetTrigger("Start" + node[1]);
            }
            else
            {
                m_scriptAnim[node[0]].SetTrigger("Start");
            }
        }

        return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
    }

    public int ScriptCheckAnim( object scriptData, object setData )
    {
        // Returns ADV_FUNCTION_RETURN_STOP for the first six calls, so the triggered state can
        // become current before normalizedTime is read.
        if(m_scriptAnimTime <= 5)
        {
            m_scriptAnimTime++;
            return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_STOP;
        }
        int[] node = ( int[] )scriptData;
        // If the index is past the end of m_scriptAnim there is nothing to wait for, so the script
        // continues.
        if(m_scriptAnim.Length <= node[0])
        {
            return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
        }
        AnimatorStateInfo currentState = m_scriptAnim[node[0]].GetCurrentAnimatorStateInfo(0);
        // Reading layer 0, normalizedTime reaches 1 when the current state has played through
        // once; until then the script is held with STOP.
        if (1f > currentState.normalizedTime)
        {
            return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_STOP;
        }
        return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
    }

    /// <summary>
    /// Returns node[1] when item node[0] is among the synthesis items, otherwise
    /// ADV_FUNCTION_RETURN_CONTINUE.
    /// </summary>
    public int ScriptCheckItem( object scriptData, object setData )
    {
        int[] node = (int[])scriptData;
        int itemId = node[0];

        int[] allItem = GlobalData.GetSynthesisItemId();

        bool itemCheck = false;

        // A linear scan of the id list fetched on each call, stopping at the first match.
        for( int i=0;i<allItem.Length;i++ )
        {
            if(allItem[i] == itemId)
            {
                itemCheck = true;
                break;
            }
        }

        if(itemCheck)
        {
            return node[1];
        }
        else
        {
            return (int)AliScript.ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE;
        }
    }
}
