/*
 * Moves the main camera between CameraPlace transforms. SetCamera either jumps to the place or
 * starts a coroutine that eases position and rotation over motionTime. While no move is running,
 * LateUpdate holds the camera on the target every frame, so the camera follows a place that moves.
 * SetCamera always returns motionTime, even when it does not move the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MyFleet {
	
	public class CameraManager : MonoBehaviour{
		public static CameraManager instance;
		
		private Transform mainCamera;
		private Camera mainCameraCam;
		
		public CameraPlace defaultPlace;
		private CameraPlace targetPlace;
		private CameraPlace actualPlace;
		
		private bool inMotion;
		
		public float motionTime=2.0f;
		
		void Awake() {
			instance=this;
			mainCamera=Camera.main.transform;
			mainCameraCam=Camera.main;
			SetCamera(defaultPlace,true);
		}
		
		void LateUpdate(){
			if(!inMotion && targetPlace){
				mainCamera.position=targetPlace.transform.position;
				mainCamera.rotation=targetPlace.transform.rotation;
			}
		}
		
		public float SetCamera(CameraPlace target, bool immediate=false){
			if(target==null)
				return 0;
			targetPlace=target;
			// Asking again for the current place does nothing except return motionTime.
			if(actualPlace!=targetPlace){
				// A new move stops the running one and starts from wherever the camera is.
				StopAllCoroutines();
				inMotion=false;
				if(immediate){
					mainCamera.position=targetPlace.transform.position;
					mainCamera.rotation=targetPlace.transform.rotation;
				}
				else
					StartCoroutine(SetCameraAnim());
				actualPlace=targetPlace;
			}
			
			return motionTime;
		}
		
		public void SetDefaultCamera(bool immediate=false){
			SetCamera(defaultPlace,immediate);
		}
		
		private IEnumerator SetCameraAnim(){
			inMotion=true;
			var actualPosition=mainCamera.position;
			var actualRotation=mainCamera.rotation;
			var actualFov=mainCameraCam.fieldOfView;
			float alpha=0;
			float time=Time.time;
			while(alpha<1){
				yield return null;
				// With motionTime 2 at 60 frames per second, this takes about 120 frames.
				// SmoothStep eases the start and the end, and the clamp makes the last frame land
				// exactly on the target.
				alpha+=Time.deltaTime/motionTime;
				if(alpha>1)//last lerp
					alpha=1;
				mainCamera.position=Vector3.Lerp(actualPosition,targetPlace.transform.position,Mathf.SmoothStep(0,1,alpha));
				mainCamera.rotation=Quaternion.Lerp(actualRotation,targetPlace.transform.rotation,Mathf.SmoothStep(0,1,alpha));
			}
			inMotion=false;
			
		}
		
	}
}
