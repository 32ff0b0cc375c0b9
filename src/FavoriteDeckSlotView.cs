/*
 * Marks a deck slot as locked or unlocked by halving the background's opacity and showing the lock
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class FavoriteDeckSlotView : MonoBehaviour {
	[SerializeField] private Image	m_pImageBG;
	[SerializeField] private Image	m_pLock;

	public void SetLockState(bool bLocked)
	{
		Color c = m_pImageBG.color;
		if(bLocked)
			c.a = 0.5f;
		else
			c.a = 1.0f;
		m_pLock.gameObject.SetActive(bLocked);
		m_pImageBG.color = c;
	}

}
