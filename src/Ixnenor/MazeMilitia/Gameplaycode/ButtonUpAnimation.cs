/*
 * Button animation whose ScaleDown tweens the given object back to unit scale (1, 1, 1) over the
 * given time, which defaults to 0.1 seconds.
 */
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
	public class ButtonUpAnimation : IButtonAnimation {
		#region Interface members
		
		public void ScaleDown(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeInSine,float time=0.1f)
		{
			LeanTween.scale(gameObject, Vector3.one, time);
		}
		public void ScaleUp(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeOutSine,float time=0.1f)
		{
		}
		
		#endregion
	}
}
