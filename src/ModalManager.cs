using System;
using UnityEngine;

/// <summary>
/// Keeps track of the one modal screen that is open; the game counts as paused while it is.
/// </summary>
public class ModalManager : MonoBehaviour
{
    private GameObject modal;
    private Action<ModalResult> onResult;

    public bool IsModal()
    {
        return modal != null;
    }

    public void ShowModal(GameObject obj, Action<ModalResult> onResult = null)
    {
        modal = obj;
        this.onResult = onResult;
        obj.SetActive(true);
    }

    public void CloseModal()
    {
        modal.SetActive(false);
        modal = null;
        onResult = null;
    }

    /// <summary>
    /// For the modal's close button: the result goes to the handler given to ShowModal, which then
    /// decides when to close; without one the modal closes at once.
    /// </summary>
    public void CloseClicked()
    {
        if (onResult != null)
        {
            onResult(ModalResult.Closed);
        }
        else
        {
            CloseModal();
        }
    }
}
