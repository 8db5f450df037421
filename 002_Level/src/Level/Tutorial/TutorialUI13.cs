/*
 * Shows and hides a level's tutorial panel. Init copies the level config's tutorials, starts each
 * one listening, and subscribes to condition, level-object and trigger events. A
 * LevelConditionEvent aimed at one of those tutorials starts ShowTutorial, which either restores
 * normal play or fills the window, arrows and return buttons and starts the tutorial's close
 * trigger. When that trigger fires, HideTutorial clears the panel and dispatches a Hide event. The
 * tutor flag, _levelObjects and _triggerHandler are shared across these calls, and OnDestroy
 * undoes what Init set up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Level.Tutorial
{
    public class TutorialUI13 : SceneSingleton<TutorialUI13>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TMPro.TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private AudioData _sound;

        /// <summary>
        /// Every entry is cast to Tutorial in Init, OnDestroy and the lookup loops, so the level
        /// config must hold only Tutorial instances or the cast throws.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Scratch list refilled by tag lookups in ShowTutorial; OnCurrentLevelObject acts only on
        /// objects in it, so what it holds when ShowTutorial ends decides which colliders get
        /// switched off later.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Close trigger of the tutorial on screen; ShowTutorial stops any earlier handler before
        /// starting a new one, so at most one runs.
        /// </summary>
        private ITriggerHandler _triggerHandler;

        /// <summary>
        /// Set to 1 by the Start_level_13_Waiting branch; once non-zero, every later ShowTutorial
        /// call takes the early restore branch and shows no panel.
        /// </summary>
        private int tutor = 0;

        /// <summary>
        /// Needs the Level singleton, since the tutorial list comes from its LevelConfig;
        /// HideContent runs first so the window and arrows start hidden.
        /// </summary>
        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            HideContent();
            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();
            foreach (LevelCondition levelCondition in _tutorials)
            {
                Tutorial tutorial = (Tutorial)levelCondition;
                tutorial.StartListen();
            }
            tutor = 0;
        }

        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;
            // A tracked object that leaves the "Idle" state has its PolygonCollider2D disabled.
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        /// <summary>
        /// Returns at once when nothing is shown, so a second call does nothing. The Hide event's
        /// index is the tutorial's position in _tutorials, found by counting: the third tutorial
        /// gives 2.
        /// </summary>
        public void HideTutorial()
        {
            if(_currentTutorial == null) return;
            HideContent();
            if(_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            Tutorial hiddenTutorial = _currentTutorial;
            _currentTutorial = null;
            int index = -1;
            foreach (Tutorial t in _tutorials)
            {
                index++;
                if(t == hiddenTutorial) break;
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
            if(SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            }
        }

        /// <summary>
        /// Only the Triggered subtype from the handler this panel started closes it; other trigger
        /// handlers are ignored.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if(_triggerHandler == null) return;
            if(_triggerHandler != obj.Target) return;
            if(obj.EventSubtype != TriggerHandlerEventType.Triggered) return;
            HideTutorial();
        }

        /// <summary>
        /// Tutorials are matched by reference, and only the first match starts a coroutine.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial t in _tutorials)
            {
                if(levelConditionEvent.Target != t) continue;
                StartCoroutine(ShowTutorial(t));
                break;
            }
        }

        private void HideContent()
        {
            _window.gameObject.SetActive(false);
            foreach (ArrowManager arrow in _arrows)
            {
                arrow.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Trims the ClientManager's point list to its first count entries, walking backwards so a
        /// removal never shifts an index still to visit. With 8 points and count 5, indices 7, 6
        /// and 5 go, leaving 5; with count 0 the list is emptied and ReturnClientPoint is skipped.
        /// </summary>
        private void ClientTutor(int count)
        {
            List<ClientPoint> clientPoints = SceneSingleton<ClientManager>.Instance.ListPointClient;

            for (int i = clientPoints.Count - 1; i >=  count; i--)
            {
                clientPoints.Remove(clientPoints[i]);
            }
            if (count > 0)
            {
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
            }
        }

        IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Early branch when the Level is gone, the profile's persistent "tutorial" count is
            // below float.Epsilon, or tutor is set: colliders on "Open" objects are re-enabled,
            // clients set to 5, the tracked list emptied so OnCurrentLevelObject stops acting, and
            // SelectButton unlocked, with no panel shown.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null || SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon || tutor != 0)
            {
                _levelObjects.Clear();
                if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                {
                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] {"Open"}, ref _levelObjects);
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

            // The panel is filled one frame after the condition event.
            yield return null;

            HideContent();

            // isButtReturn true hides every return button; false shows them all.
            if (tutorial.isButtReturn)
            {
                listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
            }
            else
            {
                listButtonReturn.ForEach(button => button.gameObject.SetActive(true));
            }

            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            if(tutorial.CloseTrigger != null)
            {
                _triggerHandler = tutorial.CloseTrigger.GetHandler();
                _triggerHandler.Start();
            }
            ClientTutor(tutorial.CountClient);

            // The Position enum value picks one slot: with Position as 1, only _images[1] shows
            // and _texts[1] gets the localized Text. A null Image hides all slots and leaves the
            // texts untouched. _texts needs an entry at that index.
            for (int i = 0; i < _images.Count; i++)
            {
                Image image = _images[i];
                if (tutorial.Image == null)
                {
                    image.gameObject.SetActive(false);
                    continue;
                }
                if(i == (int)tutorial.Position)
                {
                    image.gameObject.SetActive(true);
                    image.sprite = tutorial.Image;
                    _texts[i].text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);
                }
                else {
                    image.gameObject.SetActive(false);
                }
            }

            // Colliders on "Empty" objects go off, SelectButton locks, and the first arrow sits at
            // the world point under the TurnUpTheHeat object's screen position, shifted 0.5 right
            // and a third up.
            if (tutorial.TagCollection.Contains("Start_level_13".Yield()))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(GameObject.Find("TurnUpTheHeat").transform.position) + Vector3.right/2 + Vector3.up/3, tutorial.DirectionArrow);
            }

            // _levelObjects ends up holding the objects that match the tutorial's own tags, which
            // OnCurrentLevelObject then tracks. One arrow is placed per match, so _arrows needs at
            // least as many entries as there are matches.
            if (tutorial.TagCollection.Contains("Start_level_13_Waiting".Yield()))
            {

                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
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

            int index = -1;
            foreach (Tutorial t in _tutorials)
            {
                index++;
                if(t == tutorial)
                {
                    break;
                }
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        /// <summary>
        /// Tolerates a null EventManager.Instance when removing the listeners, then calls
        /// StopListen on each tutorial that Init started.
        /// </summary>
        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (LevelCondition levelCondition in _tutorials)
            {
                Tutorial tutorial = (Tutorial) levelCondition;
                tutorial.StopListen();
            }
        }
    }
}
