/*
 * Shows the end-of-level window; the same class serves the win and the loss panels, with isLoose
 * set on the losing one. Show fills the total text with the level's money and records earned stars
 * on the meta map when one exists. It then reveals the stars one by one, wires the restart button,
 * plays the finish sound and adds the level's money to the player's stored money.
 */
using System.Collections;
using Level;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using Belmera.Game.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoalPanel : Window
{
    [SerializeField] private Resource resourceMoney;
    [SerializeField] private bool isLoose;
    [SerializeField] private TextMeshProUGUI textTotal;
    [SerializeField, LocalizationKey] private string keyVictory;
    [SerializeField] private Star[] starMain;
    [SerializeField] private Button restart;
    [SerializeField] private AudioData finishedSound;

    private MetaMapManager metaMapManager;

    public override void Show()
    {
        base.Show();
        metaMapManager = FindObjectOfType<MetaMapManager>();
        textTotal.text = SceneSingleton<LocalizationManager>.Instance.GetString(keyVictory) + " " +
                          SceneSingleton<LocalizationManager>.Instance.GetString("win_dollars")
                              .Replace("%winDollars%",
                                  SceneSingleton<MoneyUI>.Instance.AllMoneyLevel.ToString());

        // A losing panel always shows zero stars, whatever the indicator holds.
        int countStar = isLoose ? 0 : SceneSingleton<GoalIndicator>.Instance.CountStar;
        
        if (countStar > 0 && metaMapManager != null)
        {
            metaMapManager.CurrentRestaurant.SetCountResourceVictory(countStar);
        }
        
        StartCoroutine(DelayStar(countStar));

        restart.onClick.AddListener(RestartLevel);
        
        SceneSingleton<AudioManager>.Instance.PlaySound(null, finishedSound);

        TastySecretsPlayerProfile activeProfile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        // The money is added on a loss as well as on a win, since this runs for both panels.
        activeProfile.SavePersistentResourceCount(resourceMoney.name, 
            activeProfile.GetPersistentResourceCount(resourceMoney.name) +
               SceneSingleton<MoneyUI>.Instance.AllMoneyLevel);
    }

    private IEnumerator DelayStar(int countStar)
    {
        // Realtime waits keep the star reveal running even when the time scale has been set to
        // zero.
        yield return new WaitForSecondsRealtime(0.2f);
        
        for (int i = 0; i < countStar; i++)
        {
            starMain[i].GetStar();
            
            yield return new WaitForSecondsRealtime(0.2f);
        }
    }

    private void RestartLevel() 
    {
        // Restarting reloads the active scene by its own name.
        SceneSingleton<SceneSwitcher>.Instance.SwitchScene(SceneManager.GetActiveScene().name);
    }
}
