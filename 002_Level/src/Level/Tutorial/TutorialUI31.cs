/*
 * Shows level tutorial overlays when their level conditions fire and hides them when their close
 * trigger fires. Init subscribes to level-condition and trigger-handler events and starts
 * listening on each tutorial in the level config. A condition event for a listed tutorial starts
 * the ShowTutorial coroutine, which fills the window, image, text and arrows, starts the
 * tutorial's close trigger and dispatches a Show TutorialEvent. A Triggered event from that
 * handler, or an outside call, runs HideTutorial, which hides the overlay, stops the trigger,
 * dispatches a Hide event and clears the level's IgnoreMouse flag. _currentTutorial,
 * _triggerHandler and _levelObjects are shared by these paths, and the tutor flag decides whether
 * tutorials are skipped when the player lacks the "tutorial" resource.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Profile;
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

namespace Level.Tutorial
{
    public class TutorialUI31 : SceneSingleton<TutorialUI31>
    {
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private Belmera.Common.Audio.AudioData _sound;

        /// <summary>
        /// Copy of the level's tutorial list. A tutorial's position here is the index sent with
        /// each TutorialEvent.
        /// </summary>
        private List<LevelCondition> _tutorials;
        /// <summary>
        /// Tutorial currently on screen, or null when none is. HideTutorial does nothing while it
        /// is null.
        /// </summary>
        private Tutorial _currentTutorial;
        /// <summary>
        /// Scratch list that GetLevelObjectsByTags fills by ref. It is cleared before each lookup,
        /// and OnCurrentLevelObject only acts on objects still held in it.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Handler for the shown tutorial's close trigger. Only its Triggered events hide the
        /// window.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        private int tutor = 0;


        /// <summary>
        /// Needs Level.Instance with a LevelConfig already present. Every Tutorials entry must be a
        /// Tutorial, since each one is cast and used as one here and in the loops below.
        /// </summary>
        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();

            // The window and arrows start hidden until a tutorial is shown.
            HideContent();

            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            _tutorials = Belmera.Game.Level.Level.Instance.LevelConfig.Tutorials.ToList();
            foreach (LevelCondition condition in _tutorials)
            {
                Tutorial tutorial = condition as Tutorial;
                tutorial.StartListen();
            }

            // Stays 0 until a "StartTutor" tutorial has been shown. While it is 0, a player without
            // the "tutorial" resource skips straight past the overlays.
            tutor = 0;
        }


        /// <summary>
        /// For a watched object that reports any state other than "Idle", turns off its
        /// PolygonCollider2D. Objects not in _levelObjects are ignored.
        /// </summary>
        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target))
            {
                return;
            }
            
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        /// <summary>
        /// Returns at once when nothing is shown, so repeated calls dispatch only one Hide event.
        /// </summary>
        public void HideTutorial()
        {
            if (_currentTutorial == null)
            {
                return;
            }

            HideContent();

            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            // _currentTutorial is cleared before the Hide event goes out, while this local keeps
            // the tutorial for the index search.
            Tutorial hiddenTutorial = _currentTutorial;
            _currentTutorial = null;
            
            
            // Finds the hidden tutorial's position in _tutorials. For example, with tutorials [A,
            // B, C] and B hidden, index ends at 1.
            int index = -1;
            foreach (Tutorial tutorial in _tutorials) 
            {
                index++;
                if (tutorial == hiddenTutorial)
                {
                    break;
                }
            }
            
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));


            if (Belmera.Game.Level.Level.Instance!= null)
                Belmera.Game.Level.Level.Instance.IgnoreMouse = false;
        }
        
        /// <summary>
        /// Ignores events from any other handler and any subtype other than Triggered.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if (_triggerHandler == null)
            {
                return;
            }

            if (_triggerHandler != obj.Target)
            {
                return;
            }

            if (obj.EventSubtype != TriggerHandlerEventType.Triggered)
            {
                return;
            }

            HideTutorial();
        }

        /// <summary>
        /// Only conditions from this level's tutorial list open an overlay. The first match starts
        /// ShowTutorial as a coroutine.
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
        /// Trims the client manager's point list to its first count entries by removing from the
        /// end, then passes count to ReturnClientPoint. For example, 8 points with count 5 removes
        /// indices 7, 6 and 5. Count 0 empties the list and skips the call, and a count at or above
        /// the list size removes nothing.
        /// </summary>
        private void ClientTutor(int count)
        {
            List<ClientPoint> clientPoints = SceneSingleton<ClientManager>.Instance.ListPointClient;

            for (int i = clientPoints.Count - 1; i >= count; i--)
            {
                clientPoints.Remove(clientPoints[i]);
            }

            if (count > 0)
            {
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
            }
        }


        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // && binds tighter than ||, so this reads "no level, or (tutorial resource is below
            // float.Epsilon and tutor is 0)". When the level is null, no "Open" object is looked
            // up.
            if (Belmera.Game.Level.Level.Instance == null || SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon && tutor == 0)
            {
                // Skip path: enables the colliders of "Open" objects, trims clients to 5 and makes
                // SelectButton interactable, then ends without showing anything. _levelObjects is
                // left empty. An active GameObject named "SelectButton" with a Button must exist.
                _levelObjects.Clear();
                if (Belmera.Game.Level.Level.Instance != null)
                {
                    Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Open" }, ref _levelObjects);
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
            
            // The window is filled from the next frame on.
            yield return null;
            HideContent();

            if (tutorial.isButtReturn)
            {
                listButtonReturn.ForEach(button => { button.gameObject.SetActive(false); });
            }
            else
            {
                listButtonReturn.ForEach(button => { button.gameObject.SetActive(true); });
            }

            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);

            // Stops any handler left from an earlier tutorial, so only the shown tutorial's close
            // trigger can hide the window.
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
            
            // Only the slot whose index equals (int)tutorial.Position is shown, and the matching
            // _texts entry gets the localized text. For example, Position 2 shows _images[2] and
            // fills _texts[2]. A tutorial with no Image hides every slot and leaves the texts
            // unchanged.
            for (int i = 0; i < _images.Count; i++)
            {
                var image = _images[i];
                
                if (tutorial.Image == null)
                {
                    image.gameObject.SetActive(false);
                    continue;
                }

                if (i == (int) tutorial.Position)
                {
                    image.gameObject.SetActive(true);
                    image.sprite = tutorial.Image;
                    _texts[i].text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);
                   
                }
                else
                    image.gameObject.SetActive(false);
            }
            
            // Turns off colliders on "Empty" objects and disables SelectButton, then points one
            // arrow at each "StartTutor" object. _arrows needs at least as many entries as there
            // are such objects. Setting tutor to 1 stops the skip path for every later tutorial.
            if (tutorial.TagCollection.Contains("StartTutor".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
                
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"StartTutor"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _arrows[i].gameObject.SetActive(true);
                    
                    _arrows[i].SetPositionArrow(_levelObjects[i].transform.position, tutorial.DirectionArrow);
                }

                tutor = 1;
            }

         
            int index = -1;
            foreach (Tutorial listedTutorial in _tutorials) 
            {
                index++;
                if (listedTutorial == tutorial)
                {
                    break;
                }
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        /// <summary>
        /// Each ?. skips the removal when the EventManager instance is null. Every tutorial started
        /// in Init stops listening here.
        /// </summary>
        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance
                ?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (Tutorial tutorial in _tutorials)
            {
                tutorial.StopListen();
            }
        }
    }
}
