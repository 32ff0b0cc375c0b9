/*
 * Floating damage text that plays its spawn tween once on Start. It has setters for the text,
 * background visibility and overall alpha through a CanvasGroup. SelfDestruct destroys the whole
 * object when called.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Tween;

public class UGUIDamageText : MonoBehaviour 
{
	[SerializeField]
	private Text _text;

	[SerializeField]
	private TweenGroup _spawnTween;

	[SerializeField]
	private Image m_imageBackground;

	[SerializeField]
	private CanvasGroup m_pAlphaCotent;

	private void Start()
	{
		_spawnTween.PlayGroup();
	}

	public void SetText(string text)
	{
		_text.text = text;
	}

	public void SelfDestruct()
	{
		Destroy(gameObject);
	}

	public void SetBackgroundVisible(bool bVisible)
	{
		if (m_imageBackground != null)
		{
			m_imageBackground.gameObject.SetActive(bVisible);
		}
	}

	public void SetAlpha(float fAlpha)
	{
		if (m_pAlphaCotent != null)
		{
			// CanvasGroup alpha scales every graphic under it, so 0.5 halves their opacity.
			m_pAlphaCotent.alpha = fAlpha;
		}
	}
}
