/*
 * Application-wide debug switch, enabled when a marker file is found in the streaming assets
 * folder. While it is enabled, pressing Q asks the scene's LevelCheckStar to run its cheat action.
 */
using UnityEngine;
using System.IO;
using Belmera.Utils.Singleton;

public class Cheat : ApplicationSingleton<Cheat>
{
    private bool isEnableCheat = false;
    
    public bool IsEnableCheat { get {return isEnableCheat;} }

    protected override void Init()
    {
        // Checked once at initialization, so adding or removing the file later has no effect on
        // the running singleton.
        if (File.Exists(Path.Combine(Application.streamingAssetsPath, "BABU_Cheat.txt")))
        {
            isEnableCheat = true;
        }
    }

    void Update()
    {
        if (isEnableCheat)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                var levelCheckStar = FindObjectOfType<LevelCheckStar>();
                // Scenes without a LevelCheckStar are skipped, so Q does nothing there.
                if (levelCheckStar)
                {
                    levelCheckStar.CheatLevel();
                }
            }
        }
    }
}
