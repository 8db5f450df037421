/*
 * Hides the first Image found on this object or its children at Start, then shows or hides it as a
 * check mark on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{
    private Image checkMark;

    void Start()
    {
        checkMark = GetComponentInChildren<Image>();
        checkMark.enabled = false;
    }

    public void CurrentLevelObject(bool isQueueTask = false)
    {
        checkMark.enabled = isQueueTask;
    }
}
