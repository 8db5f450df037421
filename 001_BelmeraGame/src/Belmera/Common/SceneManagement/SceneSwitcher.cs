using System.Collections;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// Loads scenes asynchronously and reports each step with a SceneSwitcherEvent: StartSwitch,
    /// SceneLoad every frame of the load, LoadingSceneFinished once the new scene is active, then
    /// FinishSwitch.
    /// </summary>
    public class SceneSwitcher : ApplicationSingleton<SceneSwitcher>
    {
        public void SwitchScene(string sceneName)
        {
            StartCoroutine(DoSwitchScene(sceneName));
        }

        private IEnumerator DoSwitchScene(string sceneName)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.StartSwitch, this, 0f));

            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.SceneLoad, this, operation.progress));
                yield return null;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.LoadingSceneFinished, this, 1f));
            SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.FinishSwitch, this, 1f));
        }
    }
}
