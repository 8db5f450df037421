/*
 * Ends the tutorial. Show copies the current tutorial toggle from the options window, and
 * SelectClose writes the inverted flag to the profile before making Options re-read it. OnSelect
 * reloads the active scene by name through the scene switcher.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using Profile;

public class PanelTutorialComplete : Window
{
    [SerializeField]
    private Options option;

    [SerializeField]
    private bool isStateTutor;

    public override void Show()
    {
        base.Show();
        isStateTutor = option.GetTutorToggle();
    }

    public void SelectClose()
    {
        // The flag is inverted: a toggle that was on saves 0 (tutorial off), and one that was off
        // saves 1. Initilization then updates the toggle to the saved value.
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount("tutorial", isStateTutor ? 0 : 1);
        option.Initilization();
    }

    public void OnSelect()
    {
        SceneSingleton<SceneSwitcher>.Instance.SwitchScene(SceneManager.GetActiveScene().name);
    }
}
