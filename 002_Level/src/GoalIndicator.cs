/*
 * Drives the three-star progress bar for the level goal. Init reads the goal type from whichever
 * level config is present and takes the first three entries of the matching array as star
 * thresholds. Each CurrentIndicator call starts a coroutine that first waits for the previous one,
 * then animates the fill within the current segment. Filling a segment awards the next star, moves
 * on to the next segment and tells the task panel the new threshold.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Utils.Singleton;
using Level;
using UnityEngine;
using UnityEngine.UI;

public class GoalIndicator : SceneSingleton<GoalIndicator>
{
    #region Fields

    [SerializeField] private Image fillingImage;
    [SerializeField] private AnimationCurve animationCurve;

    /// <summary>
    /// Stars found in the scene; they are awarded from the end of this list and removed as they are
    /// given.
    /// </summary>
    private List<Star> listStar;
    
    private int maxValue;
    private int star_1;
    private int star_2;
    private int star_3;
    /// <summary>
    /// Width of the current segment, while subtract holds the value already covered by stars earned
    /// so far.
    /// </summary>
    private int segmentSize;
    private int countStar;
    private int subtract;
    private Coroutine fillCoroutine;

    #endregion

    #region Properties

    public int CountStar { get { return countStar; } }

    #endregion

    #region UnityMethods

    protected override void Init()
    {
        listStar = new List<Star>();
        listStar.AddRange(FindObjectsOfType<Star>());
        Belmera.Game.Level.LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        TastySecretsLevelConfig config = levelConfig as TastySecretsLevelConfig;
        LevelConfig_Manual configManual = levelConfig as LevelConfig_Manual;
        if (config != null)
        {
            switch (config.goal)
            {
                case Goal.money:
                    this.maxValue = config.Money[config.Money.Length - 1];
                    CalculateStar(config.Money);
                    break;
                case Goal.levelWaitTime:
                    this.maxValue = config.LevelwaitTime[config.LevelwaitTime.Length - 1];
                    CalculateStar(config.LevelwaitTime);
                    break;
                case Goal.dishes:
                    this.maxValue = config.Dishes[config.Dishes.Length - 1];
                    CalculateStar(config.Dishes);
                    break;
            }
        }
        else if (configManual != null)
        {
            switch (configManual.goal)
            {
                case Goal.money:
                    this.maxValue = configManual.Money[configManual.Money.Length - 1];
                    CalculateStar(configManual.Money);
                    break;
                case Goal.levelWaitTime:
                    this.maxValue = configManual.LevelwaitTime[configManual.LevelwaitTime.Length - 1];
                    CalculateStar(configManual.LevelwaitTime);
                    break;
                case Goal.dishes:
                    this.maxValue = configManual.Dishes[configManual.Dishes.Length - 1];
                    CalculateStar(configManual.Dishes);
                    break;
            }
        }
        // The first segment runs from zero to the first threshold, and subtract stays at its
        // default of zero.
        segmentSize = star_1;
        countStar = 0;
        SceneSingleton<TaskPanel>.Instance.GoalLevel = segmentSize;
    }

    #endregion

    #region Indicator

    public void CurrentIndicator(float currentValue)
    {
        // The new coroutine runs up to its first yield before this assignment, so it still sees
        // the previous fill and waits for it.
        fillCoroutine = StartCoroutine(FillingIndicator(currentValue));
    }

    public int GetCountStar()
    {
        return countStar;
    }

    public int GetValueNextStar()
    {
        switch (countStar)
        {
            case 0:
                return star_1;
            case 1:
                return star_2;
            case 2:
                return star_3;
            default:
                // After the third star there is no next threshold, so -1 is returned.
                return -1;
        }
    }

    private IEnumerator FillingIndicator(float currentValue)
    {
        // A zero value or a finished bar needs no animation.
        if (currentValue == 0 ||  countStar > 2)
        { 
            yield break;
        }

        yield return fillCoroutine;

        float time = 0;
        float value = 0;
        while (time < 1 && countStar < 3)
        {
            time += Time.deltaTime;
            // Removes the value already counted by earlier stars, so the bar shows progress inside the
            // current segment only.
            // Animates over about a second up to (currentValue - subtract) / segmentSize; reaching 1
            // earns the star.
            value = (currentValue - subtract) * time / segmentSize;

            // The fill only grows, so a smaller value never pulls the bar back.
            if (fillingImage.fillAmount < value)
            {
                fillingImage.fillAmount = value;
            }
            

            // Worked example: with thresholds 100, 250 and 400 and a value of 150, the fill is
            // 150/100 and reaches 1 after about two thirds of a second. The first star is awarded,
            // the segment becomes 250-100=150 with subtract set to 100, and the restarted
            // coroutine fills to (150-100)/150, a third of the bar.
            if (value >= 1)
            {
                fillingImage.fillAmount = 0;
                listStar[listStar.Count - 1].GetStar();
                listStar.RemoveAt(listStar.Count - 1);
                countStar++;
                switch (countStar)
                {
                    case 1:
                        subtract = segmentSize;
                        segmentSize = star_2 - subtract;
                        SceneSingleton<TaskPanel>.Instance.GoalLevel = star_2;
                        break;
                    case 2:
                        segmentSize = star_3 - star_2;
                        subtract = star_2;
                        SceneSingleton<TaskPanel>.Instance.GoalLevel = star_3;
                        break;
                    case 3:
                        fillingImage.fillAmount = 1;
                        yield break;
                }
                
                // The same value is replayed against the new segment, so any surplus beyond the
                // threshold carries over.
                fillCoroutine = StartCoroutine(FillingIndicator(currentValue));
                yield break;
            }
            yield return null;
        }
    }

    private void CalculateStar(int[] star)
    {
        star_1 = star[0];
        star_2 = star[1];
        star_3 = star[2];
    }
    #endregion

}
