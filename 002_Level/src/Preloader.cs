/*
 * Acts as a loading screen that persists across scenes. It initialises the player profile once,
 * then listens for scene switch events: it shows its progress bar when a switch starts, fills the
 * first half during loading, and after the switch finishes animates the second half before hiding
 * itself.
 */
using System.Collections;
using System.Diagnostics;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class Preloader : ApplicationSingleton<Preloader>
{
   
    #region Fields

    [SerializeField] private Image progress;

    #endregion

    #region UnityMethods

    protected override void Init()
    {
        TastySecretsPlayerProfile.Initialize();
        SceneSingleton<EventManager>.Instance.AddEventListener<SceneSwitcherEvent>(OnSceneSwitcherEvent);
        // Hidden until the first switch begins.
        gameObject.SetActive(false);
    }
    

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Application.isEditor)
        {
            return;
        }
        
        // Outside the editor, destroying this object ends the whole process.
        Process.GetCurrentProcess().Kill();
    }

    #endregion

    #region EventHandlers

    private void OnSceneSwitcherEvent(SceneSwitcherEvent sceneSwitcherEvent)
    {
        switch (sceneSwitcherEvent.EventSubtype)
        {
            case SceneSwitcherEventType.StartSwitch:

                progress.fillAmount = 0;
                gameObject.SetActive(true);
                    
                break;
            case SceneSwitcherEventType.SceneLoad:
                if (sceneSwitcherEvent.Progress > progress.fillAmount)
                {
                    // Load progress maps onto half the bar, so 0.6 shows as 0.3.
                    progress.fillAmount = sceneSwitcherEvent.Progress * 0.5f;
                }
                    
                break;
            case SceneSwitcherEventType.FinishSwitch:

                // A coroutine can only start on an active object, hence the check.
                if (isActiveAndEnabled)
                {
                    StartCoroutine(FakeAnimation());
                }
                    
                break;
        }
    }

    #endregion

    #region Methods

    private IEnumerator FakeAnimation()
    {
        progress.fillAmount = 0.5f;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Starting from 0.5, steps of 0.08 every 0.1 seconds pass 1 after seven steps, which takes
        // about 0.7 seconds.
        while (progress.fillAmount < 1f)
        {
            yield return wait;
            progress.fillAmount += 0.08f;
        }
        gameObject.SetActive(false);
    }

    #endregion
}
