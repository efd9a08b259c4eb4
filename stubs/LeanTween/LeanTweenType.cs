// Stand-in for LeanTween's LeanTweenType (the easings the game uses; the plug-in cannot run here).

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInOutCubic,
    easeInSine,
    easeOutSine,
    easeOutBack
}
