/*
 * Start runs as a coroutine and raises a progress bar's fill by m_speed each frame until the fill
 * reaches 1.
 */
using System.Collections;
using UnityEngine;

public class Example : MonoBehaviour
{
    [SerializeField] private AnimatedProgressbar m_progressbarUI;
    [SerializeField] private float m_speed;

    private float m_fillAmount;
    private IEnumerator Start()
    {
        while (m_fillAmount < 1)
        {
            m_fillAmount += m_speed;
            m_progressbarUI.FillAmount = m_fillAmount;
            yield return null;
        }
    }
}
