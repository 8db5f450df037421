/*
 * Scene singleton that shows and hides tutorial hints. Init hides the window, subscribes to
 * condition and trigger-handler events, copies the level config's tutorials and starts each one
 * listening. A condition event for one of those tutorials runs the ShowTutorial coroutine. That
 * coroutine either skips the hint and unlocks play, or fills the window, starts the close trigger,
 * trims client points and dispatches a Show event with the tutorial's list index. HideTutorial
 * runs on a direct call or when the close trigger fires. It undoes the display and dispatches Hide
 * with the same index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Level.Tutorial
{
    public class TutorialUI_3_Level_3 : SceneSingleton<TutorialUI_3_Level_3>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private Belmera.Common.Audio.AudioData _sound;
        /// <summary>
        /// Every entry must be a Tutorial, because each loop below casts its elements to Tutorial.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Handler for the current tutorial's close trigger. It is null when there is none, and at
        /// most one runs at a time.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// Stays 0 until a hint tagged "StartTutor" has been shown. After that, every later
        /// ShowTutorial call takes the skip branch.
        /// </summary>
        private int tutor;
        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            // Starts with the window and all arrows hidden until a condition fires.
            HideContent();

            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();

            foreach (Tutorial tutorial in _tutorials)
            {
                // Each tutorial raises its condition event only while listening; OnDestroy stops
                // it again.
                tutorial.StartListen();
            }
            tutor = 0;
        }

        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;

            if(obj.Target.CurrentStateName !="Idle")
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
        }
        public void HideTutorial()
        {
            // Does nothing when no hint is showing, so repeated calls dispatch Hide only once.
            if (_currentTutorial is null) return;

            HideContent();

            if (_triggerHandler is not null)
            {
                // Stopping the handler first means it raises no later Triggered event that would
                // re-enter this method.
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            Tutorial hiddenTutorial = _currentTutorial;
            _currentTutorial = null;

            // Finds the hidden tutorial's position in _tutorials by reference. For example, the
            // third entry gives index 2, the same index that its Show event carried.
            int index = -1;
            foreach (Tutorial tutorial in _tutorials)
            {
                index++;

                if (tutorial == hiddenTutorial)
                {
                    break;
                }
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
            
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            }
        }

        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            // Only a Triggered event from the current close handler hides the hint; events from
            // other handlers are ignored.
            if (_triggerHandler is null) return;
            if (_triggerHandler != obj.Target) return;
            if (obj.EventSubtype != TriggerHandlerEventType.Triggered) return;

            HideTutorial();
        }

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
            {
                // Matches by reference and starts at most one coroutine per event; conditions that
                // are not tutorials are ignored.
                if (levelConditionEvent.Target == tutorial)
                {
                    StartCoroutine(ShowTutorial(tutorial));
                    return;
                }
            }
        }

        private void HideContent()
        {
            _window.gameObject.SetActive(false);

            foreach (ArrowManager arrowManager in _arrows)
            {
                arrowManager.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Removes client points from the end until at most count remain. For example, 7 points
        /// with count 3 removes indices 6 to 3 and keeps 0 to 2. ReturnClientPoint is called only
        /// when count is positive, so a count of 0 just empties the list.
        /// </summary>
        void ClientTutor(int count)
        {
            List<ClientPoint> list = SceneSingleton<ClientManager>.Instance.ListPointClient;
            for (int i= list.Count - 1; i >= count; i--)
            {
                list.Remove(list[i]);
            }

            if(count > 0)
            {
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
            }
        }

        private IEnumerator ShowTutorial(Tutorial tutorial)
        {

            // This branch skips the hint and unlocks play when there is no Level, the profile's
            // tutorial resource is zero, or the start hint was already shown. If Level is null no
            // "Open" object is looked up.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null || SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon || tutor != 0)
            {

                // Re-enables clicks on "Open" objects, keeps up to five client points and makes
                // SelectButton interactable again.
                _levelObjects.Clear();
                if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                {
                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new string[] { "Open" }, ref _levelObjects);
                }

                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                ClientTutor(5);
                _levelObjects.Clear();

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;
                yield break;
            }
            else
            {
                // Waits one frame before building the window.
                yield return null;
                HideContent();

               
                if (tutorial.isButtReturn)
                    listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
                else
                    listButtonReturn.ForEach(button => button.gameObject.SetActive(true));


                _currentTutorial = tutorial;
                _window.gameObject.SetActive(true);
                // Stops any earlier close handler, so only this tutorial's trigger can hide it.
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

                ClientTutor(tutorial.CountClient);

                // If the tutorial has no sprite, every slot is hidden and no text is set.
                // Otherwise only the slot at (int)Position is shown, with the sprite and localized
                // text. For example, a Position of 1 fills _images[1] and _texts[1].
                for (int i = 0; i < _images.Count; i++)
                {
                    Image image = _images[i];
                    
                    if(tutorial.Image == null)
                    {
                        image.gameObject.SetActive(false);
                        continue;
                    }

                    if (i == (int)tutorial.Position)
                    {
                        image.gameObject.SetActive(true);
                        image.sprite = tutorial.Image;
                        _texts[i].text = LocalizationManager.Instance.GetString(tutorial.Text);
                    }
                    else
                    {
                        image.gameObject.SetActive(false);
                    }
                }

                // A "StartTutor" hint disables the colliders of "Empty" objects and locks
                // SelectButton. It then puts arrow i on the i-th object that matches the
                // tutorial's tags, so _arrows needs at least as many entries as there are matches.
                if (tutorial.TagCollection.Contains("StartTutor".Yield()))
                {
                    _levelObjects.Clear();
                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new string[] { "Empty" }, ref _levelObjects);

                    for (int i = 0; i < _levelObjects.Count; i++)
                    {
                        _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                    }

                    GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                    _levelObjects.Clear();

                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                    for (int i = 0; i < _levelObjects.Count; i++)
                    {
                        _arrows[i].gameObject.SetActive(true);
                        _arrows[i].SetPositionArrow(_levelObjects[i].transform.position, tutorial.DirectionArrow);
                    }
                    tutor = 1;
                }

                // Uses the same index lookup as HideTutorial, so the Show and Hide events for a
                // tutorial carry matching targets for TutorialTrigger.
                int index = -1;
                foreach (Tutorial listedTutorial in _tutorials)
                {
                    index++;

                    if (listedTutorial == tutorial)
                    {
                        break;
                    }
                }

                EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
            }

        }

        private void OnDestroy()
        {
            // The null-conditional calls skip unsubscribing when EventManager.Instance is null.
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            foreach (Tutorial tutorial in _tutorials)
            {
                // Pairs with StartListen in Init.
                tutorial.StopListen();
            }
        }
    }
}
