/*
 * Runs the tutorial overlays of a level whose steps point the player at a first client, burners
 * and order objects. Level-condition events for tutorials in the level config start the
 * ShowTutorial coroutine. It either skips the overlay (no level, or no "tutorial" resource while
 * tutor is 0) or shows the window, image and text, starts the close trigger and dispatches a Show
 * TutorialEvent. Tag branches then place arrows and switch colliders and the SelectButton. The
 * "MySelf" branch also subscribes OnCurrentLevelObject, which disables colliders of watched
 * objects that leave "Idle". A Triggered event from the current close handler calls HideTutorial,
 * which undoes the overlay and dispatches a Hide event.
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
    public class TutorialUI4 : SceneSingleton<TutorialUI4>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private Belmera.Common.Audio.AudioData _sound;

        /// <summary>
        /// Copy of the level's tutorial list. A tutorial's position here is the index carried by
        /// TutorialEvent.
        /// </summary>
        private List<LevelCondition> _tutorials;
        /// <summary>
        /// Non-null only between a shown overlay and its HideTutorial.
        /// </summary>
        private Tutorial _currentTutorial;
        /// <summary>
        /// Shared by every lookup in ShowTutorial and read by OnCurrentLevelObject. Whatever the
        /// last branch left here is the set of objects that handler watches.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Close-trigger handler of the shown tutorial. At most one is running, since a new one is
        /// started only after the old one is stopped.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// Set to 1 by the "OrderWithYou" branch. From then on, tutorials show even when the
        /// profile lacks the "tutorial" resource.
        /// </summary>
        private int tutor = 0;


        /// <summary>
        /// Level.Instance and its LevelConfig must exist here. Each Tutorials entry must be a
        /// Tutorial, as it is cast and used as one.
        /// </summary>
        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();

            HideContent();

            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            _tutorials = Belmera.Game.Level.Level.Instance.LevelConfig.Tutorials.ToList();
            foreach (LevelCondition condition in _tutorials)
            {
                Tutorial tutorial = condition as Tutorial;
                tutorial.StartListen();
            }

            tutor = 0;
        }


        /// <summary>
        /// Only reacts while "MySelf" has subscribed it. A watched object in any state but "Idle"
        /// loses its PolygonCollider2D. For example, after "MySelf" fills the list with "Open"
        /// objects, the first of them to leave "Idle" stops taking collider hits.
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
        /// Safe to call with nothing shown, because it returns before touching the UI or
        /// dispatching events.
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

            // Held locally so _currentTutorial is already null when listeners of the Hide event
            // run.
            Tutorial hiddenTutorial = _currentTutorial;
            _currentTutorial = null;
            
            
            // Position of the hidden tutorial in _tutorials. With [A, B, C] and C hidden, index is
            // 2.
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
        /// Acts only on Triggered events from the handler started for the shown tutorial.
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
        /// The first listed tutorial matching the condition's target is shown. Conditions from
        /// elsewhere are ignored.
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
        /// Keeps the first count client points by removing from the end, then calls
        /// ReturnClientPoint when count is positive. For example, 7 points and count 3 removes
        /// indices 6 down to 3. Count 0 clears the list with no call.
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
            // && binds tighter than ||. The skip runs when there is no level, or when the profile
            // has no "tutorial" resource and "OrderWithYou" has not set tutor yet.
            if (Belmera.Game.Level.Level.Instance == null || SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon && tutor == 0)
            {
                // Skip path: enables "Open" colliders, keeps 5 client points and re-enables
                // SelectButton, ending without any overlay or TutorialEvent.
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
            
            // Waits one frame before touching the window.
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

            // Stopping the old handler first means only this tutorial's close trigger can call
            // HideTutorial.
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
            
            // Shows just the slot at index (int)tutorial.Position with the sprite and localized
            // text. Position 1, for example, fills _images[1] and _texts[1]. With no Image, all
            // slots are hidden.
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
            
            // "MySelf": subscribes OnCurrentLevelObject, disables colliders on "Empty" objects and
            // leaves the "Open" objects in _levelObjects for that handler to watch. It then stops
            // the found ClientIndicator's timer and puts arrow 0 two units to its right. A
            // ClientIndicator must exist in the scene.
            if (tutorial.TagCollection.Contains("MySelf".Yield()))
            {
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }

                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "Open" }, ref _levelObjects);
                ClientIndicator firstClient = FindObjectOfType<ClientIndicator>();
                firstClient.StopTime();
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(firstClient.transform.position + Vector3.right *2, tutorial.DirectionArrow);
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
            }
            else if (tutorial.TagCollection.Contains("BurnerCook".Yield()))
            {
                // "BurnerCook": enables colliders on "BurnerCook" objects and puts one arrow one
                // unit right of each. These objects stay in _levelObjects, so
                // OnCurrentLevelObject, if already subscribed, now watches them.
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "BurnerCook" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                
                for (int i = 0; i < _levelObjects.Count; i++)
                { 
                  
                    _arrows[i].gameObject.SetActive(true);
                    _arrows[i].SetPositionArrow(_levelObjects[i].transform.position + Vector3.right, tutorial.DirectionArrow);
                }
               

            }
            else if (tutorial.TagCollection.Contains("OrderWithYou".Yield()))
            {
                // "OrderWithYou": puts an arrow beside each "OrderWithYou" object, then moves
                // arrow 1 to two units right of the ClientIndicator. With two such objects, arrow
                // 0 stays on the first object and arrow 1 ends at the client. Clearing
                // _levelObjects afterwards leaves OnCurrentLevelObject with nothing to watch.
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] { "OrderWithYou" }, ref _levelObjects);

                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _arrows[i].gameObject.SetActive(true);
                    _arrows[i].SetPositionArrow(_levelObjects[i].transform.position + Vector3.right, tutorial.DirectionArrow);
                }
                
                ClientIndicator firstClient = FindObjectOfType<ClientIndicator>();
                _arrows[1].gameObject.SetActive(true);
                _arrows[1].SetPositionArrow(firstClient.transform.position + Vector3.right *2, tutorial.DirectionArrow);
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;
                tutor = 1;
                _levelObjects.Clear();
            }

         
            // Index search matching the one in HideTutorial, so Show and Hide events for the same
            // tutorial carry the same number.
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
        /// ?. skips each removal when the EventManager instance is null. Removing
        /// OnCurrentLevelObject is harmless even if "MySelf" never subscribed it.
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
