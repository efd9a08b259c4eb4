/*
 * Button animation that tweens the object to 1.1 times unit scale on ScaleUp and back to unit
 * scale on ScaleDown, each over the given time and with the given ease.
 */
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{

	public class ButtonUpDownAnimation : IButtonAnimation {
		#region Interface members
		
		public void ScaleDown(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeInSine,float time=0.1f)
		{
			LeanTween.scale(gameObject, Vector3.one, time).setEase(tweenType);
		}
		public void ScaleUp(GameObject gameObject,LeanTweenType tweenType=LeanTweenType.easeOutSine,float time=0.1f)
		{
			LeanTween.scale(gameObject, Vector3.one*1.1f, time).setEase(tweenType);
		}
		
		#endregion
		
	}
}
