// The start (host part only, not Unity): what the Unity player does with the game's first scene.
// It creates the boot scene's objects and registers the scenes the run reaches with the objects
// their code needs; the game then goes on by itself.
using System.Collections.Generic;
using System.Reflection;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using GameCursor;
using Main;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static class Boot
    {
        /// <summary>
        /// Registers the scenes, runs the [RuntimeInitializeOnLoadMethod] methods and loads the boot
        /// scene: framework managers first, then the application singletons.
        /// </summary>
        public static void Run()
        {
            EngineLoop.RegisterScene("Splash", CreateSplash);
            EngineLoop.RegisterScene("MainMenu", CreateMainMenu);
            // These run before any boot object is created; in Unity the default load type calls
            // them after the first scene has loaded and its objects' Awake has run.
            EngineLoop.RunInitializeOnLoadMethods(typeof(ScreensizeManager).Assembly);

            var bootObjects = new List<GameObject>
            {
                Create<EventManager>(),
                Create<ProfileManager>(),
                Create<LocalizationManager>(),
                Create<AudioManager>(),
                Create<SceneSwitcher>(),
                CreatePreloader(),
                CreateMetaMapManager(),
                CreateCursorManager(),
                Create<Cheat>(),
                Create<ScreensizeManager>()
            };
            foreach (var bootObject in bootObjects)
            {
                bootObject.SetActive(true);
            }
        }

        private static GameObject Create<T>() where T : Component
        {
            var gameObject = new GameObject(typeof(T).Name);
            gameObject.SetActive(false);
            gameObject.AddComponent<T>();
            return gameObject;
        }

        private static GameObject CreatePreloader()
        {
            var gameObject = Create<Preloader>();
            var progress = new GameObject("Progress").AddComponent<Image>();
            progress.transform.SetParent(gameObject.transform);
            SetField(gameObject.GetComponent<Preloader>(), "progress", progress);
            return gameObject;
        }

        private static GameObject CreateMetaMapManager()
        {
            var gameObject = Create<MetaMapManager>();
            // Fields that the first scene's saved data would fill in Unity get empty values here
            // instead.
            SetField(gameObject.GetComponent<MetaMapManager>(), "nameScene", new string[0]);
            SetField(gameObject.GetComponent<MetaMapManager>(), "listConfigRestaurant", new List<ConfigRestaurant>());
            var restaurant = new GameObject("CurrentRestaurant").AddComponent<MetaMapsLevel>();
            restaurant.transform.SetParent(gameObject.transform);
            restaurant.ResourceLevel = ScriptableObject.CreateInstance<Resource>();
            restaurant.ResourceLevel.name = "Level_1";
            SetField(gameObject.GetComponent<MetaMapManager>(), "currentRestaurant", restaurant);
            return gameObject;
        }

        /// <summary>
        /// The two cursor textures are blank placeholders for the missing art.
        /// </summary>
        private static GameObject CreateCursorManager()
        {
            var gameObject = Create<CursorManager>();
            SetField(gameObject.GetComponent<CursorManager>(), "_normalCursor", new Texture2D(32, 32));
            SetField(gameObject.GetComponent<CursorManager>(), "_activeCursor", new Texture2D(32, 32));
            return gameObject;
        }

        private static void CreateSplash()
        {
            var splash = new GameObject("Splash");
            splash.SetActive(false);
            var splashManager = splash.AddComponent<SplashManager>();
            var logo = new GameObject("Logo").AddComponent<Image>();
            logo.transform.SetParent(splash.transform);
            SetField(splashManager, "_logo", logo);
            splash.SetActive(true);
        }

        private static void CreateMainMenu()
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            new GameObject("MainMenu").AddComponent<MainMenu>();
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
