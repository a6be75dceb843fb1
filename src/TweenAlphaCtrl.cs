/*
 * Controls a fading memo panel: fading it in with text or an attached object, running a typewriter
 * effect with skip and exit buttons, then fading it out. Awake builds two fresh TweenAlpha
 * components: fade-in from 0 to 1 over 1.5 s and fade-out from 1 to 0 over 1 s. It also finds the
 * optional SkipBtn, ExitBtn, Cut, Normal and Wrinkle children and a label whose font follows the
 * sub-language. The show methods set EventMgr's action flag and restart the fade-in, and the text
 * variants show the skip button. When the typewriter ends or skip is pressed, the exit button
 * appears and any sound object is released. Exit and DisableObject may unlock the hero, then fade
 * out. When the fade-out finishes, TweenEnded clears the action flag.
 */
using UnityEngine;

public class TweenAlphaCtrl : MonoBehaviour
{
	[SerializeField]
	private TweenAlpha enableTwwen;

	[SerializeField]
	private TweenAlpha disableTween;

	[SerializeField]
	private UITextAlphaActive typeWriterEffect;

	[SerializeField]
	private UILabel uiLb;

	[SerializeField]
	private SuperBlur.SuperBlur superBlur;

	/// <summary>
	/// No code in this class reads or writes this field.
	/// </summary>
	private bool superBlurEnable;

	private UIButton skipBtn;

	private UIButton exitBtn;

	/// <summary>
	/// Sound object handed in by two of the EnableObjectStr overloads. Skip stops its sound, and
	/// DisableObjectEnded deactivates it and clears the reference.
	/// </summary>
	private SoundPlayWithDelay so;

	/// <summary>
	/// When set, closing the panel unlocks the hero only if this object is inactive at that moment;
	/// while it stays active, the hero stays locked.
	/// </summary>
	public GameObject endedObj;

	private GameObject cutUIObj;

	private GameObject normalUIObj;

	private GameObject WrinkleUIObj;

	/// <summary>
	/// Object shown by EnableObjectWithObject and hidden again by OnClickExitBtn.
	/// </summary>
	private GameObject targetUI;

	/// <summary>
	/// Set true by any show call that gets past the fade-in null check. Cleared at the start of
	/// DisableObject, even when no fade-out tween exists.
	/// </summary>
	private bool bisVisible;

	public bool bIsVisible => bisVisible;

	private void Awake()
	{
		// These assignments replace whatever the serialized tween fields held with new components.
		// Both start disabled, so nothing fades until a show or hide call restarts them.
		enableTwwen = base.gameObject.AddComponent<TweenAlpha>();
		enableTwwen.from = 0f;
		enableTwwen.to = 1f;
		enableTwwen.duration = 1.5f;
		enableTwwen.style = UITweener.Style.Once;
		enableTwwen.enabled = false;
		disableTween = base.gameObject.AddComponent<TweenAlpha>();
		disableTween.from = 1f;
		disableTween.to = 0f;
		disableTween.duration = 1f;
		disableTween.style = UITweener.Style.Once;
		disableTween.enabled = false;
		// Only the fade-out reports completion, so EventMgr's action flag is cleared when the
		// fade-out finishes, not when a button is clicked.
		disableTween.SetOnFinished(TweenEnded);
		// A missing child leaves its button field null; most later uses check for null.
		if (base.transform.Find("SkipBtn") != null)
		{
			skipBtn = base.transform.Find("SkipBtn").GetComponent<UIButton>();
			skipBtn.gameObject.SetActive(false);
		}
		if (base.transform.Find("ExitBtn") != null)
		{
			exitBtn = base.transform.Find("ExitBtn").GetComponent<UIButton>();
			exitBtn.gameObject.SetActive(false);
		}
		// Takes the first UILabel on this object or its children. The typewriter is picked up only
		// if it sits on that same label object.
		if (base.gameObject.GetComponentInChildren<UILabel>() != null)
		{
			uiLb = base.gameObject.GetComponentInChildren<UILabel>();
			if (uiLb.GetComponent<UITextAlphaActive>() != null)
			{
				typeWriterEffect = uiLb.GetComponent<UITextAlphaActive>();
			}
			// Any language other than the four listed falls back to the Korean memo font.
			switch (Singleton<UserInfo>.Instance.GetSubLanguage())
			{
			case eLanguage.KOR:
				uiLb.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.korMemoFont;
				break;
			case eLanguage.ENG:
				uiLb.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.engMemoFont;
				break;
			case eLanguage.CHN:
				uiLb.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.chnMemoFont;
				break;
			case eLanguage.JAP:
				uiLb.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.japMemoFont;
				break;
			default:
				uiLb.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.korMemoFont;
				break;
			}
		}
		if (typeWriterEffect != null)
		{
			// Hooks TypeWriterEnded so the buttons swap and the sound is released once the text
			// finishes appearing.
			typeWriterEffect.endedDel += new DefaultDelegate(TypeWriterEnded);
		}
		if (base.transform.Find("Cut") != null)
		{
			cutUIObj = base.transform.Find("Cut").gameObject;
		}
		if (base.transform.Find("Normal") != null)
		{
			normalUIObj = base.transform.Find("Normal").gameObject;
		}
		if (base.transform.Find("Wrinkle") != null)
		{
			WrinkleUIObj = base.transform.Find("Wrinkle").gameObject;
		}
	}

	private void OnDestroy()
	{
		enableTwwen = null;
		disableTween = null;
		typeWriterEffect = null;
		uiLb = null;
		superBlur = null;
		skipBtn = null;
		exitBtn = null;
		so = null;
		endedObj = null;
		cutUIObj = null;
		normalUIObj = null;
		WrinkleUIObj = null;
	}

	/// <summary>
	/// Restarts only the fade-in and the skip button; text, page style and EventMgr's action flag
	/// are left as they are. It reads exitBtn whenever skipBtn exists.
	/// </summary>
	public void EnableObject()
	{
		Debug.LogError("EnableObject");
		if (!(enableTwwen == null))
		{
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			if (skipBtn != null)
			{
				skipBtn.gameObject.SetActive(true);
				exitBtn.gameObject.SetActive(false);
			}
			bisVisible = true;
		}
	}

	/// <summary>
	/// Shows a separate object instead of typed text: clears the label and goes straight to the
	/// exit button. This path reads uiLb, skipBtn and exitBtn without null checks, so all three
	/// must exist.
	/// </summary>
	public void EnableObjectWithObject(GameObject targetObj, eMemoState state = eMemoState.e_None)
	{
		if (!(enableTwwen == null))
		{
			Singleton<EventMgr>.Instance.SetAction(true);
			SetPageUIObject(state);
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			targetUI = targetObj;
			targetObj.SetActive(true);
			uiLb.text = string.Empty;
			skipBtn.gameObject.SetActive(false);
			exitBtn.gameObject.SetActive(true);
			bisVisible = true;
		}
	}

	public void EnableObjectStr(float alphatime, string text, eMemoState state = eMemoState.e_None)
	{
		if (!(enableTwwen == null))
		{
			Singleton<EventMgr>.Instance.SetAction(true);
			SetPageUIObject(state);
			// With a joystick, the label shrinks its content to fit. Nothing here sets it back, so
			// later calls keep that mode.
			if (Singleton<UserInfo>.Instance.bIsJoyStick)
			{
				uiLb.overflowMethod = UILabel.Overflow.ShrinkContent;
			}
			Debug.LogWarning("EnableObjectStr");
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			// Clearing endedObj makes the later hero unlock unconditional for this text.
			endedObj = null;
			if (uiLb != null && typeWriterEffect != null)
			{
				uiLb.text = text;
				typeWriterEffect.ResetToBeginning(alphatime, text);
				if (skipBtn != null)
				{
					skipBtn.gameObject.SetActive(true);
					exitBtn.gameObject.SetActive(false);
				}
			}
			bisVisible = true;
		}
	}

	/// <summary>
	/// endObj holds the hero locked on close for as long as endObj stays active.
	/// </summary>
	public void EnableObjectStr(GameObject endObj, float alphatime, string text, eMemoState state = eMemoState.e_None)
	{
		if (!(enableTwwen == null))
		{
			Singleton<EventMgr>.Instance.SetAction(true);
			SetPageUIObject(state);
			if (Singleton<UserInfo>.Instance.bIsJoyStick)
			{
				uiLb.overflowMethod = UILabel.Overflow.ShrinkContent;
			}
			endedObj = endObj;
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			if (uiLb != null && typeWriterEffect != null)
			{
				uiLb.text = text;
				typeWriterEffect.ResetToBeginning(alphatime, text);
				if (skipBtn != null)
				{
					skipBtn.gameObject.SetActive(true);
					exitBtn.gameObject.SetActive(false);
				}
			}
			bisVisible = true;
		}
	}

	/// <summary>
	/// Stores the sound object so skip can stop it and the end of typing can deactivate it;
	/// endedObj is cleared as in the first overload.
	/// </summary>
	public void EnableObjectStr(SoundPlayWithDelay inSo, float alphaTime, string text, eMemoState state = eMemoState.e_None)
	{
		if (!(enableTwwen == null))
		{
			Singleton<EventMgr>.Instance.SetAction(true);
			SetPageUIObject(state);
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			so = inSo;
			endedObj = null;
			if (uiLb != null && typeWriterEffect != null)
			{
				uiLb.text = text;
				typeWriterEffect.ResetToBeginning(alphaTime, text);
				if (skipBtn != null)
				{
					skipBtn.gameObject.SetActive(true);
					exitBtn.gameObject.SetActive(false);
				}
			}
			bisVisible = true;
		}
	}

	public void EnableObjectStr(SoundPlayWithDelay inSo, GameObject endObj, float alphaTime, string text, eMemoState state = eMemoState.e_None)
	{
		if (!(enableTwwen == null))
		{
			Singleton<EventMgr>.Instance.SetAction(true);
			SetPageUIObject(state);
			enableTwwen.ResetToBeginning();
			enableTwwen.enabled = true;
			so = inSo;
			endedObj = endObj;
			if (uiLb != null && typeWriterEffect != null)
			{
				uiLb.text = text;
				typeWriterEffect.ResetToBeginning(alphaTime, text);
				if (skipBtn != null)
				{
					skipBtn.gameObject.SetActive(true);
					exitBtn.gameObject.SetActive(false);
				}
			}
			bisVisible = true;
		}
	}

	/// <summary>
	/// Does nothing unless all three page children exist. Otherwise it hides all three and shows
	/// one; e_None and any unlisted state fall back to Cut.
	/// </summary>
	private void SetPageUIObject(eMemoState state)
	{
		if (cutUIObj == null || normalUIObj == null || WrinkleUIObj == null)
		{
			return;
		}
		cutUIObj.SetActive(false);
		normalUIObj.SetActive(false);
		WrinkleUIObj.SetActive(false);
		switch (state)
		{
		case eMemoState.e_Cut:
			cutUIObj.SetActive(true);
			break;
		case eMemoState.e_Normal:
			normalUIObj.SetActive(true);
			break;
		case eMemoState.e_Wrinkle:
			WrinkleUIObj.SetActive(true);
			break;
		default:
			cutUIObj.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Called through the typewriter's endedDel once the text has fully appeared.
	/// </summary>
	public void TypeWriterEnded()
	{
		if (skipBtn != null)
		{
			skipBtn.gameObject.SetActive(false);
		}
		if (exitBtn != null)
		{
			exitBtn.gameObject.SetActive(true);
		}
		DisableObjectEnded();
	}

	public void TweenEnded()
	{
		Singleton<EventMgr>.Instance.SetAction(false);
	}

	/// <summary>
	/// Hero unlock rule: a null endedObj unlocks the hero. An inactive endedObj unlocks the hero
	/// and is cleared. An active one leaves the hero locked and stays stored for the next close.
	/// </summary>
	public void DisableObject()
	{
		Debug.LogError("DisableObjs");
		bisVisible = false;
		if (!(disableTween == null))
		{
			if (skipBtn != null)
			{
				skipBtn.gameObject.SetActive(false);
			}
			if (exitBtn != null)
			{
				exitBtn.gameObject.SetActive(false);
			}
			disableTween.ResetToBeginning();
			disableTween.enabled = true;
			if (endedObj != null)
			{
				if (!endedObj.activeSelf)
				{
					Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
					endedObj = null;
				}
			}
			else
			{
				Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
				endedObj = null;
			}
		}
	}

	/// <summary>
	/// Deactivates the sound object's GameObject and drops the reference, so a second call does
	/// nothing.
	/// </summary>
	public void DisableObjectEnded()
	{
		Debug.LogError("DisableObjectEnded");
		if (so != null)
		{
			so.gameObject.SetActive(false);
			so = null;
		}
	}

	/// <summary>
	/// Finishes the text at once and stops the sound, then does the same button swap and sound
	/// release as the natural end of typing.
	/// </summary>
	public void OnClickSkipBtn()
	{
		if (uiLb != null && typeWriterEffect != null)
		{
			typeWriterEffect.SkipText();
		}
		if (so != null)
		{
			so.SoundStop();
		}
		if (skipBtn != null)
		{
			skipBtn.gameObject.SetActive(false);
		}
		if (exitBtn != null)
		{
			exitBtn.gameObject.SetActive(true);
		}
		DisableObjectEnded();
	}

	/// <summary>
	/// Runs the same unlock rule as DisableObject before calling it. When endedObj is null or
	/// inactive, SetHeroRotAndMove(true, true, true) ends up called twice, once here and once in
	/// DisableObject.
	/// </summary>
	public void OnClickExitBtn()
	{
		Debug.LogError("ExitBtn");
		if (exitBtn != null)
		{
			exitBtn.gameObject.SetActive(false);
		}
		if (endedObj != null)
		{
			if (!endedObj.activeSelf)
			{
				Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
				endedObj = null;
			}
		}
		else
		{
			Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
			endedObj = null;
		}
		if (targetUI != null)
		{
			targetUI.SetActive(false);
			targetUI = null;
		}
		DisableObject();
	}
}
