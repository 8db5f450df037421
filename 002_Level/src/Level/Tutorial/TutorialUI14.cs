/*
 * Runs the tutorial panel for a level. Init starts every configured tutorial listening and
 * subscribes to condition, level-object and trigger events. A matching LevelConditionEvent runs
 * ShowTutorial, which either restores normal play or shows the window with one image, optional
 * arrows and the tutorial's close trigger, then dispatches a Show event. The close trigger firing
 * leads to HideTutorial, which hides the content and dispatches a Hide event. The tutor flag and
 * the _levelObjects list carry state from one ShowTutorial call to the next.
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
    public class TutorialUI14 : SceneSingleton<TutorialUI14>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TMPro.TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private AudioData _sound;

        /// <summary>
        /// Cast to Tutorial wherever it is walked, so every configured condition must be a
        /// Tutorial.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Objects tracked by OnCurrentLevelObject; ShowTutorial decides what is left here, and the
        /// early branch empties it.
        /// </summary>
        private List<LevelObject> _levelObjects;
        private ITriggerHandler _triggerHandler;

        /// <summary>
        /// Set to 1 when a tutorial tagged Humarist_1 is shown; after that, each ShowTutorial call
        /// restores play instead of showing a panel.
        /// </summary>
        private int tutor = 0;

        /// <summary>
        /// Requires the Level singleton, since the tutorial list is read from its LevelConfig; the
        /// content is hidden before any event can arrive.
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
                Tutorial tutorial = (Tutorial) levelCondition;
                tutorial.StartListen();
            }
            tutor = 0;
        }

        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            // Untracked objects are ignored; tracked ones outside "Idle" lose their
            // PolygonCollider2D.
            if (!_levelObjects.Contains(obj.Target)) return;
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        /// <summary>
        /// A null _currentTutorial makes this a no-op. The trigger is stopped and cleared, the Hide
        /// index is the tutorial's position in _tutorials (the first gives 0), and level mouse
        /// input is re-enabled if the Level still exists.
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
        /// Only the Triggered subtype from the current handler hides the panel.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if(_triggerHandler == null) return;
            if(_triggerHandler != obj.Target) return;
            if(obj.EventSubtype != TriggerHandlerEventType.Triggered) return;
            HideTutorial();
        }

        /// <summary>
        /// Reference match against the configured tutorials; the first hit starts ShowTutorial.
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
            foreach (ArrowManager arrow in _arrows) {
                arrow.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Keeps the first count client points, removing from the end so indices still to visit
        /// stay put: 7 points with count 5 drops indices 6 and 5. Count 0 empties the list and
        /// skips ReturnClientPoint.
        /// </summary>
        private void ClientTutor(int count) {
            List<ClientPoint> clientPoints = SceneSingleton<ClientManager>.Instance.ListPointClient;

            for (int i = clientPoints.Count - 1; i >=  count; i--) {
                clientPoints.Remove(clientPoints[i]);
            }
            if (count > 0)
            {
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
            }
        }

        IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Restore branch, taken without a Level, with a profile "tutorial" count below
            // float.Epsilon, or once tutor is set: "Open" objects get their colliders back,
            // clients are set to 5, tracking ends and SelectButton is unlocked.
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
            yield return null;

            HideContent();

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
            // Any earlier close trigger is stopped first, so only the new tutorial's handler runs.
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
            // Only the slot at the Position enum's value shows the sprite and localized Text; with
            // a null Image, every slot is hidden.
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

            // Colliders on "Empty" objects stay tracked and turned off, SelectButton is locked,
            // and the first arrow points at the first ClientCloud found, half a unit to its left.
            if (tutorial.TagCollection.Contains("Humariast".Yield()))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                ClientCloud clientCloud = FindObjectOfType<ClientCloud>();
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(clientCloud.transform.position - Vector3.right * 0.5f, tutorial.DirectionArrow);
            }
            else if(tutorial.TagCollection.Contains("Humarist_1".Yield()))
            {
                tutor = 1;
            }

            // The Show event uses the same counted index as the Hide event in HideTutorial.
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
        /// Mirrors Init: removes the three listeners, allowing for a null EventManager.Instance,
        /// and stops each tutorial's listening.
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
