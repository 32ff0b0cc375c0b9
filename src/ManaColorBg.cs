using System.Collections.Generic;
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A background striped with a planeswalker's or deck's mana colours, one stripe a colour; no mana
/// shows no stripe.
/// </summary>
public class ManaColorBg : MonoBehaviour
{
    [SerializeField]
    private Image[] _stripes = new Image[0];

    /// <summary>
    /// The stripes are set at once whether or not skip asks to pass over the transition.
    /// </summary>
    public void Setup(ManaData mana, bool skip)
    {
        List<Color> colors = mana != null ? ManaUtilities.GetCardColors(mana) : new List<Color>();
        for (int i = 0; i < _stripes.Length; i++)
        {
            _stripes[i].gameObject.SetActive(i < colors.Count);
            if (i < colors.Count)
            {
                _stripes[i].color = colors[i];
            }
        }
    }
}
