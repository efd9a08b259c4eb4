/*
 * Moves a menu background camera around a maze. On enable, a coroutine turns the camera's parent
 * about a fixed axis and slowly turns the camera toward that parent; on disable, the coroutine
 * stops. Two LeanTween spline runs, built from the positions of child markers, can move the camera
 * along a path, after which the rotation coroutine restarts.
 */
using UnityEngine;
using System.Collections;

namespace torrelio.ui.mazemilitia
{
	public class UIBackgroundCameraController : MonoBehaviour
	{
		public Transform myTransform;
		public Transform path1ParentTransform, path2ParentTransform;

		public Ixnenor.MazeMilitia.Gameplaycode.GateController gateController;
		/// <summary>
		/// Both arrays are filled in Awake from child positions, in child order.
		/// </summary>
		Vector3[] path1Points, path2Points;

		LTSpline bezierPath;
		LTSpline bezierPath2;
	
		Vector3 _startingCameraLocalRotation;
		Vector3 _starttingParentLocalRotation;
		IEnumerator _rotationAroundMase;

		LTDescr _bezierPathTween;
		public float speedOfRotation=0.5f;
		void OnEnable ()
		{
			StartCameraRun ();
		}

		void OnDisable ()
		{
			StopRotationAroundMaze ();
		}


		public void StartCameraRun(){
			StartRotationAroundMaze ();
		}


		void RunOnBezierPath1 ()
		{
			// Cancels a running path-one tween by its id so that two moves never compete for the
			// position.
			if (_bezierPathTween != null) {
				LeanTween.cancel (_bezierPathTween.uniqueId);
				_bezierPathTween = null;
			}
			_bezierPathTween = LeanTween.move (gameObject, bezierPath, 12).setOnUpdate ((float a) => {
				// Turns the camera 2 degrees per second while it moves, for example 24 degrees
				// over the 12-second run.
				myTransform.Rotate (Ixnenor.MazeMilitia.Gameplaycode.Constants.vector3Down, Time.deltaTime * 2);
			}).setOnComplete (() => {
				// The restart is skipped if the object went inactive in the meantime, since
				// OnEnable will start the rotation again.
				if (gameObject.activeInHierarchy) {
					StartRotationAroundMaze ();
				}
			});

		}

		void RunOnBezierPath2 ()
		{
			// Replaces bezierPath, so any later RunOnBezierPath1 call follows the path-two points.
			// This tween is not stored in _bezierPathTween, so path one does not cancel it.
			bezierPath = new LTSpline (path2Points);
			LeanTween.move (gameObject, bezierPath, 12).setOnUpdate ((float a) => {
				myTransform.Rotate (Ixnenor.MazeMilitia.Gameplaycode.Constants.vector3Down, Time.deltaTime * 6.5f);
			}).setOnComplete (() => {
				myTransform.LookAt (myTransform.parent);

				if (_rotationAroundMase != null) {
					this.StopCoroutine (_rotationAroundMase);
					_rotationAroundMase = null;
				}
				_rotationAroundMase = RotateAroundMaze ();
				StartCoroutine (_rotationAroundMase);
			});
		
		}



		// Use this for initialization
		void Awake ()
		{
			myTransform = transform;
			// Needs a parent transform and both path parents assigned. Awake runs before OnEnable,
			// so the splines exist when the rotation first starts.
			_starttingParentLocalRotation = myTransform.parent.eulerAngles;
			_startingCameraLocalRotation = myTransform.eulerAngles;
			path1Points = new Vector3[path1ParentTransform.childCount];
			for (int i = 0; i < path1ParentTransform.childCount; i++) {
				path1Points [i] = path1ParentTransform.GetChild (i).position;
			}

			path2Points = new Vector3[path2ParentTransform.childCount];
			for (int i = 0; i < path2ParentTransform.childCount; i++) {
				path2Points [i] = path2ParentTransform.GetChild (i).position;
			}
			bezierPath = new LTSpline (path1Points);
		}

		void StopRotationAroundMaze ()
		{
			if (_rotationAroundMase != null) {
				this.StopCoroutine (_rotationAroundMase);
				_rotationAroundMase = null;
			}
		}

		private void StartRotationAroundMaze(){
			
			// Stopping any running coroutine first keeps at most one rotation loop alive; a second
			// loop would double the turn speed.
			if (_rotationAroundMase != null) {
				this.StopCoroutine (_rotationAroundMase);
				_rotationAroundMase = null;
			}
			_rotationAroundMase = RotateAroundMaze ();
			StartCoroutine (_rotationAroundMase);
		
		}

		IEnumerator RotateAroundMaze ()
		{
			Transform cameraParentTransform = myTransform.parent;
			while (true) {
				// Turns the parent by speedOfRotation degrees per second; at 0.5, a full circle
				// takes 720 seconds.
				cameraParentTransform.Rotate (Ixnenor.MazeMilitia.Gameplaycode.Constants.vector3Down, Time.deltaTime * speedOfRotation);
				// The lerp factor is tiny: at 60 fps it is about 0.0000117 per frame, so the
				// camera only drifts slowly toward facing the parent.
				myTransform.forward = Vector3.Lerp (myTransform.forward, myTransform.parent.position - myTransform.position, Time.deltaTime * 0.0007f);
				yield return null;	 
			}
	 
		}


	}
}
