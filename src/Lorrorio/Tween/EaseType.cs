namespace Lorrorio.Tween
{
    /// <summary>
    /// Easing of a tween, value for value as LeanTweenType (none where it has notUsed), which
    /// TweenParameter casts it to.
    /// </summary>
    public enum EaseType
    {
        none,
        linear,
        easeOutQuad,
        easeInQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        easeSpring,
        easeShake,
        punch,
        once,
        clamp,
        pingPong,
        animationCurve,
    }
}
