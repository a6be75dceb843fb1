/*
 * Reveals the text one character per frame when Q is pressed or PlayType is called, by raising
 * maxVisibleCharacters from zero up to the character count.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TxMeshReveal : MonoBehaviour {
    [SerializeField]
    private TextMeshPro textMesh;
    [SerializeField]
    private bool textType;

    /// <summary>
    /// A TextMeshPro on this object replaces the serialized reference; without one, the assigned
    /// field is kept.
    /// </summary>
    private void Start() {
        if(GetComponent<TextMeshPro>() != null) {
            textMesh = GetComponent<TextMeshPro>();
        }
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Q)) {
            PlayType();
        }
    }

    public void PlayType()
    {
        StartCoroutine(TextMeshTypeing());
    }

    IEnumerator TextMeshTypeing() {
        int totalVisibleChar = textMesh.textInfo.characterCount;
        int counter = 0;
        while(true) {
            // Because counter stops at the total, the modulo never wraps: with 5 characters,
            // visibleCount runs 0 through 5 and then the loop ends.
            int visibleCount = counter % (totalVisibleChar + 1);
            textMesh.maxVisibleCharacters = visibleCount;

            if(visibleCount >= totalVisibleChar) {
                break;
            }
            counter += 1;
            yield return null;
        }
        yield return null;
    }
}
