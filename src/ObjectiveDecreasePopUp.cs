/*
 * Floats a popup upward and then hides it. StartMove snaps the parent RectTransform back to the
 * position remembered on first use, and FixedUpdate then raises it for 30 ticks, waits until tick
 * 40 and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDecreasePopUp : MonoBehaviour
{
	private bool m_IsMoving;
	private int m_MovingFrame;
	private bool m_IsFirstMove = true;
	private Vector3 m_OriginalPosition;

	// Use this for initialization
	void Start () {
		m_OriginalPosition = GetComponentInParent<RectTransform>().position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate()
	{
		if (m_IsMoving)
		{
			if (m_MovingFrame < 30)
			{
				Vector3 vPosition = GetComponentInParent<RectTransform>().position;
				// The step grows with the frame, so the rise speeds up: tick 15 adds 0.5 and tick
				// 29 adds about 0.97.
				vPosition.y += 1f * m_MovingFrame / 30f;
				GetComponentInParent<RectTransform>().position = vPosition;
			}
			else if (40 == m_MovingFrame)
			{
				m_IsMoving = false;
				gameObject.SetActive(false);
			}

			++m_MovingFrame;
		}
	}

	public void StartMove()
	{
		if (m_IsFirstMove)
		{
			m_OriginalPosition = GetComponentInParent<RectTransform>().position;
			m_IsFirstMove = false;
		}
		GetComponentInParent<RectTransform>().position = m_OriginalPosition;
		m_IsMoving = true;
		m_MovingFrame = 0;
	}
}
