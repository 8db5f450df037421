/*
 * Runs a scene's tutorial tips from the level config's conditions. Listeners set up in Init start
 * the ShowTutorial coroutine when a listed condition fires. The coroutine shows the window, fills
 * the image and text slot picked by the tip, starts its close trigger and then runs a tag-specific
 * step. "Client_Critic" locks play and points an arrow at a client cloud, "Critic_2" only moves
 * the arrow, and "Critic_3" enables "Juser" colliders and sets tutor. The matching trigger event
 * calls HideTutorial, which stops the handler and dispatches a Hide event with the tip's index.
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
    public class TutorialUI16 : SceneSingleton<TutorialUI16>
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
        /// Each foreach casts the LevelCondition elements to Tutorial, and a non-Tutorial entry
        /// throws InvalidCastException.
        /// </summary>
        private List<LevelCondition> _tutorials = null;

        /// <summary>
        /// Null means no tip is shown, so HideTutorial returns at once.
        /// </summary>
        private Tutorial _currentTutorial;

        /// <summary>
        /// Scratch list for tag lookups. GetLevelObjectsByTags fills it by ref, so it is cleared
        /// before each call.
        /// </summary>
        private List<LevelObject> _levelObjects = null;
        
        /// <summary>
        /// The one handler whose Triggered events close the current tip.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        
        /// <summary>
        /// Set to 1 by the "Critic_3" step. After that, ShowTutorial only restores normal play.
        /// </summary>
        private int tutor = 0;
        
        /// <summary>
        /// Reads LevelConfig, so Level.Instance must already exist. Content is hidden before any
        /// listener can show a tip.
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
        /// Tracked objects that leave "Idle" lose their collider, and untracked ones are left
        /// alone.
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
            
            // Kept so the index search below still has the tip after the field is cleared.
            var currentTutorial = _currentTutorial;
            _currentTutorial = null;
            
            // With the tip at position 0 this yields 0. A tip not in the list yields Count - 1.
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
            
            // Mouse input is turned back on only when a level instance exists.
            if (Belmera.Game.Level.Level.Instance != null)
            {
                Belmera.Game.Level.Level.Instance.IgnoreMouse = false;
            }
        }

        /// <summary>
        /// All three guards must pass: a handler exists, the event comes from it, and its subtype
        /// is Triggered.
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
        /// Starts at most one coroutine per event, for the first tutorial equal to the event's
        /// target.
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
        /// Removes points from the end until at most count remain. Ten points with count 5 drops
        /// indices 9 down to 5. ReturnClientPoint is called only when count is above 0.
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
        /// Skip branch: with no level, with the profile "tutorial" resource near zero, or once
        /// tutor is 1, normal play is restored instead. Without a level, no "Open" collider is
        /// looked up.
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
            
            // The rest of the coroutine runs one frame later.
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
            
            // Set only after the frame wait, so a HideTutorial call during that frame finds no tip
            // and returns.
            _currentTutorial = tutorial;

            _window.gameObject.SetActive(true);


            // Any earlier handler is stopped before this tip's CloseTrigger handler is started.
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

            // Each image whose index equals the Position cast gets the sprite, and its paired text
            // gets the localized string. With Position 2, only _images[2] and _texts[2] change.
            // Without an image, all are hidden.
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

            // Turns off "Empty" colliders and the select button, then places arrow 0 half a unit
            // right of the first ClientCloud found. This branch has no wait, unlike the delayed
            // step in the sibling class.
            if (tutorial.TagCollection.Contains("Client_Critic".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Empty" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;

                ClientCloud clientCloud = FindObjectOfType<ClientCloud>();

                
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(clientCloud.transform.position + Vector3.right * 0.5f, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains("Critic_2".Yield()))
            {
                ClientCloud clientCloud = FindObjectOfType<ClientCloud>();
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(clientCloud.transform.position + Vector3.right * 0.5f, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains("Critic_3".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Juser" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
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
            
            // The Show event carries the tip's list index, found the same way as in HideTutorial.
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, indexTutorial));
        }

        /// <summary>
        /// Removes the listeners and stops every tutorial from listening. The null-conditional
        /// calls cover an EventManager that is already gone.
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
