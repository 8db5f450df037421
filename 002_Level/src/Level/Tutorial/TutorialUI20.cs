/*
 * Drives the level-20 tutorial pop-up. At Init it subscribes to level-condition and trigger events
 * and starts listening on every tutorial from the level config. When a condition event names one
 * of those tutorials, ShowTutorial opens the window, fills in the image and localized text for the
 * tutorial's position, and starts its close trigger; for the "Start_level_20" step it also locks
 * the scene and points an arrow at the money UI. When that trigger fires, HideTutorial hides
 * everything and releases the mouse. Show and hide each broadcast a TutorialEvent with the
 * tutorial's index, and the tutor flag switches ShowTutorial into a branch that restores
 * interaction instead of showing.
 */
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Belmera.Common.Audio;
namespace Level.Tutorial
{
    public class TutorialUI20 : SceneSingleton<TutorialUI20>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private AudioData _sound;
        /// <summary>
        /// Holds the level config's tutorials in config order. ShowTutorial and HideTutorial derive
        /// event indices from positions in this list, so its order matters.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Scratch list refilled by tag queries in ShowTutorial and cleared around each use.
        /// OnCurrentLevelObject acts only on objects it currently contains.
        /// </summary>
        private List<LevelObject> _levelObjects;
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// Type for tutor: 0 = tutor is not about customer, 1 = tutor is about customer
        /// </summary>
        private int tutor;

        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();

            // The window and arrows start hidden until a condition event picks a tutorial.
            HideContent();
            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            // ToList builds a new list from the config sequence. StartListen on each tutorial
            // pairs with the StopListen calls in OnDestroy.
            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();
            foreach (Tutorial tut in _tutorials)
            {
                tut.StartListen();
            }

            tutor = 0; //tutor is not about customer

        }
        
        /// <summary>
        /// Turns off the collider of a tracked level object whose state is anything other than
        /// "Idle". Objects not in _levelObjects are ignored.
        /// </summary>
        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;
            
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        public void HideTutorial()
        {
            // Returns early when no tutorial is shown, so repeated calls or trigger events do
            // nothing.
            if (_currentTutorial == null)
                return;
            
            HideContent();

            // The handler is stopped and dropped, so OnTriggerEvent no longer matches it.
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            var tutorial = _currentTutorial;
            _currentTutorial = null;

            // Finds the hidden tutorial's position. With tutorials [A, B, C], hiding B gives 1. If
            // the tutorial is absent, the loop runs out and leaves the last index (2), or -1 for
            // an empty list.
            var index = -1;
            foreach (Tutorial tut in _tutorials)
            {
                index++;
                if (tut == tutorial)
                    break;
            }
            
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));

            // The level singleton is checked for null before mouse input is re-enabled on it.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            
        }
        
        /// <summary>
        /// Hides the tutorial only for a Triggered event from the handler this component started;
        /// other handlers and subtypes are ignored.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if (_triggerHandler == null)
                return;

            if (_triggerHandler != obj.Target)
                return;

            if (obj.EventSubtype != TriggerHandlerEventType.Triggered)
                return;
            
            HideTutorial();
        }

        /// <summary>
        /// Starts at most one ShowTutorial coroutine per event, for the first tutorial in the list
        /// that is the event's target.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
            {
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
            foreach (var arrow in _arrows)
            {
                arrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// It removes all unnecessary clients, leaving the number that is passed in the parameters
        /// </summary>
        private void ClientTutor(int count)
        {
            // Trims ListPointClient from the end down to count entries. With 8 points and count 5,
            // indices 7, 6 and 5 are removed. A list already at or below count is left as is, and
            // count 0 empties it and skips ReturnClientPoint.
            var listPoint = SceneSingleton<ClientManager>.Instance.ListPointClient;
            for (int i = listPoint.Count - 1; i >= count; i--)
            {
                listPoint.Remove(listPoint[i]);
            }
            if (count > 0)
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
        }

        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Restore branch, taken when the profile's "tutorial" resource is zero or below, or
            // once tutor is 1 after the "Start_level_20" step. It re-enables colliders on
            // "Open"-tagged objects, limits clients to 5 and makes SelectButton usable again, then
            // ends without showing anything.
            if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon
                || tutor != 0)
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] { "Open" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                ClientTutor(5);
                _levelObjects.Clear();
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;
                yield break;
            }
            
            // Waits until the end of the current frame before clearing and rebuilding the window.
            yield return new WaitForEndOfFrame();
            HideContent();

            // When isButtReturn is true the return buttons are hidden; when it is false they are
            // shown.
            if (tutorial.isButtReturn) listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
            else listButtonReturn.ForEach(button => button.gameObject.SetActive(true));

            _currentTutorial = tutorial;
            

            
            _window.gameObject.SetActive(true);
            
            // A handler left from a previously shown tutorial is stopped first, so only the
            // current tutorial's trigger can close the window.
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
            
            //It checks what text needs to be enabled, others off
            ClientTutor(tutorial.CountClient);

            // Only the image whose index equals the tutorial's Position is shown, with its sprite
            // and the localized Text; Position 1 uses _images[1] and _texts[1]. A tutorial with no
            // Image hides them all and sets no text. _texts needs an entry at each index used.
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
            

            //Tutorial.TagCollection - the collection of the current tutorial pass
            //It checks which arrows need to be shown and on which buttons
            //if the collection has such a string, do it...
            if (tutorial.TagCollection.Contains("Start_level_20".Yield()))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] { "Empty" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                _arrows[0].gameObject.SetActive(true);
                // The money UI's screen position is converted to world space, then offset half a
                // unit right and a third of a unit up for the arrow.
                _arrows[0].SetPositionArrow(Camera.main
                        .ScreenToWorldPoint(GameObject.Find("MoneyMakeMoney").transform.position)
                    + Vector3.right / 2 + Vector3.up / 3, tutorial.DirectionArrow);
                tutor = 1;
            }

            // Same index lookup as in HideTutorial, here sent with a Show event.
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
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            foreach (Tutorial tut in _tutorials)
            {
                tut.StopListen();
            }
        }

    }
}
