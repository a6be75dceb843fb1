/*
 * At Start, hands its inspector-set numbers array to the linked SafeBoxCtrl as that safe's
 * combination, but only when the array is non-empty and a box is linked.
 */
using UnityEngine;

public class SafeBoxSetRandomNum : MonoBehaviour {

    public int[] numbers;

    [SerializeField]
    SafeBoxCtrl boxCtrl;

    void Start()
    {
        if (numbers != null && numbers.Length > 0 && boxCtrl != null)
        {
            boxCtrl.numbers = numbers;
        }
    }

    void OnDestroy()
    {
        boxCtrl = null;
    }
}
