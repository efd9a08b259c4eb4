using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// How a button or selectable item scales when pressed and released.
    /// </summary>
    public interface IButtonAnimation
    {
        void ScaleDown(GameObject gameObject, LeanTweenType tweenType = LeanTweenType.easeInSine, float time = 0.1f);
        void ScaleUp(GameObject gameObject, LeanTweenType tweenType = LeanTweenType.easeOutSine, float time = 0.1f);
    }
}
