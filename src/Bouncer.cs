/*
 * Makes a UI element bob along magnitude around the anchored position it had when enabled,
 * following a sine of game time scaled by frequency, and puts it back when disabled.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour {
    public Vector2 magnitude;
    public float frequency;

    RectTransform myTransform;
    Vector2 basePosition;

    private void OnEnable()
    {
        myTransform = GetComponent<RectTransform>();
        basePosition = myTransform.anchoredPosition;
    }

    private void OnDisable()
    {
        myTransform.anchoredPosition = basePosition;
    }

    private void LateUpdate()
    {
        // At a sine of 1 the element sits at basePosition + magnitude, so the swing spans twice
        // magnitude.
        myTransform.anchoredPosition = basePosition + magnitude * Mathf.Sin(Time.time * frequency);
    }
}
