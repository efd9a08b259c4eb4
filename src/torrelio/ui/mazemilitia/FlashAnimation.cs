using System;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Short scale flash: the target grows from zero past full size and settles at full size. The
    /// target is flashObject, or this GameObject when none is set.
    /// </summary>
    public class FlashAnimation : MonoBehaviour
    {
        /// <summary>
        /// Runs once when the flash ends, then is cleared.
        /// </summary>
        public Action afterAnimation;
        [SerializeField] private GameObject flashObject;

        public void StartAnimation()
        {
            GameObject target = flashObject ? flashObject : gameObject;
            target.transform.localScale = Constants.vector3Zero;
            LeanTween.scale(target, Constants.vector3One * 1.2f, 0.15f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
            {
                LeanTween.scale(target, Constants.vector3One, 0.1f).setEase(LeanTweenType.easeInSine).setOnComplete(AnimationEnded);
            });
        }

        private void AnimationEnded()
        {
            Action action = afterAnimation;
            afterAnimation = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
