/*
 * Lets the player page through restaurants and see which levels in each are open, locked or
 * completed. Walkthrough stores the selected restaurant index as a persistent profile resource. It
 * starts the chosen SelectRestautantToLevels, passing whether it is the first restaurant, and
 * closes it when leaving. Each restaurant fills its level buttons and clicks the brief of the
 * saved level. It then decides each level's sprite from completion counts, a flag shared
 * statically across all restaurants, and a level number read from the MetaMapManager's current
 * restaurant. Only the first restaurant starts with its first uncompleted level open regardless of
 * earlier progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Belmera.Utils.Singleton;

using Belmera.Game.Resources;
using Belmera.Common.Profiles;
using Belmera.Common.Localization;
using Profile;
using Belmera.Game.Level;

public class Walkthrough : Window
{
    [SerializeField]
    private List<SelectRestautantToLevels> lisRestaurantToLevel;
    [SerializeField]
    private Resource resourceWalkthrough;
    private int indexRestaurant;

    public int IndexRestaurant
    {
        get { return indexRestaurant; }
    }

    public override void Show ()
    {
        base.Show ();
        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // The saved count is used directly as the list index, so it must lie within the restaurant
        // list.
        indexRestaurant = (int) profile.GetPersistentResourceCount (resourceWalkthrough.name);

        lisRestaurantToLevel[indexRestaurant].StartRestaurant(indexRestaurant == 0);
    }

    /// <summary>
    /// step is added to the index, which wraps past both ends.
    /// </summary>
    public void OnNextRestaurant(int step)
    {
        lisRestaurantToLevel[indexRestaurant].CloseRestaurant();
        indexRestaurant += step;

        // Wraps by jumping to the opposite end; any overshoot past the last index resets to 0. The
        // new index is saved before the restaurant starts.
        if (indexRestaurant < 0)
        {
            indexRestaurant = lisRestaurantToLevel.Count - 1;
        }

        else if (indexRestaurant > lisRestaurantToLevel.Count - 1)
        {
            indexRestaurant = 0;
        }

        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount(resourceWalkthrough.name, indexRestaurant);
        lisRestaurantToLevel[indexRestaurant].StartRestaurant(indexRestaurant == 0);
    }

     public string GetNamePanel()
     {
         return lisRestaurantToLevel[indexRestaurant].GetLocalizationString();
     }

    public override void Close()
    {
        base.Close();
        lisRestaurantToLevel[indexRestaurant].CloseRestaurant();
    }
}


[Serializable]
public class SelectRestautantToLevels
{
    [SerializeField] [LocalizationKey] private string keyNameRestaurant;
    [SerializeField] private TMPro.TextMeshProUGUI textNameRestaurant;
    [SerializeField] private Sprite spriteLevel;
    [SerializeField] private UnityEngine.UI.Image imageRestaurant;
    [SerializeField] private GameObject panelLevel;

    [SerializeField] private List<WalkthroughLevel> listLevels;
    [SerializeField] private Resource resourceWalkthrough_lvl;

    /// <summary>
    /// Static, so the value is shared by every restaurant and carries over from one CalculateLevel
    /// run into the next.
    /// </summary>
    private static bool isCalculateLevelToLocked;

    public void StartRestaurant(bool isCalculate)
    {
        // For the first restaurant the flag starts false, so its first uncompleted level is
        // opened. For later restaurants it starts true, so a level opens only after a completed
        // one in the same list.
        isCalculateLevelToLocked = !isCalculate;
        SelectRestaurant();
        CalculateLevel();
    }

    public void CloseRestaurant()
    {
        panelLevel.SetActive(false);
    }

    public string GetLocalizationString()
    {
        return SceneSingleton<LocalizationManager>.Instance.GetString(keyNameRestaurant);
    }

    private void SelectRestaurant()
    {
        textNameRestaurant.text = GetLocalizationString();
        imageRestaurant.sprite = spriteLevel;
        panelLevel.SetActive(true);
    }

    private void CalculateLevel()
    {
        TastySecretsPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        MetaMapManager metaMapManager = UnityEngine.Object.FindObjectOfType<MetaMapManager>();

        // -100 matches no level, so the special-case branch below stays off unless a
        // MetaMapManager supplies a number.
        int checkNumberLevel = -100;

        // Levels whose numbers are in this fixed set can open when they match the MetaMapManager's
        // level number.
        Func<int, bool> checkNumber = b => b is 1 or 13 or 31 or 55;

        if (metaMapManager != null)
        {
            string resourceLevelName = metaMapManager.CurrentRestaurant.ResourceLevel.name;
            string number_Level_ToResource = string.Empty;

            // Keeps only the digits of the resource name, for example "Level13" gives "13" and
            // then 13.
            foreach (char c in resourceLevelName)
            {
                if (char.IsDigit(c))
                {
                    number_Level_ToResource += c;
                }
            }

            Debug.Log("number_Level_ToResource " + number_Level_ToResource);
            checkNumberLevel = Convert.ToInt32(number_Level_ToResource);
            Debug.Log("checkNumberLevel " + checkNumberLevel);
        }

        bool isOpenLevel = false;
        int minWalkthroughLevel = 0;
        int maxWalkthroughLevel = 0;

        for (int i = 0; i < listLevels.Count; i++)
        {
            if (i == 0)
            {
                maxWalkthroughLevel = listLevels[i].NumberLevel;
            }

            if (listLevels[i].GetCountResource(profile) > 0)
            {
                minWalkthroughLevel = listLevels[i].NumberLevel;
            }
        }

        // Clamps the saved level between the first level's number and the number of the last level
        // with a positive count. For levels 1 to 5 with 1 to 3 completed, a saved 7 becomes 3.
        int currentLevelSave =
            Mathf.Clamp((int) profile.GetPersistentResourceCount(resourceWalkthrough_lvl.name), maxWalkthroughLevel, minWalkthroughLevel);

        for (int listIndex = 0; listIndex < listLevels.Count; listIndex++)
        {
            listLevels[listIndex].OnFillingButton(resourceWalkthrough_lvl);

            if (listLevels[listIndex].NumberLevel == currentLevelSave)
            {
                // Clicks the brief of the saved level before that level's sprite is decided in
                // this pass.
                listLevels[listIndex].StartBrief.onClick?.Invoke();
            }

            // A completed level clears the flag so the next uncompleted level opens. Setting
            // checkNumberLevel to 100 turns off the special-case match for the rest of the list.
            if (listLevels[listIndex].GetCountResource(profile) > 0)
            {
                checkNumberLevel = 100;
                isOpenLevel = true;
                isCalculateLevelToLocked = false;
            }

            else if (!isCalculateLevelToLocked)
            {
                isOpenLevel = true;
                listLevels[listIndex].SelectOpenSprite();
                isCalculateLevelToLocked = true;
            }

            else if (checkNumberLevel == listLevels[listIndex].CheckNumberLevel && checkNumber(checkNumberLevel))
            {
                listLevels[listIndex].SelectOpenSprite();
            }

            else
            {
                listLevels[listIndex].SetLocked();
            }
        }

        // Still false means the list ended on a completed level, or on a run of them, so the last
        // level gets the open sprite and the static flag is set before returning.
        if (!isCalculateLevelToLocked)
        {
            listLevels[^1].SelectOpenSprite();
            isCalculateLevelToLocked = true;
            return;
        }

        // When no level was completed or opened, the last level is given NotLocked instead.
        if (!isOpenLevel)
        {
            listLevels.Last().NotLocked();
        }
    }
}
