using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Helpers for scenes, panels, singletons and selections.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Shows the loading screen (unless showLoading is false) and loads the scene.
        /// </summary>
        public static void LoadScene(string sceneName, bool showLoading = true)
        {
            if (showLoading)
            {
                StartScreenUIManager.Instance.EnableLoadingScreen(true);
            }
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// Activates the panel and scales it up from zero; action runs when it is full size.
        /// </summary>
        public static void EnablePanelInUiByScale(GameObject panel, Action action = null, float animationSpeed = 0.2f, LeanTweenType tweenType = LeanTweenType.easeOutBack)
        {
            panel.transform.localScale = Constants.vector3Zero;
            panel.SetActive(true);
            LeanTween.scale(panel, Constants.vector3One, animationSpeed).setEase(tweenType).setOnComplete(() =>
            {
                if (action != null)
                {
                    action();
                }
            });
        }

        /// <summary>
        /// Scales the panel down to zero, deactivates it and then runs action.
        /// </summary>
        public static void DisablePanelFromUIByScale(GameObject panel, Action action = null, float animationSpeed = 0.2f, LeanTweenType tweenType = LeanTweenType.easeOutBack)
        {
            LeanTween.scale(panel, Constants.vector3Zero, animationSpeed).setEase(tweenType).setOnComplete(() =>
            {
                panel.SetActive(false);
                if (action != null)
                {
                    action();
                }
            });
        }

        public static void InitializeSingleton<T>(ref T singletonInstance, T scriptInstance, bool dontDestroyOnLoad = false) where T : MonoBehaviour
        {
            ixmeren.ui.MazeMilitia.Utility.InitializeSingleton(ref singletonInstance, scriptInstance, dontDestroyOnLoad);
        }

        /// <summary>
        /// Scales the current selection down and the next one up, calling onDeselect and onSelect
        /// in that order; currentSelection then becomes nextSelection.
        /// </summary>
        public static void ToggleSliderSelection(GameObject nextSelection, ref GameObject currentSelection, IButtonAnimation animation, Action onDeselect, Action onSelect)
        {
            if (currentSelection != null)
            {
                animation.ScaleDown(currentSelection);
            }
            onDeselect();
            animation.ScaleUp(nextSelection);
            onSelect();
            currentSelection = nextSelection;
        }

        /// <summary>
        /// The child of that name, or null.
        /// </summary>
        public static GameObject GetChildOfName(Transform parent, string childName)
        {
            Transform child = parent.Find(childName);
            return child != null ? child.gameObject : null;
        }

        /// <summary>
        /// Scrolls vertically so the target item, a child of the scrolled list, is in view.
        /// </summary>
        public static void GetItemInMaskAreaInScrollRect(RectTransform target, ScrollRect scrollRect)
        {
            int lastIndex = target.parent.childCount - 1;
            scrollRect.verticalNormalizedPosition = lastIndex > 0 ? 1f - (float)target.GetSiblingIndex() / lastIndex : 1f;
        }

        public static List<T> GetListOfArray<T>(T[] array)
        {
            return new List<T>(array);
        }
    }
}
