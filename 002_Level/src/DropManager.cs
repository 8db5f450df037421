/*
 * Shows a draining fill bar. StartFilling raises a tutorial Show event, activates this object and
 * empties the bar from 1 to 0 over timeFillig seconds, then hides the bar and runs the drop
 * callback. StopIndicator cancels early, so the callback is skipped.
 */
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DropManager : MonoBehaviour
{
    [SerializeField] private float timeFillig;
    [SerializeField] private Image filling;
    private Coroutine coroutineFilling;
    public void StartFilling(Action drop)
    {
        EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 3333));
        gameObject.SetActive(true);
        coroutineFilling=StartCoroutine(Filling(drop));
    }

    public void StopIndicator()
    {
        // The coroutine exists only after StartFilling has activated the object, so an inactive
        // object has nothing to stop.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StopCoroutine(coroutineFilling);
        gameObject.SetActive(false);
    }

    private IEnumerator Filling(Action drop)
    {
        float time = 0;
        float value = 0;
        filling.fillAmount = 1;
        while (time <= timeFillig)
        {
            time += Time.deltaTime;
            // Example: with timeFillig 2 and time 0.5, value is 1 - 0.25 = 0.75.
            value = 1-time / timeFillig;
            filling.fillAmount = value;
            yield return null;
        }
        StopIndicator();
        drop?.Invoke();
    }
}
