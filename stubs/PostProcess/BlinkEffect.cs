// Stand-in for the project's PostProcess.BlinkEffect camera effect: a blink closes the eyes
// (amount 0 to 1) and opens them again on the frame clock, calling back when they are shut and
// when they are open again. Nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

namespace PostProcess
{
    public class BlinkEffect : MonoBehaviour
    {
        public float closeTime = 0.2f;
        public float openTime = 0.3f;

        /// <summary>How far the eyes are shut: 0 open, 1 closed.</summary>
        public float amount;

        private bool stop;

        public void Blink(Action onFadeOutEnded, Action onFadeInEnded)
        {
            stop = false;
            StopAllCoroutines();
            StartCoroutine(Blinking(onFadeOutEnded, onFadeInEnded));
        }

        /// <summary>The blink under way finishes, and nothing is called after it.</summary>
        public void SetStopBlink()
        {
            stop = true;
        }

        private IEnumerator Blinking(Action onFadeOutEnded, Action onFadeInEnded)
        {
            for (float t = 0f; t < closeTime; t += Time.deltaTime)
            {
                amount = t / closeTime;
                yield return null;
            }
            amount = 1f;
            if (onFadeInEnded != null && !stop)
                onFadeInEnded();
            for (float t = 0f; t < openTime; t += Time.deltaTime)
            {
                amount = 1f - t / openTime;
                yield return null;
            }
            amount = 0f;
            if (stop)
                enabled = false;
            else if (onFadeOutEnded != null)
                onFadeOutEnded();
        }
    }
}
