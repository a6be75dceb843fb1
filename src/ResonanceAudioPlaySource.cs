using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the clip of this object's AudioSource after a start delay, either once or repeating.
/// </summary>
[RequireComponent(typeof(ResonanceAudioSource))]
public class ResonanceAudioPlaySource : MonoBehaviour
{
		private bool bIsInit = false;
		private ResonanceAudioSource  vrAudio = null;
		private AudioSource 		  norAudio = null;
		[SerializeField]
		private float firstPlayDelay = 0.3f;
		
		[SerializeField]
		private bool playOnAwake;
		[SerializeField]
		private bool loop;
		
		[SerializeField]
		private bool bIsPlaying = false;
	
		void Awake ()
		{
				Init ();
		}

		void Start ()
		{
				Init ();
		}
	
		private void Init ()
		{
				if (bIsInit) {
						return;
				}
				
				bIsInit = true;
				
				vrAudio = GetComponent<ResonanceAudioSource> ();
				norAudio = GetComponent<AudioSource> ();
				
				// Clearing the serialized flag stops a saved true value from blocking Play.
				bIsPlaying = false;
				
				if (playOnAwake) {
					Play ();
				}	
		}

		public void Play ()
		{
				// Calls made while playing are ignored; only Stop, the end of a one-shot or the
				// object going off clears the flag.
				if (bIsPlaying) {
						return;
				}
				
				if (norAudio.clip == null) {
					Debug.LogError ("AudioClip is NULL");
					return;
				}
				
				bIsPlaying = true;
				StartCoroutine (AudioPlay ());
				
		}

		// Going off ends the play coroutine, so the flag is cleared for the next Play.
		void OnDisable ()
		{
				bIsPlaying = false;
		}

		void Stop ()
		{
				StopAllCoroutines ();
				norAudio.Stop ();
				bIsPlaying = false;
		}

		IEnumerator AudioPlay ()
		{
				//시작하는 첫 딜래이
            	yield return YieldInstructionCache.WaitForSeconds(firstPlayDelay);
				
				
				if (loop) {
						
						// The clip restarts after each clip length until the object is off, and
						// bIsPlaying stays true meanwhile.
						while (gameObject.activeSelf) {
                            	norAudio.Play();
								yield return YieldInstructionCache.WaitForSeconds (norAudio.clip.length);
								norAudio.Stop ();
						}
				} else {
						norAudio.Play ();
                        yield return YieldInstructionCache.WaitForSeconds(norAudio.clip.length);
						bIsPlaying = false;
				}
		}
}
