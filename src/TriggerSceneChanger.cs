/*
 * An invisible trigger volume. On enable it hides the mesh and makes the collider a trigger. When
 * an object tagged Hero or hero enters, it stores the next chapter name, locks the hero, starts a
 * faded scene change to sceneName and deactivates itself.
 */
using UnityEngine;

public class TriggerSceneChanger : MonoBehaviour
{
		[SerializeField]
		private string sceneName;
		[SerializeField]
		private string nextChapterObj;
	
		void OnEnable ()
		{
				if (GetComponent<MeshRenderer> () != null) {
						GetComponent<MeshRenderer> ().enabled = false;
				}

				if (GetComponent<Collider> () != null) {
						GetComponent<Collider> ().isTrigger = true;
				}
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.tag == "Hero" || col.tag == "hero") {
						if (!string.IsNullOrEmpty (nextChapterObj)) {
								Singleton<UserInfo>.Instance.NextChapterObjName = nextChapterObj;	
						}
						
						Singleton<HeroChecker>.Instance.SetHeroRotAndMove (false, false, false);
						Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange (sceneName);
						// Deactivating the object keeps it from firing again until it is
						// re-enabled.
						gameObject.SetActive (false);
				}
		}
}
