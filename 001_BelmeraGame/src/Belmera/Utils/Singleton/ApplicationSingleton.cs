namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// Singleton that lives for the whole run: it survives scene loads, a later copy (for example
    /// from loading its scene again) destroys itself, and Instance creates it when none exists.
    /// </summary>
    /// <typeparam name="T">Self-type.</typeparam>
    public abstract class ApplicationSingleton<T> : SceneSingleton<T> where T : SceneSingleton<T>
    {
        protected override void Awake()
        {
            if (RegisteredInstance != null && RegisteredInstance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            base.Awake();
        }
    }
}
