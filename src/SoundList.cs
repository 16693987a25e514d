/*
 * Holds the music and sound-effect clip lists assigned in the editor.
 */
using UnityEngine;

public class SoundList : MonoBehaviour
{
    public AudioClip[] m_bgmData;
    public AudioClip[] m_seData;
}
