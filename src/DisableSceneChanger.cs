/*
 * When the object is disabled, this stores an optional next-chapter object name on UserInfo and
 * then starts a faded scene change if a scene name is set.
 */
using UnityEngine;

public class DisableSceneChanger : MonoBehaviour
{
		[SerializeField]
		private string sceneName;
		[SerializeField]
		private string nextChapterObj;
	
		private void OnDisable ()
		{
				if (!string.IsNullOrEmpty (nextChapterObj)) {
						Singleton<UserInfo>.Instance.NextChapterObjName = nextChapterObj;	
				}
				
				if (!string.IsNullOrEmpty (sceneName)) {
						Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange (sceneName);
				}
		}
}
