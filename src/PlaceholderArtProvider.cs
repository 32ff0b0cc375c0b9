using UnityEngine;

/// <summary>
/// Holds the art shown in place of a card's own art while it is missing or still loading.
/// </summary>
public class PlaceholderArtProvider : MonoBehaviour
{
	[SerializeField] private Texture _placeholderCardArt;

	public Texture PlaceholderCardArt { get { return _placeholderCardArt; } }
}
