/*
 * Persistent singleton that holds an exclusive lock file, initializes the player profile type, and
 * sizes and positions the game window. Init takes the lock, quits if it fails, then runs the
 * screen check once and moves to the Splash scene. CheckScreenSize reruns the same sizing when
 * fullscreen changes. The static Win32 helpers find the window by its cached title, so
 * SetWindowTitle keeps that cache in step.
 */
using Belmera.Utils.Singleton;
using System.Runtime.InteropServices;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using System.IO;
using UnityEngine;
using System.Collections;

public class ScreensizeManager : ApplicationSingleton<ScreensizeManager>
{
    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(System.IntPtr hwnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

    [DllImport("user32.dll")]
    public static extern System.IntPtr FindWindow(string className, string windowName);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern bool SetWindowText(System.IntPtr hwnd, string lpString);

    public static float FactAspectRatio = 4.0f / 3.0f;
    public static float TargetAspectRatio = 4.0f / 3.0f;
    private static int windowWidth;
    private static int windowHeight;
    private static string windowName;
    private static Stream _stream;

    protected override void Init()
    {
        string tmpFilePath = Path.Combine(ProfileManager.ProfilesPath, "unique.tmp");

        try
        {
            // FileShare.None keeps any other open of this file failing while the stream is held,
            // so a second process fails here and quits; OnDestroy closes the stream and releases
            // the file.
            _stream = File.Open(tmpFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

            if (!_stream.CanWrite)
            {
                Application.Quit();
                return;
            }
        }

        catch (System.Exception)
        {
            Application.Quit();
            return;
        }

        TastySecretsPlayerProfile.Initialize();

        windowName = Application.productName;

        StartCoroutine(DoCheckScreenSize(true));
    }

    public void CheckScreenSize()
    {
        StartCoroutine(DoCheckScreenSize());
    }

    public static void SetPosition(int x, int y, int resX = 0, int resY = 0)
    {
        // Zero in either size passes flag value 1, otherwise 0, so SetPosition(x, y) can move the
        // window without supplying a size.
        SetWindowPos(FindWindow(null, windowName), 0, x, y, resX, resY, resX * resY == 0 ? 1 : 0);
    }

    public static void SetWindowTitle(string title)
    {
        SetWindowText(FindWindow(null, windowName), title);

        // FindWindow looks windows up by title, so the cached name must follow the new title or
        // later SetPosition calls would miss the window.
        windowName = title;
    }

    /// <summary>
    /// All work runs before the single yield, so StartCoroutine completes the resize synchronously
    /// within the call.
    /// </summary>
    private IEnumerator DoCheckScreenSize(bool next = false)
    {
        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        Screen.SetResolution(1024, 768, false);
        Screen.SetResolution(1920, 1080, true);

        if (profile.Fullscreen)
        {
            Screen.fullScreen = true;
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;

            FactAspectRatio = (float) Screen.currentResolution.width / Screen.currentResolution.height;
            // The monitor aspect is clamped to the range 4:3 to 16:9, and width is derived from
            // the native height: on 2560x1080, 2.37 clamps to 1.78, giving 1920x1080.
            TargetAspectRatio = Mathf.Clamp(FactAspectRatio, 4.0f / 3.0f, 16.0f / 9.0f);

            Screen.SetResolution((int) (Screen.currentResolution.height * TargetAspectRatio), Screen.currentResolution.height, FullScreenMode.ExclusiveFullScreen);
        }

        else
        {
            Screen.fullScreen = false;
            Screen.fullScreenMode = FullScreenMode.Windowed;

            // On a 1920x1080 monitor: height min(768, 880) = 768, aspect 1.78, width (int)(768 ×
            // 1.78) = 1365. FactAspectRatio is overwritten with the clamped value in windowed
            // mode.
            windowHeight = Mathf.Min(768, Screen.currentResolution.height - 200);
            FactAspectRatio = (float) Screen.currentResolution.width / Screen.currentResolution.height;
            TargetAspectRatio = Mathf.Clamp(FactAspectRatio, 4.0f / 3.0f, 16.0f / 9.0f);
            FactAspectRatio = TargetAspectRatio;
            windowWidth = (int) (windowHeight * TargetAspectRatio);

            Screen.SetResolution(windowWidth, windowHeight, FullScreenMode.Windowed);
        }

        if (!SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().Fullscreen)
        {
            // Centres the window using the sizes from the windowed branch: (1920 - 1365) / 2 = 277
            // and (1080 - 768) / 2 = 156.
            SetPosition((Screen.currentResolution.width - windowWidth) / 2, (Screen.currentResolution.height - windowHeight) / 2, 0, 0);
        }

        if (next)
        {
            // Only the call from Init passes true, so the Splash scene loads once, at startup.
            SceneSingleton<SceneSwitcher>.Instance.SwitchScene("Splash");
        } 

        yield return null;
    }

    protected override void OnDestroy()
    {
        _stream?.Close();
    }
}
