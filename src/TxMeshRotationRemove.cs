/*
 * Lays a string out as one pooled TextMeshPro object per character under this singleton's
 * transform, then animates those letters. The animations are a staggered fade-in, a
 * scatter-and-fade removal, or a chase along a Bezier curve or a TxMeshPath. The first language
 * change builds a chained pool of 500 letter objects; later changes only swap the font and hide
 * the pool. Each SetText variant hides every letter, moves this object to the given pose and
 * activates the first chars.Length pool entries. Every animation walks the list only up to the
 * first inactive entry, so that visible prefix is the state layout and animation share.
 * TextMeshVisible stops all coroutines, which cancels any running animation; each animation that
 * finishes calls AniEnded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class TxMeshRotationRemove : Singleton<TxMeshRotationRemove> {

	[SerializeField]
	private TMP_FontAsset fontAsset;
	[SerializeField]
	private TMP_FontAsset korFontAsset;
	[SerializeField]
	private TMP_FontAsset engFontAsset;
	[SerializeField]
	private TMP_FontAsset chnFontAsset;
	[SerializeField]
	private TMP_FontAsset japFontAsset;
	/// <summary>
	/// The letter pool: entry i shows character i of the current text, and only a leading run of
	/// entries is active, which the loops below rely on when they stop at the first inactive one.
	/// </summary>
	public List<TxRemove> tmList;
	/// <summary>
	/// Length of the most recently laid out string; the fade stagger divides by it, and PathFollow
	/// uses strLength - 1 as the index of the last letter.
	/// </summary>
	int strLength;
	[SerializeField]
	private Transform target;
	BezierCurve bezierCurve;
	public bool bIsMove = false;
	float distance;
	int currentPath = 0;
	float speed;
	/// <summary>
	/// Total fade-in time read only by the parameterless AnimateVertexAlpha and its
	/// TextMeshSetAlpha.
	/// </summary>
	public float fadeDelay;
	bool bIsInit = false;
	int fSize;
	/// <summary>
	/// Set whenever text is laid out and cleared as soon as a removal starts, so each shown text
	/// can be removed only once.
	/// </summary>
	bool bIsActived = false;
	bool bisTriggerRemove = false;
	[Header("UI Normal Sub Font")]
	public Font korNorFont;
	public Font engNorFont;
	public Font chnNorFont;
	public Font japNorFont;
	[Header("UI MemoFonts")]
	public Font korMemoFont;
	public Font engMemoFont;
	public Font chnMemoFont;
	public Font japMemoFont;
	/// <summary>
	/// Pool size; SetText indexes tmList by character position, so a string longer than this cannot
	/// be laid out in full.
	/// </summary>
	int maxCount = 500;
	float reachDistance = 0.2f;

	public TMP_FontAsset FontAsset
	{
		get
		{
			return fontAsset;
		}
	}

	public bool bIsTriggerRemove
	{
		get
		{
			return bisTriggerRemove;
		}
		set
		{
			bisTriggerRemove = value;
		}
	}

	/// <summary>
	/// Init is guarded by bIsInit, so an earlier call to Init makes this one a no-op.
	/// </summary>
	void Start()
	{
		Init ();
	}

	public override void Init()
	{
		if (bIsInit)
			return;

		// The box trigger is added only when none exists: 18 x 25 x 3 in local units, used by
		// OnTriggerEnter.
		gameObject.layer = 15;
		if(GetComponent<BoxCollider>() == null)
		{
			BoxCollider boxCollider = gameObject.AddComponent<BoxCollider> ();
			boxCollider.size = new Vector3 (18, 25, 3);
			boxCollider.isTrigger = true;
		}

		// DontDestroyOnLoad applies only in play mode, and Init can also run in edit mode through
		// TestSetText.
		if (Application.isPlaying) {
			DontDestroyOnLoad (this);
		}

		// Marked before the language call so that any nested call to Init returns at once.
		bIsInit = true;

		// Builds the pool on first use with the font for the user's sub language, then hides every
		// letter.
		SetChangeLanguage ( Singleton<UserInfo>.instance.GetSubLanguage ());

		Debug.Log ("TmList : " + tmList.Count.ToString());

		TextMeshVisible (false);
	}

	/// <summary>
	/// 언어 변경 함수
	/// </summary>
	public void SetChangeLanguage(){
		// A null list means no pool exists yet: 500 hidden letter objects are created under this
		// transform and chained, each item's parentTr pointing to the previous one and the
		// previous item's childTr to it, with index 0 as root.
		if (tmList == null)
		{
			tmList = new List<TxRemove> ();
			for (int i = 0; i < maxCount; i++) 
			{
				GameObject textmeshObj = new GameObject ();
				textmeshObj.name = "TextMesh";
				textmeshObj.layer = gameObject.layer;
				TextMeshPro tmpText = textmeshObj.AddComponent<TextMeshPro> ();
				textmeshObj.transform.SetParent (transform);
				textmeshObj.transform.localPosition = Vector3.zero;
				textmeshObj.transform.localRotation = Quaternion.identity;
				textmeshObj.transform.localScale = Vector3.one;
				TxPathFollowItem pathFollowItem = textmeshObj.AddComponent<TxPathFollowItem> ();

				tmpText.alignment = TextAlignmentOptions.Center;
				// A placeholder character gives each new letter initial content until SetText
				// replaces it.
				tmpText.SetText ("a");
				if (fontAsset != null) {
					tmpText.font = fontAsset;
				}
				TxRemove item = new TxRemove ();
				item.tm = tmpText;
				item.pathItem = pathFollowItem;
				tmList.Add (item);

				if (i == 0) {
					tmList [i].pathItem.bIsRoot = true;
				} else {
					if (i < maxCount - 1) {
						tmList [i - 1].pathItem.childTr = tmList [i].pathItem;
					}
					tmList [i].pathItem.parentTr = tmList [i - 1].pathItem;
				}
				textmeshObj.SetActive (false);
			}
		} else {
			// With an existing pool only the font is swapped; text is cleared and every letter
			// hidden, so any shown text must be laid out again.
			for (int i = 0; i < tmList.Count; i++){
				tmList [i].tm.font = fontAsset;
				tmList [i].tm.text = string.Empty;
				tmList [i].tm.gameObject.SetActive (false);
			}				
		}
	}

	/// <summary>
	/// The font is picked from the language UserInfo reports; any value outside the four cases
	/// falls back to the Korean asset. The pool is then built or reset as in the parameterless
	/// overload.
	/// </summary>
	public void SetChangeLanguage(eLanguage inLanguage){
		Debug.Log ("<color=blue>"+inLanguage.ToString ()+"</color>");
		switch (Singleton<UserInfo>.instance.GetSubLanguage ()) {

		case eLanguage.KOR:
			fontAsset = korFontAsset;
			break;
		case eLanguage.ENG:
			fontAsset = engFontAsset;
			break;
		case eLanguage.CHN:
			fontAsset = chnFontAsset;
			break;
		case eLanguage.JAP:
			fontAsset = japFontAsset;
			break;
		default:
			fontAsset = korFontAsset;
			break;
		}

		if (tmList == null)
		{
			tmList = new List<TxRemove> ();
			for (int i = 0; i < maxCount; i++) 
			{
				GameObject textmeshObj = new GameObject ();
				textmeshObj.name = "TextMesh";
				textmeshObj.layer = gameObject.layer;
				TextMeshPro tmpText = textmeshObj.AddComponent<TextMeshPro> ();
				textmeshObj.transform.SetParent (transform);
				textmeshObj.transform.localPosition = Vector3.zero;
				textmeshObj.transform.localRotation = Quaternion.identity;
				textmeshObj.transform.localScale = Vector3.one;
				TxPathFollowItem pathFollowItem = textmeshObj.AddComponent<TxPathFollowItem> ();

				tmpText.alignment = TextAlignmentOptions.Center;
				tmpText.SetText ("a");
				if (fontAsset != null) {
					tmpText.font = fontAsset;
				}
				TxRemove item = new TxRemove ();
				item.tm = tmpText;
				item.pathItem = pathFollowItem;
				tmList.Add (item);

				if (i == 0) {
					tmList [i].pathItem.bIsRoot = true;
				} else {
					if (i < maxCount) {
						tmList [i - 1].pathItem.childTr = tmList [i].pathItem;
					}
					tmList [i].pathItem.parentTr = tmList [i - 1].pathItem;
				}
				textmeshObj.SetActive (false);
			}
		} else {
			for (int i = 0; i < tmList.Count; i++){
				tmList [i].tm.font = fontAsset;
				tmList [i].tm.text = string.Empty;
				tmList [i].tm.gameObject.SetActive (false);
			}				
		}
	}

	/// <summary>
	/// Starts a one-second removal only when a collider tagged Hero or hero enters, text is
	/// currently shown and bIsTriggerRemove has been set.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.tag.Equals ("Hero") || col.tag.Equals ("hero")) {
			if (bIsActived) {
				Debug.LogError ("Hero");
				if (bisTriggerRemove) {
					SetRotationRemove (1f);
				}
			}	
		}
	}

	/// <summary>
	/// Set Font Path Follow
	/// </summary>
	/// <param name="pathObj"></param>
	public void PlayPathFollowMeshs(TxMeshPath pathObj)
	{
		// An inactive first letter means no text is shown, so nothing is started.
		if (!tmList [0].tm.gameObject.activeSelf) {
			return;
		}
		for (int i = 0; i < tmList.Count; i++) {
			if (!tmList [i].tm.gameObject.activeSelf) {
				break;
			}
			tmList [i].pathItem.PathObj = pathObj;
		}
		// Every visible letter gets the path object, but only the root item's PlayPathFollow is
		// called, with alpha enabled.
		tmList [0].pathItem.PlayPathFollow (pathObj, true);
	}

	/// <summary>
	/// Same as the other overload, but it also hands each visible letter the play time and speed
	/// and passes bAlpha to the root.
	/// </summary>
	public void PlayPathFollowMeshs(TxMeshPath pathObj, float followTime, float followSpeed, bool bAlpha)
	{
		if (!tmList [0].tm.gameObject.activeSelf) {
			return;
		}
		for (int i = 0; i < tmList.Count; i++) {
			if (!tmList [i].tm.gameObject.activeSelf) {
				break;
			}
			tmList [i].pathItem.PathObj = pathObj;
			tmList [i].pathItem.pathPlayTime = followTime;
			tmList [i].pathItem.followSpeed = followSpeed;
		}
		tmList [0].pathItem.PlayPathFollow (pathObj, bAlpha);
	}

	public void SetParent(Transform par)
	{
		// A null parent is ignored, so the current parent stays.
		if (par != null) {
			this.transform.SetParent (par);
		}
	}


	/// <summary>
	/// Lays out with the given font size and fades the letters in over fadeTime, one after another
	/// from the left.
	/// </summary>
	public void SetActiveTextWithAlpha(Transform pos, string inStr, float fontSize, float fadeTime)
	{
		SetText (inStr, pos, fadeTime, fontSize);
	}

	/// <summary>
	/// Behaves exactly like SetActiveTextWithAlpha.
	/// </summary>
	public void SetActiveTextWithAlphaFollow(Transform pos, string inStr, float fontSize, float fadeTime)
	{
		SetText (inStr, pos, fadeTime, fontSize);
	}

	/// <summary>
	/// Lays out at the default font size with every letter at full alpha at once; no fade runs.
	/// </summary>
	public void SetActiveText(Transform pos, string inStr)
	{
		SetText (inStr, pos);
	}


	/// <summary>
	/// Set Font Path Follow
	/// </summary>
	/// <param name="inBezier"></param>
	/// <param name="followSpeed"></param>
	public void StartPathFollowing(BezierCurve inBezier, float followSpeed)
	{
		// PathFollow reads the speed field on every frame, so a later call here also changes the
		// speed of a run already in progress.
		bezierCurve = inBezier;
		speed = followSpeed;
		StartCoroutine (PathFollow (inBezier));
	}

	/// <summary>
	/// Ignored unless text is shown; the coroutine clears bIsActived before its first yield, so a
	/// second call in the same frame is ignored too.
	/// </summary>
	public void SetRotationRemove()
	{
		Debug.LogError ("@@@ SetRotationRemove");
		if (!bIsActived) {
			return;
		}
		StartCoroutine (RotationRemove ());
	}

	/// <summary>
	/// Like the parameterless overload, but the scatter and fade last InDelay seconds instead of 2.
	/// </summary>
	public void SetRotationRemove(float InDelay)
	{
		Debug.LogError ("@@@ SetRotationRemove : " + InDelay.ToString());
		if (!bIsActived) {
			return;
		}
		StartCoroutine (RotationRemove (InDelay));
	}

	/// <summary>
	/// Lays text out in this object's local space at the pose of pos, keeping the current font size
	/// and setting full alpha.
	/// </summary>
	void SetText(string inStr, Transform pos)
	{
		bIsActived = true;
		TextMeshVisible (false);
		transform.position = pos.position;
		transform.rotation = pos.rotation;

		char[] chars = inStr.ToCharArray ();
		bool bIsSpace = false;
		bool bIsEnter = false;
		strLength = chars.Length;

		int enterCount = 1;
		float maxFontCountParent = 1f;
		float maxFontCount = 1f;
		for (int i = 0; i < chars.Length; i++) {
			maxFontCount += 1f;

			// Each line break adds a line to enterCount. The letters counted up to a break (plus one)
			// become maxFontCountParent when they beat it; only then does the count restart, and the
			// last line, with no break after it, is never counted.
			if (chars [i].Equals ('\n')) {
				enterCount += 1;
				if (maxFontCount > maxFontCountParent) {
					maxFontCountParent = maxFontCount;
					maxFontCount = 1;
				}
			}
		}

		// Halved, this becomes the left edge of each line. Example: "ab\ncd" counts 4 at the
		// break, so lines start at x = -2.
		maxFontCountParent *= 0.5f;

		for (int i = 0; i < chars.Length; i++) {
			// Rotation is reset because a removal or path follow may have left the letter turned.
			tmList[i].tm.SetText (chars [i].ToString ());
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			tmList[i].tm.alpha = 1;

			// The flags describe only the current character and are cleared at the end of each
			// pass.
			if (chars [i].Equals (' ')) {
				bIsSpace = true;
			}

			if (chars [i].Equals ('\n')) {
				bIsEnter = true;
			}

			tmList[i].tm.gameObject.SetActive (true);
			if (i == 0) {
				// The first letter sits enterCount line heights up, so the block starts higher the
				// more lines the text has.
				tmList[i].tm.transform.localPosition = new Vector3 (-maxFontCountParent, tmList[i].tm.preferredHeight * enterCount, 0f);
			} else {
				// A newline character starts a new line at the left edge, one line height down. A
				// letter after an ordinary character steps right by the previous letter's
				// preferred width. A space steps by its own preferred width times 550. A letter
				// after a newline keeps that newline's height and steps by its width.
				tmList[i].tm.transform.localPosition = new Vector3 (bIsEnter ? -maxFontCountParent : !bIsSpace ? 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i - 1].tm.preferredWidth : 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i].tm.preferredWidth * 550f, 
					!bIsEnter ? tmList [i - 1].tm.transform.localPosition.y : tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight, 0);
			}
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			bIsSpace = false;
			bIsEnter = false;
		}
	}

	/// <summary>
	/// Same layout as the Transform overload, but placed at a world position with no rotation.
	/// </summary>
	void SetText(string inStr, Vector3 pos)
	{
		bIsActived = true;
		TextMeshVisible (false);
		transform.position = pos;
		transform.rotation = Quaternion.identity;

		char[] chars = inStr.ToCharArray ();
		bool bIsSpace = false;
		bool bIsEnter = false;
		strLength = chars.Length;

		int enterCount = 1;
		float maxFontCountParent = 1f;
		float maxFontCount = 1f;
		for (int i = 0; i < chars.Length; i++) {
			maxFontCount += 1f;

			if (chars [i].Equals ("\n")) {
				enterCount += 1;
				if (maxFontCount > maxFontCountParent) {
					maxFontCountParent = maxFontCount;
					maxFontCount = 1;
				}
			}
		}

		maxFontCountParent *= 0.5f;

		for (int i = 0; i < chars.Length; i++) {
			tmList[i].tm.SetText (chars [i].ToString ());
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			tmList[i].tm.alpha = 1;

			if (chars [i].Equals (' ')) {
				bIsSpace = true;
			}

			if (chars [i].Equals ('\n')) {
				bIsEnter = true;
			}

			tmList[i].tm.gameObject.SetActive (true);
			if (i == 0) {
				tmList[i].tm.transform.localPosition = new Vector3 (-maxFontCountParent, tmList[i].tm.preferredHeight * enterCount, 0f);
			} else {
				tmList[i].tm.transform.localPosition = new Vector3 (bIsEnter ? -maxFontCountParent : !bIsSpace ? 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i - 1].tm.preferredWidth : 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i].tm.preferredWidth * 550f, 
					!bIsEnter ? tmList [i - 1].tm.transform.localPosition.y : tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight, 0);
			}
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			bIsSpace = false;
			bIsEnter = false;
		}
	}

	/// <summary>
	/// Unlike the other layouts, alpha is not set here: letters keep the 0 that TextMeshVisible
	/// left, and AnimateVertexAlpha raises it over fadeTime.
	/// </summary>
	void SetText(string inStr, Transform pos, float fadeTime, float fontSize)
	{
		bIsActived = true;
		TextMeshVisible (false);

		transform.position = pos.position;
		transform.rotation = pos.rotation;

		char[] chars = inStr.ToCharArray ();
		bool bIsSpace = false;
		bool bIsEnter = false;
		strLength = chars.Length;

		int enterCount = 1;
		float maxFontCountParent = 1f;
		float maxFontCount = 1f;
		for (int i = 0; i < chars.Length; i++) {
			maxFontCount += 1f;

			if (chars [i].Equals ('\n')) {
				enterCount += 1;
				if (maxFontCount > maxFontCountParent) {
					maxFontCountParent = maxFontCount;
					maxFontCount = 1;
				}
			}
		}

		maxFontCountParent *= 0.5f;
		// The left edge scales with the font size, since letter widths grow with it too.
		maxFontCountParent *= fontSize;

		// An exception, such as an index beyond the pool, is logged and ends the layout at that
		// letter, but the fade below still starts.
		try{
		for (int i = 0; i < chars.Length; i++) {
			tmList[i].tm.SetText (chars [i].ToString ());
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			tmList[i].tm.fontSize = fontSize;

			if (chars [i].Equals (' ')) {
				bIsSpace = true;
			}

			if (chars [i].Equals ('\n')) {
				bIsEnter = true;
			}

			tmList[i].tm.gameObject.SetActive (true);
			if (i == 0) {
				tmList[i].tm.transform.localPosition = new Vector3 (-maxFontCountParent, tmList[i].tm.preferredHeight * enterCount, 0f);
			} else {

				// Only the width of a space differs by language: fontSize times 10 for Korean and
				// English, 15 for Chinese and 20 for Japanese. For any other sub language, letters
				// after the first keep their previous local positions.
				switch (Singleton<UserInfo>.instance.GetSubLanguage ()) {
				case eLanguage.KOR:
					tmList [i].tm.transform.localPosition = new Vector3 (
						bIsEnter ? -maxFontCountParent :
						!bIsSpace ?
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i - 1].tm.preferredWidth :
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i].tm.preferredWidth * fontSize * 10f,
						!bIsEnter ?
						tmList [i - 1].tm.transform.localPosition.y :
						tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight, 
						0);
					break;
				case eLanguage.ENG:
					// English steps by the narrower of the two neighbouring letters plus a small
					// gap. Example: widths 0.5 then 0.3 step 0.31; widths 0.3 then 0.5 step 0.32.
					tmList [i].tm.transform.localPosition = new Vector3 (
						bIsEnter ? -maxFontCountParent : 
						!bIsSpace ?
						tmList[i - 1].tm.preferredWidth > tmList[i].tm.preferredWidth ?
						0.01f + tmList [i - 1].tm.transform.localPosition.x + 
						tmList [i].tm.preferredWidth : 0.02f + tmList [i - 1].tm.transform.localPosition.x + 
						tmList [i - 1].tm.preferredWidth :
						tmList [i - 1].tm.transform.localPosition.x + 
						tmList [i].tm.preferredWidth * fontSize * 10f,
						!bIsEnter ?
						tmList [i - 1].tm.transform.localPosition.y :
						tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight,
						0);
					break;
				case eLanguage.CHN:
					tmList [i].tm.transform.localPosition = new Vector3 (
						bIsEnter ? -maxFontCountParent :
						!bIsSpace ?
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i - 1].tm.preferredWidth :
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i].tm.preferredWidth * fontSize * 15f,
						!bIsEnter ?
						tmList [i - 1].tm.transform.localPosition.y :
						tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight,
						0);
					break;
				case eLanguage.JAP:
					tmList [i].tm.transform.localPosition = new Vector3 (
						bIsEnter ? -maxFontCountParent :
						!bIsSpace ?
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i - 1].tm.preferredWidth :
						tmList [i - 1].tm.transform.localPosition.x +
						tmList [i].tm.preferredWidth * fontSize * 20f,
						!bIsEnter ?
						tmList [i - 1].tm.transform.localPosition.y :
						tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight,
						0);
					break;
				}

			}
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			bIsSpace = false;
			bIsEnter = false;
		}
		}catch(System.Exception e){
			Debug.LogError ("e : " + e);
		}
		// Runs after layout even if it stopped early; TextMeshVisible has already stopped any
		// earlier fade.
		StartCoroutine(AnimateVertexAlpha (fadeTime));
	}

	public void TestSetText(string inStr, Transform pos, float fadeTime, float fontSize)
	{
		// In play mode this only hides the letters; the layout runs only in edit mode,
		// initialising first if needed.
		if (Application.isPlaying) {
			TextMeshVisible (false);
			return;
		}
		if (!bIsInit) {	
			Init ();
		}
		bIsActived = true;
		TextMeshVisible (false);

		transform.position = pos.position;
		transform.rotation = pos.rotation;

		char[] chars = inStr.ToCharArray ();
		bool bIsSpace = false;
		bool bIsEnter = false;
		strLength = chars.Length;

		int enterCount = 1;
		float maxFontCountParent = 1f;
		float maxFontCount = 1f;
		for (int i = 0; i < chars.Length; i++) {
			maxFontCount += 1f;

			if (chars [i].Equals ("\n")) {
				enterCount += 1;
				if (maxFontCount > maxFontCountParent) {
					maxFontCountParent = maxFontCount;
					maxFontCount = 1;
				}
			}
		}

		maxFontCountParent *= 0.5f;
		maxFontCountParent *= fontSize;

		for (int i = 0; i < chars.Length; i++) {
			tmList[i].tm.SetText (chars [i].ToString ());
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			tmList[i].tm.fontSize = fontSize;
			tmList[i].tm.alpha = 1;

			// The current font is reapplied here, since edit-mode letters may still carry another
			// asset.
			if (fontAsset != null) {
				tmList [i].tm.font = fontAsset;
			}

			if (chars [i].Equals (' ')) {
				bIsSpace = true;
			}

			if (chars [i].Equals ('\n')) {
				bIsEnter = true;
			}

			tmList[i].tm.gameObject.SetActive (true);
			if (i == 0) {
				tmList[i].tm.transform.localPosition = new Vector3 (-maxFontCountParent, tmList[i].tm.preferredHeight * enterCount, 0f);
			} else {
				// Spaces use the factor 15 whatever the sub language is.
				tmList[i].tm.transform.localPosition = new Vector3 (bIsEnter ? -maxFontCountParent : !bIsSpace ? 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i - 1].tm.preferredWidth : 
					tmList [i - 1].tm.transform.localPosition.x + tmList [i].tm.preferredWidth * fontSize * 15f, 
					!bIsEnter ? tmList [i - 1].tm.transform.localPosition.y : tmList [i - 1].tm.transform.localPosition.y - tmList [i].tm.preferredHeight, 0);
			}
			tmList [i].tm.transform.localRotation = Quaternion.identity;
			bIsSpace = false;
			bIsEnter = false;
		}
	}

	/// <summary>
	/// Lays out a fixed multi-line sample at the world origin through the Vector3 layout.
	/// </summary>
	void TestTm()
	{
		Debug.Log ("#####");
		SetText ("작가에게서 연락이 끊긴 지 넉달 째라는 소식을 들었다. \n발간하는 책 마다 베스트셀러에 오르며 사람들 입에 오르내리던 일류 작가의 연락두절은 사회적으로 꽤나 관심을 끌었다. \n인간의 본성을 심도 있게 풀어낸 소설로 인간의 ‘선함’을 재조명한 작가는 일약 스타덤에 올랐으나, \n10여년 전 아내가 끔찍하게 살해당한 사건 후에 거의 활동이 없다시피 했었다.\n그런 작가가 다시 글을 쓴다는 소식을 많은 사람들의 가슴을 설레게 했다. ", new Vector3(0,0,0));
	}

	void TestStr()
	{
		SetText ("Hellow World!\nselrovia\nUmbelt", Vector3.zero);
	}

	public void TextMeshVisible(bool b){

		// Stopping every coroutine first cancels any fade, removal or path follow in progress, and
		// that run then never reaches AniEnded. With no pool, nothing more happens.
		StopAllCoroutines ();

		if (tmList == null)
			return;
		
		// Alpha goes to 0 as well as the object being deactivated, so fade layouts that skip
		// setting alpha start invisible.
		for(int i = 0; i < tmList.Count; i++)
		{
			tmList [i].tm.alpha = 0;
			tmList[i].tm.gameObject.SetActive (false);
		}
	}

	IEnumerator RotationRemove()
	{
		bIsActived = false; // 한번만 실행되게
		for (int i = 0; i < tmList.Count; i++) {
			if (!tmList [i].tm.gameObject.activeSelf) {
				break;
			}
			// Each axis gets a random step in [-0.05, 0.05]; scaled by 0.1 below, a letter moves
			// at most 0.005 per axis in each frame.
			tmList [i].dirMove = new Vector3 (Random.Range (-0.05f, 0.05f), Random.Range (-0.05f, 0.05f), Random.Range (-0.05f, 0.05f));
			tmList [i].dirRot = Random.rotation;
		}

		float StartTime = Time.time;
		float DelayTime = 2f;
		float EndTime = StartTime + DelayTime;

		while (true) {

			// Alpha runs linearly from 1 to 0 over the 2 seconds. Example: 0.5 s in gives (2 -
			// 0.5) / 2 = 0.75.
			float clampVal = Mathf.Clamp ((EndTime - Time.time) / DelayTime, 0, 1);

			for (int i = 0; i < tmList.Count; i++) {
				if (!tmList [i].tm.gameObject.activeSelf) {
					break;
				}
				tmList [i].tm.alpha = clampVal;
				// Translate uses the letter's own axes, and the step is taken once per frame, not
				// scaled by time.
				tmList [i].tm.transform.Translate (tmList [i].dirMove*0.1f);
				tmList [i].tm.transform.localRotation = Quaternion.Slerp (tmList [i].tm.transform.localRotation, tmList [i].dirRot, Time.deltaTime);
			}

			// The loop breaks only after a frame past EndTime, so the last drawn frame shows alpha
			// 0 before the letters are hidden.
			if (EndTime < Time.time)
				break;
			yield return null;
		}

		// Hiding also stops every coroutine, including this one after it finishes; AniEnded then
		// detaches the object.
		TextMeshVisible (false);
		AniEnded ();
		yield return null;
	}

	IEnumerator RotationRemove(float InDelay)
	{
		bIsActived = false; // 한번만 실행되게
		for (int i = 0; i < tmList.Count; i++) {
			if (!tmList [i].tm.gameObject.activeSelf) {
				break;
			}
			tmList [i].dirMove = new Vector3 (Random.Range (-0.05f, 0.05f), Random.Range (-0.05f, 0.05f), Random.Range (-0.05f, 0.05f));
			tmList [i].dirRot = Random.rotation;
		}

		float StartTime = Time.time;
		float EndTime = StartTime + InDelay;

		while (true) {

			// InDelay is the divisor here, so alpha falls from 1 to 0 across exactly InDelay
			// seconds.
			float clampVal = Mathf.Clamp ((EndTime - Time.time) / InDelay, 0, 1);

			for (int i = 0; i < tmList.Count; i++) {
				if (!tmList [i].tm.gameObject.activeSelf) {
					break;
				}
				tmList [i].tm.alpha = clampVal;
				tmList [i].tm.transform.Translate (tmList [i].dirMove*0.1f);
				tmList [i].tm.transform.localRotation = Quaternion.Slerp (tmList [i].tm.transform.localRotation, tmList [i].dirRot, Time.deltaTime);
			}

			if (EndTime < Time.time)
				break;
			yield return null;
		}

		TextMeshVisible (false);
		AniEnded ();
		yield return null;
	}

	IEnumerator PathFollow(BezierCurve bezierCurve)
	{
		// The first phase gathers the letters at the curve's start, and the second runs them along
		// the curve as a trail.
		float StartTime = Time.time;
		float MoveTime = 2f;
		float EndTime = StartTime + MoveTime;

		for (int i = 0; i < tmList.Count; i++) {
			if (!tmList [i].tm.gameObject.activeSelf) {
				break;
			}
			tmList [i].dirRot = Random.rotation;
		}


		while (true) 
		{
			for (int i = 0; i < tmList.Count; i++) {
				if (!tmList [i].tm.gameObject.activeSelf) {
					break;
				}
				if (i == 0) {
					// The lead letter closes deltaTime * speed of the remaining gap each frame
					// (speed 5 at 60 fps closes about 8 %), and the rest close a fifth of that.
					// Every letter spins 1440 degrees per second.
					tmList [0].tm.transform.position = Vector3.Lerp (tmList [0].tm.transform.position, bezierCurve.GetPointAt (0f), Time.deltaTime * speed);
				} else {
					tmList [i].tm.transform.position = Vector3.Lerp (tmList [i].tm.transform.position, bezierCurve.GetPointAt (0f), Time.deltaTime * (speed * 0.2f));
				}
				tmList [i].tm.transform.Rotate (0f, 0f, Time.deltaTime * 1440);
			}


			// Phase one ends only after 2 seconds, and only once the last letter is within 0.01 of
			// the curve's start, so a very low speed lengthens it.
			if (EndTime < Time.time && Vector3.Distance (tmList[strLength - 1].tm.transform.position, bezierCurve.GetPointAt (0f)) <= 0.01f) {
				break;
			}
			yield return null;
		}

		float clampVal = 0f;
		StartTime = Time.time;
		// The second phase lasts 4 seconds, over which clampVal runs from 0 to 1.
		MoveTime = 4f;
		EndTime = StartTime + MoveTime;
		while (true) {

			clampVal = 1 - Mathf.Clamp ((EndTime - Time.time) / MoveTime, 0, 1);

			for (int i = 0; i < tmList.Count; i++) {
				if (!tmList [i].tm.gameObject.activeSelf) {
					break;
				}
				if (i == 0) {
					// The lead letter is placed exactly on the curve at the normalised time, while
					// each follower closes on the letter before it, forming a trail. The spin
					// slows to 45 degrees per second.
					tmList [0].tm.transform.position = bezierCurve.GetPointAt (clampVal);
				} else {
					tmList [i].tm.transform.position = Vector3.Lerp (tmList [i].tm.transform.position, tmList [i-1].tm.transform.position, Time.deltaTime * speed);
				}
				tmList [i].tm.transform.Rotate (0f, 0f, Time.deltaTime * 45);
			}

			// Phase two ends only once the trail's last letter is within 0.01 of the curve's end,
			// which can be well after the 4 seconds.
			if (EndTime < Time.time && Vector3.Distance (tmList[strLength - 1].tm.transform.position, bezierCurve.GetPointAt (1f)) <= 0.01f) {
				break;
			}
			yield return null;
		}
		// The letters are hidden after the run; the fade animations, by contrast, leave them
		// shown.
		TextMeshVisible (false);
		AniEnded ();
		Debug.Log ("####");
	}

	IEnumerator AnimateVertexAlpha()
	{
		float StartTime = Time.time;
		// The fade length comes from the fadeDelay field, not from a parameter.
		float EndTime = StartTime + fadeDelay;

		Debug.Log ("AnimateVertexAlpha Start");

		while (true) 
		{
			// An exception during a frame is logged, and the fade goes on with the next frame.
			try{
				for (int i = 0; i < tmList.Count; i++) {
					if (!tmList [i].tm.gameObject.activeSelf) {
						break;
					}
					TextMeshSetAlpha (i, EndTime);
				}
			}catch(System.Exception e){
				Debug.LogError ("e : " + e);	
			}

			if (EndTime < Time.time)
				break;
			yield return null;
		}
		Debug.LogError ("AnimateVertexAlpha Ended");
		// The letters stay visible; only the object is detached.
		AniEnded ();
		yield return null;
	}

	IEnumerator AnimateVertexAlpha(float inDelay)
	{
		float StartTime = Time.time;
		float EndTime = StartTime + inDelay;
		Debug.Log ("AnimateVertexAlpha Start");

		while (true) 
		{
			for (int i = 0; i < tmList.Count; i++) {
				if (!tmList [i].tm.gameObject.activeSelf) {
					break;
				}
				TextMeshSetAlpha (i, EndTime, inDelay);
			}

			if (EndTime < Time.time)
				break;
			yield return null;
		}
		Debug.LogError ("AnimateVertexAlpha Ended");
		AniEnded ();
		yield return null;
	}

	void TextMeshSetAlpha(int idx, float endTime)
	{
		// The alpha is written straight into the mesh's vertex colours; a letter whose first
		// sub-mesh has no colour array is skipped.
		var colors32 = tmList[idx].tm.textInfo.meshInfo[0].colors32;
		if (colors32 == null)
			return;
		
		Color32 c = tmList[idx].tm.color;

		// Same stagger as the inDelay overload but over fadeDelay and as a byte. Example:
		// fadeDelay 2, strLength 4, idx 2 has a 1 s window; 0.5 s before the end, 255 * 0.5 =
		// 127.5 truncates to 127.
		c.a = (byte)(255 * (1f - Mathf.Clamp ((endTime - Time.time) / (fadeDelay / strLength * (strLength - idx)), 0, 1)));

		// Each pool object holds one character, so its quad's four vertices begin at character 0's
		// vertex index.
		int characterIdx = tmList[idx].tm.textInfo.characterInfo[0].vertexIndex;
		colors32[characterIdx] = c;
		colors32[characterIdx + 1] = c;
		colors32[characterIdx + 2] = c;
		colors32[characterIdx + 3] = c;

		// Only the colour stream is pushed to the mesh, leaving geometry as laid out.
		tmList[idx].tm.UpdateVertexData (TMP_VertexDataUpdateFlags.Colors32);
	}

	void TextMeshSetAlpha(int idx, float endTime, float inDelay)
	{
		// Letter idx starts to show when Time.time reaches endTime -
		// inDelay*(strLength-idx)/strLength and is full at endTime, so the letters fade in one
		// after another from the left. Example: inDelay 2, strLength 4: letter 0 starts at once,
		// letter 3 only 0.5 s before endTime.
		tmList[idx].tm.alpha = 1f - Mathf.Clamp ((endTime - Time.time) / (inDelay / strLength * (strLength - idx)), 0, 1);
	}

	public void AniEnded()
	{
		// The curve is released and the object is detached, so a parent set through SetParent is
		// not kept after an animation ends; a running path follow keeps its own curve.
		bezierCurve = null;
		transform.parent = null;
	}
}

/// <summary>
/// One pool letter: the text mesh, the random scatter step and target rotation set when a removal
/// starts, and its link in the path-follow chain.
/// </summary>
public class TxRemove {
	public TextMeshPro tm;
	/// <summary>
	/// Local-space step applied in each frame of a removal.
	/// </summary>
	public Vector3 dirMove;
	public Quaternion dirRot;
	public TxPathFollowItem pathItem;
}
