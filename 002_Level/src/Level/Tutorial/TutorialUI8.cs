/*
 * Drives the level's tutorial popup. Init reads the tutorial conditions from the level config, has
 * each start listening, and subscribes to level-condition, level-object and trigger events. When a
 * condition event targets one of those tutorials, the ShowTutorial coroutine opens the window,
 * fills one image and text slot, trims client points, places arrows and toggles colliders by tag,
 * then dispatches a Show TutorialEvent. HideTutorial closes the window, either when called from
 * outside or when the shown tutorial's close trigger fires, and dispatches Hide. _currentTutorial,
 * _triggerHandler, _levelObjects and tutor carry state between these paths, and OnDestroy undoes
 * the subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TriggerHandlerEvent = Belmera.Common.Triggers.TriggerHandlerEvent;
using TriggerHandlerEventType = Belmera.Common.Triggers.TriggerHandlerEventType;

namespace Level.Tutorial
{
    
    
    
    
    
    public class TutorialUI8 : SceneSingleton<TutorialUI8>
    {

        [SerializeField] private GameObject object_1;

        [SerializeField]
        private RectTransform _window;
        


        [SerializeField] 
        private List<Button> listButtonReturn;

        [SerializeField]
        private List<Image> _images;

        [SerializeField]
        private List<TextMeshProUGUI> _texts;


        [SerializeField]
        private ArrowManager[] _arrows;

        [SerializeField]
        private AudioData _sound;

        /// <summary>
        /// Tutorial conditions in config order; an entry's position here is the index sent in
        /// TutorialEvent. Entries are cast to Tutorial in several loops, so a non-Tutorial entry
        /// would throw InvalidCastException.
        /// </summary>
        private List<LevelCondition> _tutorials;

        

        /// <summary>
        /// The tutorial whose window is open, or null when none is; HideTutorial returns early on
        /// null, so repeated hide calls are harmless.
        /// </summary>
        private Tutorial _currentTutorial;

        /// <summary>
        /// Scratch buffer refilled by reference from tag queries; OnCurrentLevelObject only reacts
        /// to objects currently held in it.
        /// </summary>
        private List<LevelObject> _levelObjects;

  

        /// <summary>
        /// Handler built from the shown tutorial's CloseTrigger; at most one is kept, and it is
        /// stopped before being replaced or on hide.
        /// </summary>
        private Belmera.Common.Triggers.ITriggerHandler _triggerHandler;
        /// <summary>
        /// Starts at 0 and becomes 1 once a MokkoClient tutorial is shown; any nonzero value sends
        /// later ShowTutorial calls down the early-exit branch.
        /// </summary>
        private int tutor = 0;
        protected override void Init()
        {
           


         
            // Created before the listeners are added, because OnCurrentLevelObject reads it.
            _levelObjects = new List<LevelObject>();

            HideContent();

           EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
           EventManager.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);
           EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            // ToList makes a separate list, so index lookups here are unaffected by later changes
            // to the config's collection.
            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();

            // Each tutorial starts listening for its own condition; OnDestroy calls the matching
            // StopListen.
            foreach (var tutorial in _tutorials)
            {

                ((Tutorial)tutorial).StartListen();
            }

            tutor = 0;

        }

        /// <summary>
        /// For an object in the buffer whose state is anything other than "Idle", its
        /// PolygonCollider2D is turned off. Objects outside the buffer are ignored.
        /// </summary>
        void  OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
           
        }






        public void HideTutorial()
        {
            if (ReferenceEquals(_currentTutorial, null)) return;
            HideContent();

            if (!ReferenceEquals(_triggerHandler, null))
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            // Finds the closed tutorial's position by reference: with tutorials [A, B, C] and B
            // open, index ends at 1.
            var tutorial = _currentTutorial;
            _currentTutorial = null;
            var index = -1;
            foreach (var obj in _tutorials)
            {
                index++;
                if (ReferenceEquals(obj, tutorial)) break;
            }

            // Dispatched after _currentTutorial is cleared, so listeners see no tutorial open.
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(
                TutorialEventType.Hide, index
            ));

            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
        }

        /// <summary>
        /// Reacts only to the Triggered subtype from the handler this class started; events from
        /// other handlers pass through.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if (ReferenceEquals(_triggerHandler, null)) return;
            if (!ReferenceEquals(_triggerHandler, obj.Target)) return;
            if (obj.EventSubtype != TriggerHandlerEventType.Triggered) return;
            HideTutorial();
        }

        /// <summary>
        /// Matches the event target by reference and starts ShowTutorial for the first matching
        /// tutorial only.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
                if (ReferenceEquals(levelConditionEvent.Target, tutorial))
                {
                    StartCoroutine(ShowTutorial(tutorial));
                    return;
                }
        }

        /// <summary>
        /// Hides the window and every arrow; images and return buttons keep their last state.
        /// </summary>
        private void HideContent()
        {
            _window.gameObject.SetActive(false);

            foreach (var arrow in _arrows)
            {
                arrow.gameObject.SetActive(false);
            }

          
        }
        
        /// <summary>
        /// Keeps the first count client points by removing from the end. For example, with 7 points
        /// and count 5, indices 6 and 5 are removed, then ReturnClientPoint(5) runs. With count 0
        /// every point is removed and ReturnClientPoint is not called.
        /// </summary>
        void ClientTutor(int count)
        {
            var clientPoints = SceneSingleton<ClientManager>.Instance.ListPointClient;
            for (int i = clientPoints.Count - 1; i >= count; i--)
            {
                clientPoints.Remove(clientPoints[i]);
            }

            if (count > 0)
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
        }

        IEnumerator ShowTutorial(Tutorial tutorial)
        {
            
            // Early exit when there is no Level, when the profile's persistent "tutorial" resource
            // is below float.Epsilon, or when tutor is nonzero. Nothing is shown and no event is
            // sent. Colliders on "Open" objects are re-enabled, 5 client points are kept, and
            // SelectButton becomes interactable again.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null ||
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>()
                    .GetPersistentResourceCount("tutorial") < float.Epsilon || tutor != 0)
            {

                _levelObjects.Clear();
                if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                {
                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] { "Open" }, ref _levelObjects);
                }
            
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                     
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }

                ClientTutor(5);

                // Cleared so OnCurrentLevelObject stops tracking the "Open" objects.
                _levelObjects.Clear();
              

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;


                yield break;

            }
            // Waits one frame before changing the UI.
            yield return null;
            HideContent();
            


            // isButtReturn true hides the return buttons; false shows them.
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


            // The previous handler is stopped first, so only the new tutorial's trigger can close
            // the window.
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

            // Only the slot whose index equals (int)Position is shown, and _texts needs an entry
            // at that index. If Image is null, every slot is hidden and no text is set.
            for (var i = 0; i < _images.Count; i++)
            {
                var image = _images[i];

                if (tutorial.Image == null)
                {
                    image.gameObject.SetActive(false);
                }
                else if (i == (int) tutorial.Position)
                {
                    image.gameObject.SetActive(true);
                    image.sprite = tutorial.Image;
                    _texts[i].text = SceneSingleton<Belmera.Common.Localization.LocalizationManager>.Instance.GetString
                        (tutorial.Text);
                    
                }
                else
                {
                    image.gameObject.SetActive(false);
                }
            }
            
            // Mokko: disables colliders on "Empty" objects, locks SelectButton, stops the client
            // indicator's timer and places arrow 0 two units right of the indicator.
            if (tutorial.TagCollection.Contains("Mokko".Yield()))
            {
               
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] {"Empty"},ref _levelObjects);
                
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
        
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
               
                
                var clientIndicator = Object.FindObjectOfType<ClientIndicator>();
                clientIndicator.StopTime();

                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(clientIndicator.transform.position+Vector3.right*2,tutorial.DirectionArrow);


            }
            else if (tutorial.TagCollection.Contains("JuserFreezer".Yield()))
            {
                
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

               for (int i = 0; i < _levelObjects.Count; i++)
               {
                   _arrows[i].gameObject.SetActive(true);
                  _arrows[i].SetPositionArrow(_levelObjects[i].transform.position,tutorial.DirectionArrow);
                  _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
               }
            }
            else if (tutorial.TagCollection.Contains("MokkoClient".Yield()))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
          
                
                var  clientIndicator = Object.FindObjectOfType<ClientIndicator>();

               _arrows[0].gameObject.SetActive(true);
               _arrows[0].SetPositionArrow(clientIndicator.transform.position+Vector3.right*2,tutorial.DirectionArrow);

               _arrows[1].gameObject.SetActive(true);
               _arrows[1].SetPositionArrow(_levelObjects[0].transform.position+Vector3.right,tutorial.DirectionArrow);

                tutor = 1;

            }

          

            // Same reference lookup as in HideTutorial, giving the index sent with Show.
            int index = -1;
            foreach (var condition in _tutorials)
            {
                index++;
                if (ReferenceEquals(condition, tutorial)) break;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(
                TutorialEventType.Show, index
            ));
        }

        void OnDestroy()
        {
            // Null-conditional calls, because the EventManager singleton may already be gone
            // during teardown.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            foreach (var tutorial in _tutorials)
            {
                ((Tutorial)tutorial).StopListen();
            }
        }
    }
}
