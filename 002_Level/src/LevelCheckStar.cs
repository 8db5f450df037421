/*
 * Runs the map screen for one episode. Start hooks the static difficulty event, which swaps the
 * window sprite. It opens the first level with no victories, locks every later unpassed level, and
 * once three levels are passed shows the upgrade button with a pop animation and a tutorial event.
 * After 0.2 seconds, if every level has stars and the profile count stored under nameLoadingScene
 * is zero, it switches to that scene and saves 100 under nameUnlockedEpisode. CheatLevel gives the
 * first unfinished level three victories and reloads the scene, so the whole check runs again.
 */
using DG.Tweening;
using Level.Tutorial;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCheckStar : MonoBehaviour
{
    [Header("Кнопка Upgrade")]
    [SerializeField] private Button butUpgrade;
    /// <summary>
    /// This field hides Component.gameObject, so inside this class gameObject means this serialized
    /// object and not the one the script sits on.
    /// </summary>
    [SerializeField] private GameObject gameObject;
    [SerializeField] private string nameUnlockedEpisode = string.Empty;
    [SerializeField] private string nameLoadingScene = string.Empty;
    [SerializeField] private List<MetaMapsLevel> listLevel;
    [SerializeField] private Image window;
    [SerializeField] private Sprite easy;
    [SerializeField] private Sprite normal;
    private int passedLevelCount;

    private void Start()
    {
        // The handler is a static event subscription, so OnDestroy must remove it or the event
        // would keep calling this destroyed component.
        TastySecretsPlayerProfile.onDifficulty += CurrentDifficulty;
        CurrentDifficulty();
        StartCoroutine(DelayCheck());
        CalculateButtonLevel();
    }

    public void CheatLevel()
    {
        for (int i = 0; i < listLevel.Count; i++)
        {
            // Only the first level with no victories changes; the reload then lets Start unlock
            // the next one.
            if(listLevel[i].GetCountResourceVictory() <= 0)
            {
                listLevel[i].SetCountResourceVictory(3);
                break;
            }
        }
        SceneSwitcher.Instance.SwitchScene(SceneManager.GetActiveScene().name);
    }
    public void CurrentSpriteDifficulty(bool isDifficulty)
    {
        // true selects the easy sprite, matching CurrentDifficulty, where GameModeDifficulty 0
        // means easy.
        window.sprite = isDifficulty ? easy : normal;
    }
    private IEnumerator DelayCheck()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < listLevel.Count; i++)
        {
            // A single level with zero stars ends the check without switching scenes.
            if (listLevel[i].GetStarLevel() == 0) yield break;
        }
        TastySecretsPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // The scene switches only while the count stored under nameLoadingScene is zero.
        if (profile.GetPersistentResourceCount(nameLoadingScene) == 0)
        {
            SceneSwitcher.Instance.SwitchScene(nameLoadingScene);
            if (nameUnlockedEpisode !=null)
            profile.SavePersistentResourceCount(nameUnlockedEpisode, 100);
        }

    }
    private void CalculateButtonLevel()//Если пройдено 3 уровня зажигаем кнопку ПерейтиНаЭпику
    {
        passedLevelCount = 0;
        bool isOpenLevel = false;//для того, что если уровень открыт, открываем следующий
        for (int i = 0; i < listLevel.Count; i++)
        {
            // Levels are counted anywhere in the list. With victory counts [2,1,0,0], two are
            // passed, the third gets the open sprite and the fourth is locked.
            if (listLevel[i].GetCountResourceVictory() > 0)// если есть хотя бы одна звезда за прохождения у уровня, значит он открыт. нужно для кнопки ПерейтиНаЭпику
                passedLevelCount++;
            else
            if (!isOpenLevel)
            {
                listLevel[i].SelectOpenSprite();
                isOpenLevel = true;
            }
            else
                listLevel[i].SetLocked();
        }

        // Needs three passed levels and an assigned button. The pop grows to 1.35 over 0.3 seconds
        // and returns to 1 over 0.1 seconds.
        if (passedLevelCount >= 3 && butUpgrade !=null)
        {
            butUpgrade.gameObject.SetActive(true);
            gameObject.SetActive(true);
            var sequence = DOTween.Sequence();
            sequence.Append(butUpgrade.transform.DOScale(1.35f, 0.3f));
            sequence.Append(butUpgrade.transform.DOScale(1f, 0.1f));
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 120));
            
        }
    }
   
    private void CurrentDifficulty()
    {
        // Reads the active profile each time, so it also works as the handler for onDifficulty.
        if (ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GameModeDifficulty == 0)
            window.sprite = easy;
        else
            window.sprite = normal;
    }

    private void OnDestroy()
    {
        TastySecretsPlayerProfile.onDifficulty -= CurrentDifficulty;
    }
}
