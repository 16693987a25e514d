/*
 * Shows only the child image at index no, so any other index hides all of them.
 */
using UnityEngine;

public class RankImg : MonoBehaviour
{
    public GameObject[]     m_img;

    public void SetDraw( int no )
    {
        for ( int i = 0 ; i < m_img.Length ; i++ )
        {
            m_img[i].SetActive( no == i );
        }
    }
}
