/*
 * Runs a client's patience bar as a timer. A coroutine advances time toward timeWaiting each
 * frame, redraws the bar from the ratio between the two, and raises onOutMood when time passes the
 * limit. The mood methods move time backward or forward while the timer runs. A negative time
 * fills a bonus bar that drains before the main bar resumes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClientIndicator : MonoBehaviour {
    /// <summary>
    /// Raised once when the timer loop ends, which needs time to exceed timeWaiting.
    /// </summary>
    public Action onOutMood;
    [SerializeField]
    private Image filling;
    [SerializeField]
    private Image fillingBonusHumarist;
    [SerializeField]
    private float increasePercentMood;
    [SerializeField]
    private float timeWaiting;
    [SerializeField]
    private float time;
    [SerializeField]
    private float normalize;

    private Coroutine coroutineIndicator;

    /// <summary>
    /// Stores double the value given. Setting 30 gives a 60-second wait.
    /// </summary>
    public float TimeWaiting { set => timeWaiting = value * 2; }
    /// <summary>
    /// Returns 1 - normalize, capped at 1. The cap only applies while time is negative, which
    /// happens during bonus time.
    /// </summary>
    public float Normalize { get => ((1 - normalize) > 1) ? 1 : 1 - normalize; }
    /// <summary>
    /// Equals timeWaiting * (1 - normalize). For example, with a 60-second wait and normalize at
    /// 0.25, it returns 45.
    /// </summary>
    public float LeftTime { get => timeWaiting - (timeWaiting * normalize); }    

    /// <summary>
    /// If the object was inactive, enabling it from StartIndicator runs this first. StartIndicator
    /// then stops the stored coroutine, so only one loop keeps running.
    /// </summary>
    private void OnEnable() {
        coroutineIndicator = StartCoroutine(Indicator());
    }

    /// <summary>
    /// time is not reset here, so a restart continues from wherever the timer stood.
    /// </summary>
    public void StartIndicator() {
        gameObject.SetActive(true);
        if (coroutineIndicator != null)
            StopCoroutine(coroutineIndicator);
        coroutineIndicator = StartCoroutine(Indicator());
    }

    private IEnumerator Indicator() {
        // time is read on every pass, so the mood methods can extend or shorten the wait while the
        // loop runs.
        while (time <= timeWaiting) {                       
            time += Time.deltaTime;
            normalize = time / timeWaiting;
            if (!fillingBonusHumarist.enabled) {               
                filling.fillAmount = 1 - normalize;
            }
            else {
                // Image.fillAmount clamps to 0–1. While time is negative, -normalize shows the
                // bonus left. Once time reaches zero, the fill becomes 0 and the bonus bar turns
                // off.
                fillingBonusHumarist.fillAmount = normalize * -1;
                if (fillingBonusHumarist.fillAmount <= 0) {
                    fillingBonusHumarist.enabled = false;                  
                }
            }
            yield return null;
        }
        onOutMood?.Invoke();
    }

    public void IncreaseMood() {
        // Subtracts a fraction of the full wait and clamps the result to 0 through timeWaiting.
        // For example, with increasePercentMood at 0.1, a 60-second wait and time at 30, time
        // becomes 24.
        time = Mathf.Clamp(time - increasePercentMood * timeWaiting, 0, timeWaiting);
    }

    /// <summary>
    /// Moves time by 20% of the wait in either direction without clamping. Adding can end the loop
    /// on the next frame.
    /// </summary>
    public void IncreaseMood02(bool isClean) {
        if (isClean)
            time -= .2f * timeWaiting;
        else
            time += .2f * timeWaiting;
    }

    /// <summary>
    /// A result below zero starts bonus time: the bonus bar pops to 1.75 scale and back to 1, and
    /// the main bar is shown full.
    /// </summary>
    public void IncreaseMood05() {
        time -= .5f * timeWaiting;
        if (time < 0) {
            var sequence = DG.Tweening.DOTween.Sequence();
            sequence.Append(fillingBonusHumarist.transform.DOScale(1.75f, .2f));
            sequence.Append(fillingBonusHumarist.transform.DOScale(1f, .1f));
            fillingBonusHumarist.enabled = true;
            filling.fillAmount = 1;
        }
    }

    public void HalfMood() {
        time += timeWaiting / 2;
    }

    /// <summary>
    /// Stops every coroutine on this behaviour, which freezes the bar. onOutMood is not raised
    /// afterward.
    /// </summary>
    public void StopTime() {
        StopAllCoroutines();
    }
}
