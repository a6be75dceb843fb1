/*
 * After one second, plays the audio source, records the start position and moves the object along
 * its local z axis at carSpeed units per second each frame.
 */
using System.Collections;
using UnityEngine;

public class CarTest : MonoBehaviour {

    public AudioSource ao;
    public float carSpeed = 1.0f;
    public Rigidbody rig;
    public float carPosResetTime = 1.0f;

    float curTime;

    Vector3 oriPos;

    // Use this for initialization
    IEnumerator Start() {
        yield return new WaitForSeconds(1f);
        ao.Play();
        curTime = 0f;
        oriPos = transform.position;
        StartCoroutine(MoveCar());
    }
    IEnumerator MoveCar() {
        while (gameObject.activeSelf) {
            transform.Translate(0f, 0f, carSpeed * Time.deltaTime);
            curTime += Time.deltaTime;
            // With carSpeed 2 and carPosResetTime 1, the object covers about 2 units and then
            // snaps back to oriPos.
            if (curTime >= carPosResetTime) {
                curTime = 0f;
                transform.position = oriPos;
            }
            yield return null;
        }
    }

}
