/*
 * Picks the main camera's orthographic size from the screen aspect on wake: wider than 1.5 gives
 * 5.4, narrower gives 6.4, and exactly 1.5 keeps the scene value. Also exposes quitting.
 */
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

namespace Main
{
    public class MainMenu : MonoBehaviour
    { 
        void Awake()
        {
            float windowaspect = (float)Screen.width / (float)Screen.height;

            if (windowaspect > 1.5f)
                Camera.main.orthographicSize = 5.4f;
            else if (windowaspect < 1.5f)
            {
                Camera.main.orthographicSize = 6.4f;
            }

        }
        public void Quit()
        {
            Application.Quit();
        }
    }
}
