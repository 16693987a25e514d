/*
 * Activates only the image whose index equals no; a no outside the array hides every image.
 */
using UnityEngine;

//地図画像描画
public class MapImg : MonoBehaviour
{
	//地図画像
	public GameObject[] m_img;

	public void SetDraw(int no)
    {
        for (int i = 0; i < m_img.Length; i++)
        {
			m_img[i].SetActive(no == i);
        }
    }
}
