/*
 * Trigger zone that removes Green buttons and fails the level when a Red or untagged button
 * enters, ignoring buttons still rolling back.
 */
using UnityEngine;

public class DeathCollider : MonoBehaviour
{

    public AudioManager audioManager;

    private void OnTriggerEnter(Collider other)
    {
        var button = other.GetComponent<GameButton>();

        if (button == null || button.isRollingBack())
            return;

        if (other.CompareTag("Green"))
            Destroy(other.gameObject, 0.1f);

        if (other.CompareTag("Red") || other.CompareTag("Untagged"))
        {
            audioManager.PlaySound("loss");
            MainMenuManager.LevelFailed();
        }

    }
}
