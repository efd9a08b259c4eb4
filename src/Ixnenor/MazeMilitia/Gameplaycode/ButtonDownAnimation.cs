/*
 * Button animation whose ScaleUp tweens the given object to 1.2 times unit scale over the given
 * time, which defaults to 0.1 seconds.
 */
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
	public class ButtonDownAnimation : IButtonAnimation {
		#region Interface members
		
		public void ScaleDown(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeInSine,float time=0.1f)
		{

        }
		public void ScaleUp(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeOutSine,float time=0.1f)
		{
			LeanTween.scale(gameObject, Vector3.one*1.2f, time);
		}
		
		#endregion
		
	}
}
