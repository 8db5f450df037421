/*
 * Makes the assigned note button clickable when ButtonNoteAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonNote : MonoBehaviour
{
    [SerializeField] private Button butNote;

    public void ButtonNoteAnimation()
    {
        butNote.interactable = true;
    }
}
