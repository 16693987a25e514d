/*
 * Plays the global sound effect whose GLOBAL_SE_DEFINE value equals the given integer.
 */
using UnityEngine;

public class AnimSE : MonoBehaviour
{
    public void OnSePlay(int no)
    {
        StaticSE.SEPlay((GLOBAL_SE_DEFINE)no);
    }
}
