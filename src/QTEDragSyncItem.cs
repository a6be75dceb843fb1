/*
 * A hold-and-drag QTE that moves this object through the targets one after another while a press
 * is held. TimeLinePause arms the press and release handlers and gives the player firstTouchTime
 * seconds to press. While the press is held, Update moves the object along each leg, and
 * LateUpdate raycasts the touch every frame. Lifting the finger, letting the ray reach an unlisted
 * collider, or never pressing opens the failure popup and stops the director. Reaching the last
 * target moves successObj to this position, shows it and hides this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;

public class QTEDragSyncItem : MonoBehaviour
{
		private bool bIsInit = false;
		private bool bIsPause = false;
		private bool bIsPress = false;
	
		[SerializeField]
		private Transform[] targets;
		[SerializeField]
		private GameObject successObj;
		[SerializeField]
		private PlayableDirector director = null;
		
		public float moveTime = 5f;
		public float firstTouchTime = 1f;
		private int idx;
		private float legTime;
		private float rate;
		private float Speed;
		private Vector3 oriPos;
		private Ray ray;
		private RaycastHit hit;
		public int layerMask;
	
		[SerializeField]
		private GameObject[] failedDisableObjs = null;

		void Awake ()
		{
				Init ();
		}
		// Use this for initialization
		void Start ()
		{
				Init ();
		}
		
		private void Init ()
		{
				if (bIsInit) {
						return;
				}
				
		}
		
		void OnEnable ()
		{
				
				Init ();
				
				bIsPause = false;
				bIsPress = false;
				// Only colliders on layer 8 can be hit. This overwrites any inspector value on
				// every enable.
				layerMask = 1 << 8;
				rate = 1 / moveTime;
		
		
				legTime = 0;
				oriPos = transform.localPosition;
				
				idx = 0;
				
				float fSpeed = Vector3.Distance (targets [idx].localPosition, transform.localPosition) / (moveTime * targets.Length);
				
				
				// Only the current target's marker is shown; each marker is hidden once its leg
				// ends.
				targets [idx].gameObject.SetActive (true);
		}
	
		// Update is called once per frames
		void Update ()
		{
			if (bIsPress == false) {
					return;	
			}

			legTime += Time.deltaTime;
				
				
			// Every leg lasts moveTime / targets.Length seconds. For example, with moveTime 5 and
			// 5 targets, each leg takes 1 s, so 0.5 s into a leg puts the object halfway. Lerp
			// clamps t, so the object never passes the target.
			transform.localPosition = Vector3.Lerp (oriPos, targets [idx].localPosition, legTime / (moveTime / targets.Length));
	
			// When the leg ends, its marker is hidden and the index moves to the next target.
			if (legTime >= moveTime / targets.Length) {
					
					targets [idx].gameObject.SetActive (false);
					idx++;
					
					if (idx >= targets.Length) {
						bIsPress = false;
						
							Debug.Log ("Ended!!!!");
							
							if (successObj != null) {
								//순서 바꾸면 안됨, Active 전에 해줘야지 Prevent 안됨
								successObj.transform.localPosition = transform.localPosition;
								successObj.SetActive (true);
							}
							
							// Hiding this object stops Update and LateUpdate, so no failure check
							// runs after success.
							gameObject.SetActive (false);
					} else {
						
						targets [idx].gameObject.SetActive (true);
						// The next leg starts from the target just reached, which is where the
						// clamped Lerp left the object.
						oriPos		= targets [idx - 1].localPosition;
						legTime		= 0;
					}
			}
		}
	
		void LateUpdate ()
		{
			if (bIsPress == false)
					return;
			
			
				// Only touch 0 (the mouse when there is no touch) is read. A miss, or a hit outside
				// the named colliders, stops the timeline and opens the failure popup.
				ray = UICamera.currentCamera.ScreenPointToRay (Input.touchCount > 0 ? (Vector3)Input.GetTouch (0).position : Input.mousePosition);

				// Because of layerMask, only layer-8 colliders can count as hits. Any miss is
				// treated as the finger being lifted.
				bool isHit = Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
				if (isHit == true) {
				
					Debug.LogWarning (hit.collider.name);

						// Any collider whose name is not one of these exact names fails the QTE.
						// This path only stops the director and does not rewind it.
						if (hit.collider.name.Equals ("Click") == true								// 카메라, Debug cube
								|| hit.collider.name.Equals ("QTEBtn_DragStart") == true				// 시작
								|| hit.collider.name.Equals ("QTEgauge (2)") == true					// 게이지, Indi
								|| hit.collider.name.Equals ("QTE_DragEnd") == true						// 끝
								|| hit.collider.name.Equals ("QTE_DragEnd_2") == true) {				// 끝2
						//터치

						} else {
			
                                // 실패
								bIsPress = false;
								if (director != null) {
										director.Stop ();
								}
	                      		Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow ("Failed", FailedType.Charlie);
								// 실패처리
							}
				} else {
						//터치를 띈거임
						bIsPress = false;
						if (director != null) {
								director.Stop ();
						}
						Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow ("Failed", FailedType.Charlie);
				}
		}
	
		/// <summary>
		/// This must be called before OnPressBtn and OnReleaseBtn take any effect, because both
		/// return early while bIsPause is false.
		/// </summary>
		public void TimeLinePause ()
		{
				
				bIsPause = true;
				
				StartCoroutine (FirstTouchCheck ());
		}
		
		IEnumerator FirstTouchCheck ()
		{
		
				// The wait uses scaled Time.time. The loop ends on the first press or once
				// firstTouchTime seconds have passed.
				float Endtime = Time.time + firstTouchTime;
				
				while (gameObject.activeSelf && bIsPress == false) {
						if (Endtime < Time.time)
								break;
				
						yield return null;
				}
				
		
				// The QTE fails only if no press came during the window. The director is then
				// rewound to 0 and the listed objects are hidden.
				if (bIsPress == false) {
					// Press 한번도 안하면 실패 처리
						if (director != null) {
								director.Stop ();
								director.time = 0;
								
								
								if (failedDisableObjs != null && failedDisableObjs.Length > 0) {
										
										for (int i = 0; i < failedDisableObjs.Length; i++) {
											if (failedDisableObjs [i] != null) {
												failedDisableObjs [i].SetActive (false);
											}
										}
								}
								
						}
						
						Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow ("Failed", FailedType.Charlie);
				}
		}
		
		
		public void OnPressBtn ()
		{
				
				
				if (!bIsPause)
						return;
			
				Debug.Log ("Press");
				
				// A second press while one is held does nothing.
				if (bIsPress == true) {

					return;
				}
				
				ray = UICamera.currentCamera.ScreenPointToRay (Input.touchCount > 0 ? (Vector3)Input.GetTouch (0).position : Input.mousePosition);			
				bIsPress = true;
		}

		/// <summary>
		/// Once armed, any release counts as a failure, with the same rewind and hiding as a
		/// timeout.
		/// </summary>
		public void OnReleaseBtn ()
		{
				
				
				if (!bIsPause)
						return;
				
				Debug.Log ("Release");
				
				bIsPress = false;
				
				//중간에 놨으면
				if (director != null) {
						director.Stop ();
						director.time = 0;
		
						if (failedDisableObjs != null && failedDisableObjs.Length > 0) {
								
								for (int i = 0; i < failedDisableObjs.Length; i++) {
									if (failedDisableObjs [i] != null) {
										failedDisableObjs [i].SetActive (false);
									}
								}
						}
				}
				Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow ("Failed", FailedType.Charlie);
				
		}
}
