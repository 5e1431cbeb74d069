/*
 * Deactivates the assigned Tutorial object when HideTutorial is invoked.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

    public GameObject Tutorial;

    public void HideTutorial()
    {
        Tutorial.SetActive(false);
    }
}
