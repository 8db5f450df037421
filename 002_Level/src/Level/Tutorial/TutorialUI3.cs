/*
 * Guides the player through the upgrade screen with a tutorial pop-up. Init subscribes to
 * condition and trigger events and starts listening on the serialized tutorial list. The first
 * three matching condition events are skipped; later ones start ShowTutorial. ShowTutorial opens
 * the window, fills in the image and text, then handles the tags "Upgrade", "ClickUpgrade",
 * "ClickToAshley" and "Close" to lock other buttons and aim an arrow at the next control. The
 * "Close" step unlocks those controls and stores 100 in the profile under this object's name,
 * which makes later ShowTutorial calls exit. A close trigger hides the window through
 * HideTutorial.
 */
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Upgrade;
using Object = UnityEngine.Object;
using Belmera.Common.Audio;
namespace Level.Tutorial
{
    public class TutorialUI3 : SceneSingleton<TutorialUI3>
    {
        [SerializeField] private GameObject object_1;        
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private AudioData _sound;
        
        [SerializeField] private List<Tutorial> tutorials;
        /// <summary>
        /// Filled in Init from tutorials through the Tutorials property, replacing any serialized
        /// contents. All lookups and index calculations use this list.
        /// </summary>
        [SerializeField] private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        private List<LevelObject> _levelObjects;
        private ITriggerHandler _triggerHandler;

        //0 = tutor is not about customer, 1 = tutor is about customer
        private int tutor;

        /// <summary>
        /// Collects SelectUpgrade components in the "ClickUpgrade" step so the "Close" step can
        /// unlock their buttons. AddRange appends, so a repeated step adds the same components
        /// again.
        /// </summary>
        private List<SelectUpgrade> listSelectUpgrade;
        /// <summary>
        /// Cached in "ClickUpgrade" and unlocked in "Close", so "Close" expects "ClickUpgrade" to
        /// have run earlier in this component's lifetime.
        /// </summary>
        private Button closeButton;

        private IEnumerable<LevelCondition> Tutorials => tutorials;

        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            listSelectUpgrade = new List<SelectUpgrade>();
            
            HideContent();

            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            _tutorials = Tutorials.ToList();
            foreach (Tutorial tut in _tutorials)
            {
                tut.StartListen();
            }
            tutor = 0;

        }

        public void HideTutorial()
        {
            if (_currentTutorial == null)
                return;
            
            HideContent();

            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            
            _currentTutorial = null;
            // Sends a Show-typed TutorialEvent carrying the fixed value 120, not a position in
            // _tutorials.
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 120));

            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;   
            }
        }
        
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            // Only a Triggered event from the handler this component started hides the tutorial.
            if (_triggerHandler == null)
                return;

            if (_triggerHandler != obj.Target)
                return;

            if (obj.EventSubtype != TriggerHandlerEventType.Triggered)
                return;
            
            HideTutorial();
        }

        /// <summary>
        /// Counts condition events that matched a tutorial. It is never reset, so it counts across
        /// the whole lifetime of this component.
        /// </summary>
        private int indexTutor;
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
            {
                if (levelConditionEvent.Target == tutorial)
                {
                    // Matches 1, 2 and 3 are skipped with continue, which resumes the search; the
                    // fourth match and every later one start ShowTutorial. For example, the first
                    // event targeting any tutorial only raises the count to 1.
                    indexTutor++;
                    if (indexTutor == 1 || indexTutor == 2 || indexTutor == 3)
                    {
                        continue;
                    }
                    StartCoroutine(ShowTutorial(tutorial));
                    
                    return;
                }
            }
        }

        private void HideContent()
        {
            _window.gameObject.SetActive(false);
            foreach (var arrow in _arrows)
            {
                arrow.gameObject.SetActive(false);
            }
        }
        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Exits when the profile's "tutorial" resource is zero or below, or when tutor is
            // non-zero.
            if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon
                || tutor != 0)
            {
                yield break;
            }
            // name is this GameObject's name. A non-zero count stored under it, as written by the
            // "Close" step, stops every later showing.
            if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount(name) != 0)
            {
                yield break;
            }

            HideContent();

            if (tutorial.isButtReturn) listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
            else listButtonReturn.ForEach(button => button.gameObject.SetActive(true));

            _currentTutorial = tutorial;
            

            
            _window.gameObject.SetActive(true);
            
            // A handler left from a previous tutorial is stopped before the current tutorial's
            // close trigger starts.
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            if (tutorial.CloseTrigger != null)
            {
                _triggerHandler = tutorial.CloseTrigger.GetHandler();
                _triggerHandler.Start();
            }
            
            // Only the image at the tutorial's Position is shown, with its sprite and localized
            // text. All images are hidden when Image is null.
            for (int i = 0; i < _images.Count; i++)
            {
                var im = _images[i];
                if (tutorial.Image == null)
                {
                    im.gameObject.SetActive(false);
                }
                else if (i == (int) tutorial.Position)
                {
                    im.gameObject.SetActive(true);
                    im.sprite = tutorial.Image;
                    _texts[i].text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);

                }
                else
                {
                    im.gameObject.SetActive(false);
                }
            }
            
            //if the collection has such a string, do it...
            if (tutorial.TagCollection.Contains("Upgrade".Yield()))
            {
                GameObject.Find("DifficultButton").GetComponent<Button>().interactable = false;
                var upgradeRestaurant = GameObject.Find("UpgradeRestaurant");
                var worldPos = Camera.main.ScreenToWorldPoint(upgradeRestaurant.transform.position);
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(worldPos 
                                             + Vector3.right * 3.5F + Vector3.down / 2, tutorial.DirectionArrow);
                object_1.SetActive(true);
            }
            
            //if the collection has such a string, do it...
            if (tutorial.TagCollection.Contains("ClickUpgrade".Yield()))
            {
                //Ashley upgrade button
                Vector3 ashleyUpgradeButton = Vector3.zero;
                // Every SelectUpgrade whose IsAshley is false loses its button. The arrow target
                // is the position of the one whose IsAshley is true, the last such if there are
                // several, or Vector3.zero if there are none.
                listSelectUpgrade.AddRange(Object.FindObjectsOfType<SelectUpgrade>());
                foreach (var upg in listSelectUpgrade)
                {
                    if (upg.IsAshley())
                    {
                        ashleyUpgradeButton = upg.transform.position;
                    }
                    else
                    {
                        upg.NormalButton.interactable = false;
                    }
                }
                //Close button in upgrade window
                closeButton = GameObject.Find("Close").GetComponent<Button>();
                // The upgrade window's Close button stays locked until the "Close" step.
                closeButton.interactable = false;

                _arrows[0].gameObject.SetActive(true);
                // The button's screen position is converted to world space, as in the "Upgrade" step.
                _arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(ashleyUpgradeButton) +
                                            Vector3.right * 2F + Vector3.up, tutorial.DirectionArrow);
            }

            

            //if the collection has such a string, do it...
            if (tutorial.TagCollection.Contains("ClickToAshley".Yield()))
            {
                // Money is added before the bars are searched, and the search runs only after a
                // 0.25 s wait.
                SceneSingleton<MoneyUI>.Instance.AddMoneyTutor3();
                Vector3 pointButtonUpgradeAshley = Vector3.zero;
                yield return new WaitForSeconds(0.25F);
                foreach (var upgradeBar in Object.FindObjectsOfType<ProgressBarUpgrade>())
                {
                    // The bar whose GetValueUpgrade returns 120 becomes the arrow target and
                    // recalculates its progress bar. Every other bar's Select button is disabled.
                    if (upgradeBar.GetValueUpgrade() == 120)
                    {
                        pointButtonUpgradeAshley = upgradeBar.transform.position;
                        upgradeBar.CalculateProgressBar();
                    }
                    else
                    {
                        upgradeBar.Select.interactable = false;
                    }
                }
                
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(pointButtonUpgradeAshley) + 
                                            Vector3.right / 2 + Vector3.down, tutorial.DirectionArrow);

                // Close is looked up again by name here rather than through closeButton.
                GameObject.Find("Close").GetComponent<Button>().interactable = false;
            }

            // Final step: unlocks Close, DifficultButton and the cached upgrade buttons. It saves
            // 100 under this object's name, so the check at the top of ShowTutorial ends all later
            // calls.
            if (tutorial.TagCollection.Contains("Close".Yield()))
            {
                GameObject.Find("Close").GetComponent<Button>().interactable = true;
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount(name, 100);
                GameObject.Find("DifficultButton").GetComponent<Button>().interactable = true;
                foreach (var upg in listSelectUpgrade)
                {
                    upg.NormalButton.interactable = true;
                }
                closeButton.interactable = true;
            }
            
            // Position of the tutorial in _tutorials, or the last index if it is absent, sent with
            // the Show event.
            var index = -1;
            foreach (Tutorial tut in _tutorials)
            {
                index++;
                if (tut == tutorial)
                    break;
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        private void OnDestroy()
        {
            // The null-conditional calls tolerate a missing event manager. StopListen on each
            // tutorial mirrors the StartListen in Init.
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (Tutorial tut in _tutorials)
            {
                tut.StopListen();
            }
        }
    }
}
