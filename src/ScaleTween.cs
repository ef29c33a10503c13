/*
 * Grows an object's Z scale from 0 to the scale it had when enabled, linearly over tweenerTime
 * seconds, restarting on every enable.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour
{
    float tweenerTime = 1;
    Vector3 startScale;
    Vector3 endScale;
    float timeCounter = 0.0f;

    void OnEnable()
    {
        endScale = transform.localScale;
        startScale = new Vector3(endScale.x, endScale.y, 0);
        transform.localScale = startScale;
        timeCounter = 0f;
    }
    void Update()
    {
        if (timeCounter < tweenerTime)
        {
            timeCounter += Time.deltaTime;
            // Vector3.Lerp clamps the rate, so a last frame that overshoots lands exactly on
            // endScale; with tweenerTime 0.5, Z is halfway after 0.25 s.
            float lerpRate = timeCounter / tweenerTime;
            transform.localScale = Vector3.Lerp(startScale, endScale, lerpRate);
        }
    }
    public void SetTweenerTime(float t)
    {
        tweenerTime = t;
    }
}
