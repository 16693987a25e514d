/*
 * Plays sound effects on a pool of AudioSource components found on this object, and sets mixer
 * volumes. An effect can play on a given channel or on the first idle one. It can be given as a
 * clip or as an index into m_seData. Out-of-range channels and indexes are ignored, and the pool
 * is filled in Start.
 */
using UnityEngine;
using UnityEngine.Audio;


public class SESoundManager : MonoBehaviour
{

    public AudioMixer m_mixer;
    public AudioClip[] m_seData;

    private AudioSource[] m_se;

    // Start is called before the first frame update
    void Start()
    {
        AudioSource[] source = GetComponents<AudioSource>();
        int num = source.Length;
        m_se = new AudioSource[num];
        for (int i = 0; i < source.Length; i++)
        {
            m_se[i] = source[i];
        }
    }


    /// <summary>
    /// Returns the index of the first idle channel, or -1 when all are busy.
    /// </summary>
    public int GetSeNo()
    {
        for (int i = 0; i < m_se.Length; i++)
        {
            if (!m_se[i].isPlaying)
            {
                return i;
            }
        }
        return -1;
    }

    public void SeStop(int no)
    {
        if (no<0 || no>=m_se.Length)
        {
            return;
        }
        m_se[no].Stop();
    }

    public void SeAllLoopStop()
    {
        for (int i = 0; i < m_se.Length; i++)
        {
            if (m_se[i].isPlaying)
            {
                // Only looping sounds are stopped; one-shot effects already playing run to their
                // end.
                if (m_se[i].loop)
                {
                    m_se[i].loop = false;
                    m_se[i].Stop();
                }
            }
        }
    }


    public bool IsSePlay(int no)
    {
        if (no < 0 || no >= m_se.Length)
        {
            return false;
        }
        return m_se[no].isPlaying;
    }


    public bool IsAllSePlay()
    {
        for (int i = 0; i < m_se.Length; i++)
        {
            if (m_se[i].isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    public void SEPlay(int no, AudioClip clip)
    {
        SEPlay(no,clip, false);
    }

    public void SEPlay(int no, AudioClip clip, bool loop)
    {
        if (no < 0 || no >= m_se.Length)
        {
            return;
        }

        m_se[no].loop = loop;
        m_se[no].clip = clip;
        m_se[no].Play();
    }


    public void SEPlay(int no, int seNo)
    {
        SEPlay(no, seNo, false);
    }

    public void SEPlay(int no, int seNo, bool loop)
    {
        if (seNo < 0)
        {
            return;
        }

        if (seNo < m_seData.Length)
        {
            SEPlay(no, m_seData[seNo], loop);
        }
    }


    /// <summary>
    /// Returns false when every channel is busy; nothing is queued or interrupted.
    /// </summary>
    public bool SEPlay(AudioClip clip)
    {
        return SEPlay(clip, false);
    }

    public bool SEPlay(AudioClip clip, bool loop)
    {
        for (int i = 0; i < m_se.Length; i++)
        {
            if (!m_se[i].isPlaying)
            {
                SEPlay(i, clip, loop);
                return true;
            }
        }
        return false;
    }

    public bool SEPlay(int seNo)
    {
        return SEPlay(seNo, false);
    }
    public bool SEPlay(int seNo, bool loop)
    {
        if (seNo < 0)
        {
            return false;
        }

        if (seNo < m_seData.Length)
        {
            return SEPlay(m_seData[seNo], loop);
        }

        return false;
    }

    public void SetBGMVolume(float vol)
    {
        float maxVol = 0;
        // Maps vol 0..1 linearly onto -80 to 0 dB, e.g. 0.5 gives -40; the mixer needs an exposed
        // parameter named BGMVolume.
        m_mixer.SetFloat("BGMVolume", -maxVol - (80 - maxVol) * (1.0f - vol));
    }

    public void SetSEVolume(float vol)
    {
        Debug.Log(vol);

        float maxVol = 0;
        // Same mapping for the SEVolume parameter.
        m_mixer.SetFloat("SEVolume", -maxVol - (80 - maxVol) * (1.0f - vol));
    }
}
