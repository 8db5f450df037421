/*
 * Steps through a comic of localized dialog lines and animator frames, then unlocks the play
 * button. Each dialog entry says whether leaving it forward opens the next frame, so going back
 * closes that frame again. Forward moves come from the next button or from a click anywhere on
 * this object. Reaching the last line writes 100 under the active scene's name in the player
 * profile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Belmera.Common.Localization;
using System;
using Belmera.Utils.Singleton;
using Belmera.Common.Profiles;
using UnityEngine.SceneManagement;

/// <summary>
/// One dialog line, given as a localization key, plus a flag that makes moving past this line open
/// the next frame.
/// </summary>
[Serializable]
public class DialogsToNextFrame
{
    [SerializeField]
    [LocalizationKey]
    private string keyDialog;
    [Header("Включать на следущий диалог следущий кадр(После этого диалога)")]
    [SerializeField]
    private bool isNextFrame;

    public string GetDialogLocal()
    {
        return LocalizationManager.Instance.GetString(keyDialog);
    }

    public bool IsNextFrame()
    {
        return isNextFrame;
    }
}
public class ComicsManager : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private TMPro.TextMeshProUGUI textDialog;
    [SerializeField]
    private Button butNextDialog;
    [SerializeField]
    private Button butPreviousDialog;
    [SerializeField]
    private Button butPlayGame;
    [SerializeField]
    private List<DialogsToNextFrame> listDialog;
    /// <summary>
    /// Read from this object in Start. Frames are driven by triggers named Frame_n and
    /// Close_Frame_n.
    /// </summary>
    private Animator animatorFrame;

    private int indexDialog;
    private int indexFrame;
    /// <summary>
    /// Set when the last line removes the next button's handler, so PreviousDialogToFrame knows to
    /// add it back.
    /// </summary>
    private bool isNextListenerRemoved;

    /// <summary>
    /// listDialog must not be empty, because the first line is shown at once.
    /// </summary>
    void Start()
    {
        animatorFrame = GetComponent<Animator>();
        butPreviousDialog.gameObject.SetActive(false);
        indexFrame = 0;
        indexDialog = 0;
        AnimationOpenFrame(indexFrame);
        textDialog.text = listDialog[indexDialog].GetDialogLocal();
        butNextDialog.onClick.AddListener(NextDialogToFrame);
    }

    private void NextDialogToFrame()
    {      
        // indexDialog never drops below 0, so the back button is shown and wired on the first
        // forward step.
        if (indexDialog >= 0)
        {
            if (!butPreviousDialog.isActiveAndEnabled)
            {
                butPreviousDialog.gameObject.SetActive(true);
                // Removing before adding keeps the handler from being registered twice when the
                // button is shown again.
                butPreviousDialog.onClick.RemoveListener(PreviousDialogToFrame);
                butPreviousDialog.onClick.AddListener(PreviousDialogToFrame);
            }         
        }

        if (indexDialog >= listDialog.Count - 1)
        {
            isNextListenerRemoved = true;
            butNextDialog.onClick.RemoveListener(NextDialogToFrame);
            butPlayGame.interactable = true;
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().SavePersistentResourceCount(SceneManager.GetActiveScene().name, 100);
        }
        else
        {
            // The flag belongs to the line being left. For example, with lines A (flagged) and B,
            // moving forward from A opens frame 1 and then shows B.
            if (listDialog[indexDialog].IsNextFrame())
            {
                indexFrame++;
                AnimationOpenFrame(indexFrame);
            }
            indexDialog++;
            textDialog.text = listDialog[indexDialog].GetDialogLocal();
        } 
    }

    private void PreviousDialogToFrame()
    {
        // Moving back from the end locks the play button again and restores the forward handler.
        if (isNextListenerRemoved)
        {
            butPlayGame.interactable = false;
            butNextDialog.onClick.AddListener(NextDialogToFrame);
            isNextListenerRemoved = false;
        }

        if(indexDialog <= 0)
        {
            butPreviousDialog.gameObject.SetActive(false);            
        }
        else
        {          
            indexDialog--;
            textDialog.text = listDialog[indexDialog].GetDialogLocal();
           
            // Mirrors the forward step. When the line now shown is flagged, its forward step
            // opened the current frame, so that frame is closed and the index goes back. In the
            // A/B example, stepping back from B closes frame 1 and returns to frame 0.
            if (listDialog[indexDialog].IsNextFrame())
            {
                AnimationCloseFrame(indexFrame);
                indexFrame--;
            }
        }
    }

    private void AnimationOpenFrame(int indexFrame)
    {
        animatorFrame.SetTrigger($"Frame_{indexFrame}");
    }

    private void AnimationCloseFrame(int indexFrame)
    {
        animatorFrame.SetTrigger($"Close_Frame_{indexFrame}");
    }

    /// <summary>
    /// A click anywhere on this object acts like the next button. After the last line its handler
    /// is gone, so the click no longer advances the dialog.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        butNextDialog.onClick.Invoke();       
    }
}
