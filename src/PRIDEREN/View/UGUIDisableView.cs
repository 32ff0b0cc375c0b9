/*
 * Gives a UI object two coroutines that play a fade-out or fade-in tween group and wait for it to
 * finish, so a caller can yield on them before hiding the object.
 */
using Lorrorio.Tween;
using System.Collections;
using UnityEngine;

namespace PRIDEREN.View
{
public class UGUIDisableView : MonoBehaviour
{
    [SerializeField] [ShowName] private TweenGroup fadeOutTween;
    [SerializeField] [ShowName] private TweenGroup fadeInTween;

    public IEnumerator DoFadeOutDisable()
    {
        // StartCoroutine cannot run on an inactive object, so this is checked first. With no tween
        // or an inactive object, the coroutine ends at once without waiting.
        if (null != fadeOutTween && gameObject.activeSelf)
        {
            yield return StartCoroutine(fadeOutTween.PlayAndWait());
        }
    }

    public IEnumerator DoFadeInDisable()
    {
        if (null != fadeInTween && gameObject.activeSelf)
        {
            yield return StartCoroutine(fadeInTween.PlayAndWait());
        }
    }
}
}
