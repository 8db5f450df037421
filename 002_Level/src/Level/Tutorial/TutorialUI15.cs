/*
 * Shows a scene's tutorial tips, driven by the tutorial conditions in the level config. Init
 * copies those conditions, starts each one listening and subscribes to condition and trigger
 * events. When a condition event names one of them, the ShowTutorial coroutine opens the window,
 * fills the image and text slot chosen by the tip and starts its close trigger. When that trigger
 * fires, HideTutorial closes the tip. The methods share _currentTutorial, _triggerHandler and the
 * scratch list _levelObjects, and tutor switches every later show into restoring normal play.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Profile;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Level.Tutorial
{
    public class TutorialUI15 : SceneSingleton<TutorialUI15>
    {
        [SerializeField]
        private GameObject object_1;

        [SerializeField]
        private RectTransform _window = null;
        
        [SerializeField] 
        private List<Button> listButtonReturn;
        
        [SerializeField]
        private List<Image> _images;

        [SerializeField]
        private List<TextMeshProUGUI> _texts;

        [SerializeField]
        private ArrowManager[] _arrows;

        [SerializeField]
        private AudioData _sound = null;

        /// <summary>
        /// Typed as LevelCondition but looped as Tutorial, so each foreach casts every element, and
        /// a non-Tutorial entry would throw InvalidCastException.
        /// </summary>
        private List<LevelCondition> _tutorials = null;

        /// <summary>
        /// ShowTutorial sets this one frame after it starts, and HideTutorial clears it. While it
        /// is null, HideTutorial does nothing.
        /// </summary>
        private Tutorial _currentTutorial;

        /// <summary>
        /// Reused scratch list. It is cleared before each tag lookup because GetLevelObjectsByTags
        /// fills it by ref.
        /// </summary>
        private List<LevelObject> _levelObjects = null;
        
        /// <summary>
        /// Handler of the shown tip's CloseTrigger. OnTriggerEvent matches incoming events against
        /// this reference, so events from any other handler are ignored.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        
        /// <summary>
        /// Stays 0 until the "Grumbler_2" step runs and sets it to 1. From then on, every
        /// ShowTutorial call takes the restore branch.
        /// </summary>
        private int tutor = 0;
        
        /// <summary>
        /// Needs Level.Instance to be set, since it reads LevelConfig. HideContent runs first so
        /// the window and arrows start hidden.
        /// </summary>
        protected override void Init()
        {
            
            _levelObjects = new List<LevelObject>();
            HideContent();

            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            

            _tutorials = Belmera.Game.Level.Level.Instance.LevelConfig.Tutorials.ToList();

            foreach (Tutorial tutorial in _tutorials)
            {
                tutorial.StartListen();
            }
            
            tutor = 0;

        }
        
        /// <summary>
        /// Turns off the collider of a tracked object once it leaves the "Idle" state. Objects not
        /// currently in _levelObjects are skipped.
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
            
            // The local keeps the tutorial for the index search below, because the field is
            // cleared first.
            var currentTutorial = _currentTutorial;
            _currentTutorial = null;
            
            // Counts up to the tutorial's position, so the third entry gives 2. If it is not in
            // the list, the count ends at Count - 1, or -1 when the list is empty.
            var indexTutorial = -1;
            foreach (Tutorial tutorial in _tutorials)
            {
                indexTutorial++;
                if (tutorial == currentTutorial)
                {
                    break;
                }
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, indexTutorial));
            
            if (Belmera.Game.Level.Level.Instance != null)
            {
                Belmera.Game.Level.Level.Instance.IgnoreMouse = false;
            }
        }

        /// <summary>
        /// Hides the tip only on a Triggered event from the handler this class started itself.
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
        /// Only the first matching tutorial gets a coroutine. Conditions that are not in _tutorials
        /// are ignored.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
            {
                if (levelConditionEvent.Target == tutorial)
                {
                    StartCoroutine(ShowTutorial(tutorial));
                    break;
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
        /// Trims ListPointClient from the end down to count entries. With 7 points and count 5,
        /// indices 6 and then 5 are removed. With count 0 every point goes and ReturnClientPoint is
        /// not called.
        /// </summary>
        private void ClientTutor(int count)
        {
            List<ClientPoint> listPoint = ClientManager.Instance.ListPointClient;
            for (int i = listPoint.Count - 1; i >= count; i--)
            {
                listPoint.Remove(listPoint[i]);
            }

            if (count > 0)
            {
                ClientManager.Instance.ReturnClientPoint(count);
            }

        }
        
        /// <summary>
        /// When there is no level, when the profile's "tutorial" resource is about zero, or after
        /// the last step has run, the normal play state is restored instead of showing a tip. That
        /// means "Open" colliders on, 5 client points and the select button enabled. Without a
        /// level, no "Open" collider is looked up.
        /// </summary>
        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            if (Belmera.Game.Level.Level.Instance == null || ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon || tutor != 0)
            {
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
            
            // Everything below runs one frame after the coroutine starts.
            yield return null;

            HideContent();

            // isButtReturn true hides every return button, and false shows them all.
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

            // Stops the previous tip's handler, so only one close trigger runs at a time.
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

            // The Position value picks the slot. With Position 1, _images[1] gets the sprite and
            // _texts[1] the localized text, and the other images are hidden. With no image, all
            // slots are hidden and no text changes, so _texts needs an entry at each used
            // position.
            for (var i = 0; i < _images.Count; i++)
            {
                var image = _images[i];
                if (tutorial.Image == null)
                {
                    image.gameObject.SetActive(false);
                }
                else
                {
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
            }

            // Locks play: "Empty" colliders off, the select button off, and arrow 0 set half a
            // unit right of the first ClientCloud found. After 10 seconds the ClientIndicator time
            // is stopped, so the Show event below goes out only after that wait.
            if (tutorial.TagCollection.Contains("Client_Grumbler".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Empty" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(FindObjectOfType<ClientCloud>().transform.position + Vector3.right * 0.5f, tutorial.DirectionArrow);
                yield return new WaitForSeconds(10);
                FindObjectOfType<ClientIndicator>().StopTime();
            }
            else if (tutorial.TagCollection.Contains("Grumbler_2".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Open" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                ClientTutor(5);
                _levelObjects.Clear();
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;

                ClientIndicator clientIndicator = FindObjectOfType<ClientIndicator>();
                if (clientIndicator != null)
                {
                    clientIndicator.StartIndicator();
                }

                tutor = 1;
            }

            var indexTutorial = -1;
            foreach (Tutorial tutorialIterator in _tutorials)
            {
                indexTutorial++;
                if (tutorialIterator == tutorial)
                {
                    break;
                }
            }
            
            // Listeners get the tip's position in _tutorials, found the same way as in
            // HideTutorial.
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, indexTutorial));
        }

        /// <summary>
        /// The null-conditional calls let this run after EventManager is gone, but the loop needs
        /// Init to have filled _tutorials.
        /// </summary>
        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            foreach (Tutorial tutorial in _tutorials)
            {
                tutorial.StopListen();
            }
        }
    }
}
