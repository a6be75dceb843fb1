/*
 * Types a UILabel's text in character by character, fading each new piece in. ResetToBeginning
 * stores the text and fadeTime and restarts the SetTextAlpha coroutine. That coroutine schedules
 * characters against RealTime.time, queues them in mFade with rising alpha, and rebuilds the label
 * each frame from an opaque prefix plus alpha-tagged pieces. Reaching the end shows the whole text
 * and fires endedDel; SkipText stops the coroutine and shows the text without firing it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UITextAlphaActive : MonoBehaviour
{
    /// <summary>
    /// A piece still fading in: index is its start in mFullText, text holds the characters revealed
    /// in that step including skipped markup, and alpha is its opacity from 0 up to just under 1.
    /// </summary>
    private struct FadeEntry
    {
        public int index;
        public string text;
        public float alpha;
    }

    private string mFullText = string.Empty;
    private int charsPerSecond = 20;

    private float fadeTime;

    private bool bIsInit = false;

    private UILabel lb;
    private BetterList<FadeEntry> mFade = new BetterList<FadeEntry>();

    private int mCurrentOffset = 0;

    /// <summary>
    /// RealTime.time at which the next character is due; 0 means nothing has been scheduled since
    /// the last reset.
    /// </summary>
    private float mNextChar = 0f;

    private StringBuilder sb;

    private float delayOnNewLine;

    private float delayOnPeriod;

    [SerializeField]
    private float tempFade;

    public DefaultDelegate endedDel;


    void Awake()
    {
        Init();
    }

    void Start()
    {
        Init();
    }

    private void Init()
    {
        if (bIsInit) return;
        bIsInit = true;

        lb = GetComponent<UILabel>();
    }




    public void ResetToBeginning(float inFadeTime, string inText)
    {
        if(lb == null)
        {
            lb = GetComponent<UILabel>();
        }

        mFullText = inText;
        mFade.Clear();

        if (sb != null)
        {
            sb = null;
        }
        else
        {
            sb = new StringBuilder();
        }
        

        mNextChar = 0f;
        mCurrentOffset = 0;

        fadeTime = inFadeTime;

        // Stopping first keeps an earlier run from writing the label alongside the new one, since
        // both share mCurrentOffset and mFade.
        StopAllCoroutines();
        StartCoroutine(SetTextAlpha());
    }

    public void SkipText()
    {
        StopAllCoroutines();
        lb.text = mFullText;
    }

    IEnumerator SetTextAlpha()
    {
        float StartTime = Time.time;

        while (true)
        {
            // 글자 단위 처리
            while (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
            {
                int codesToIgnoreBefore = mCurrentOffset;

                charsPerSecond = Mathf.Max(1, charsPerSecond);

                if (lb.supportEncoding)
                {
                    // With encoding on, ParseSymbol moves the cursor past each markup symbol at
                    // that point, so a tag is revealed together with the character after it.
                    for (; NGUIText.ParseSymbol(mFullText, ref mCurrentOffset); ) ;
                }
                mCurrentOffset++;

                if (mCurrentOffset > mFullText.Length)
                {
                    break;
                }

                // Base spacing spreads fadeTime over the string: fadeTime 2 with 10 characters
                // gives 0.2 s per character, before any pauses.
                float delay = fadeTime / mFullText.Length;

                char ch = codesToIgnoreBefore < mFullText.Length ? mFullText[codesToIgnoreBefore] : '\n';

                // A newline, or a '.', '!' or '?' followed by whitespace or the end of the text,
                // adds a pause on top of the base delay.
                if (ch == '\n')
                {
                    delay += delayOnNewLine;
                }
                else if (codesToIgnoreBefore + 1 == mFullText.Length ||
                    mFullText[codesToIgnoreBefore + 1] <= ' ')
                {
                    if (ch == '.')
                    {
                        if (codesToIgnoreBefore + 2 < mFullText.Length &&
                            mFullText[codesToIgnoreBefore + 1] == '.' &&
                            mFullText[codesToIgnoreBefore + 2] == '.')
                        {
                            delay += delayOnPeriod * 3f;
                            codesToIgnoreBefore += 2;
                        }
                        else
                        {
                            delay += delayOnPeriod;
                        }
                    }
                    else if (ch == '!' || ch == '?')
                    {
                        delay += delayOnPeriod;
                    }
                }

                // The first character is timed from now; later ones add to the previous due time,
                // so pauses accumulate.
                if (mNextChar == 0f)
                {
                    mNextChar = RealTime.time + delay;
                }
                else
                    mNextChar += delay;

                if (fadeTime != 0f)
                {
                    FadeEntry ent = new FadeEntry();
                    ent.index = codesToIgnoreBefore;
                    ent.alpha = 0f;
                    ent.text = mFullText.Substring(codesToIgnoreBefore, mCurrentOffset - codesToIgnoreBefore);
                    mFade.Add(ent);
                }
                else
                {
                    // Immediate update -- no fading in effect
                    lb.text = mFullText.Substring(0, mCurrentOffset);
                }
            }

            // At the end the full text is shown at once, so pieces still fading turn opaque, and
            // the loop exits to call endedDel.
            if (mCurrentOffset >= mFullText.Length)
            {
                lb.text = mFullText;
                break;
            }

            if (mFade.size != 0)
            {
                for (int i = 0; i < mFade.size; )
                {
                    FadeEntry ent = mFade[i];
                    // Alpha rises per frame, not per second: fadeTime 2 over 10 characters adds
                    // 0.2 a frame, so a piece is dropped after about five frames.
                    ent.alpha += fadeTime / mFullText.Length;

                    if (ent.alpha < 1f)
                    {
                        mFade[i] = ent;
                        ++i;
                    }
                    else mFade.RemoveAt(i);
                }

                if (mFade.size == 0)
                {
                    lb.text = mFullText.Substring(0, mCurrentOffset);
                }
                else
                {
                    StringBuilder dynamicFade = new StringBuilder();

                    for (int i = 0; i < mFade.size; ++i)
                    {
                        FadeEntry ent = mFade[i];

                        // Entries gain alpha at one rate and are added in text order, so the
                        // oldest leave first and all text before the first remaining index is
                        // already opaque.
                        if (i == 0)
                            dynamicFade.Append(mFullText.Substring(0, ent.index));

                        dynamicFade.Append('[');
                        dynamicFade.Append(NGUIText.EncodeAlpha(ent.alpha));
                        dynamicFade.Append(']');
                        dynamicFade.Append(ent.text);
                    }

                    lb.text = dynamicFade.ToString();
                }
            }

            yield return null;
        }

        if (endedDel != null)
        {
            endedDel();
        }
    }

    private string uiTextSetAlpha(char text, int idx, float endTime, float inDelay)
    {
        StringBuilder sb = new StringBuilder();
        float timeLeft = endTime - Time.time;
        float charFadeTime = inDelay / mFullText.Length * (mFullText.Length - idx);

        float alpha = 1.0f - Mathf.Clamp(timeLeft / charFadeTime, 0.0f, 1.0f);
        sb.Append('[');
        sb.Append(NGUIText.EncodeAlpha(alpha));
        sb.Append(']');
        sb.Append(text);

        Debug.Log(sb.ToString());

        return sb.ToString();
    }
}
