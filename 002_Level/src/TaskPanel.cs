/*
 * Shows the level goal as text made of a localized goal name followed by the target number. Init
 * picks the name from the goal type of the active level config. Each later assignment to GoalLevel
 * writes the text and pulses its scale. nameGoal is filled only by Init, so if GoalLevel is set
 * before Init runs, the text holds just a space and the number.
 */
using DG.Tweening;
using Level;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class TaskPanel : SceneSingleton<TaskPanel>
{
    [SerializeField] private TextMeshProUGUI task;

    [SerializeField] [LocalizationKey] private string keyMoney;
    [SerializeField] [LocalizationKey] private string keyTime;
    [SerializeField] [LocalizationKey] private string keyDishes;

    private int goalLevel;
    private string nameGoal;


    /// <summary>
    /// Write-only: each assignment rewrites and re-animates the text.
    /// </summary>
    public int GoalLevel
    {
        set
        {
            goalLevel = value;
            CurrentTextGoalStar();
        }
    }

    protected override void Init()
    {
        CalculateTextGoalLevel();
    }

    private void CalculateTextGoalLevel()
    {
        LevelConfig levelConfig = Belmera.Game.Level.Level.Instance.LevelConfig;
        // Only these two config types are read; for any other type, or a goal outside the three
        // handled cases, nameGoal keeps its previous value.
        var tastyConfig = levelConfig as TastySecretsLevelConfig;
        var manualConfig = levelConfig as LevelConfig_Manual;

        if (tastyConfig != null)
        {
            switch (tastyConfig.goal)
            {
                case Goal.money:
                    nameGoal = LocalizationManager.Instance.GetString(keyMoney);
                    break;
                case Goal.levelWaitTime:
                    nameGoal = LocalizationManager.Instance.GetString(keyTime);
                    break;
                case Goal.dishes:
                    nameGoal = LocalizationManager.Instance.GetString(keyDishes);
                    break;
            }
        }
        else if (manualConfig != null)
        {
            switch (manualConfig.goal)
            {
                case Goal.money:
                    nameGoal = LocalizationManager.Instance.GetString(keyMoney);
                    break;
                case Goal.levelWaitTime:
                    nameGoal = LocalizationManager.Instance.GetString(keyTime);
                    break;
                case Goal.dishes:
                    nameGoal = LocalizationManager.Instance.GetString(keyDishes);
                    break;
            }
        }
    }

    private void CurrentTextGoalStar()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(task.transform.DOScale(1.45f, 0.2f));
        // F0 prints the integer with no decimals, so a goal of 250 shows the name, a space, then
        // 250.
        task.text = nameGoal + " " + goalLevel.ToString("F0");
        sequence.Append(task.transform.DOScale(1f, 0.1f));
    }
}
