namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// Steps of a scene switch, in the order they are sent.
    /// </summary>
    public enum SceneSwitcherEventType
    {
        StartSwitch,
        SceneLoad,
        LoadingSceneFinished,
        FinishSwitch
    }
}
