/*
 * Drives a scene's tutorial popups: each tutorial condition from the level config is set
 * listening, and when one fires a coroutine waits, then either shows its window, image, text and
 * arrows or, once tutorials are off or done, unlocks the level instead. While a tutorial is shown,
 * the colliders of the objects it targets are switched on or off so the player can only touch what
 * is pointed at. A close trigger or a state change on the target object ends that step. Show and
 * hide are announced with a TutorialEvent carrying the tutorial's position in the list.
 */
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Audio;

namespace Level.Tutorial

{
    public class TutorialUI1 : SceneSingleton<TutorialUI1>
    {
        [SerializeField]
        private RectTransform _window = null;
        /// <summary>
        /// Return buttons are only ever hidden here, never shown again.
        /// </summary>
        [SerializeField]
        private List<Button> listButtonReturn = null;
        /// <summary>
        /// _images and _texts are parallel lists indexed by the tutorial's Position, so both must
        /// have at least as many entries as there are positions.
        /// </summary>
        [SerializeField]
        private List<Image> _images = null;
        [SerializeField]
        private List<TextMeshProUGUI> _texts = null;
        /// <summary>
        /// The Tutor_1_1_Additiv branch uses one arrow per tagged object, so this array must be at
        /// least as long as that object set.
        /// </summary>
        [SerializeField]
        private ArrowManager[] _arrows;
        [SerializeField]
        private AudioData _sound = null;

        /// <summary>
        /// Working list shared by ShowTutorial, which fills it by tag, and OnCurrentEvent, which
        /// only reacts to objects still in it.
        /// </summary>
        private List<LevelObject> _levelObjects;
        private Tutorial _currentTutorial;
        private List<LevelCondition> _tutorials;
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// 0 until the tutorial sequence is over; once it is 1, every later ShowTutorial takes the
        /// unlock path instead of showing anything.
        /// </summary>
        int tutor;

        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();

            HideContent();

            // Listeners are added before the conditions start listening, so a condition that fires
            // at once is not missed.
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);

            SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();
            // Every entry must be a Tutorial, or this cast throws.
            foreach (LevelCondition condition in _tutorials)
            {
                ((Tutorial)condition).StartListen();
            }
            tutor = 0;

        }

        /// <summary>
        /// Lets the highlighted object be used once and then locks it. With several tracked
        /// objects, only one whose name contains "Product" is locked. With a single object, it is
        /// locked when its state leaves "Idle". Locking also unsubscribes this handler.
        /// </summary>
        private void OnCurrentEvent(LevelObjectEvent obj)
        {
            if(!_levelObjects.Contains(obj.Target))
                { return; }

            if (_levelObjects.Count > 1)
            {
                if (obj.Target.name.Contains("Product"))
                {
                    obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
                    SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentEvent);
                }
                return;
            }

            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
                SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentEvent);
            }
        }

        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            // Only the close trigger of the tutorial now on screen counts, and only when it
            // actually fires.
            if(_triggerHandler ==null)
            { return; }

            if (_triggerHandler != obj.Target) { return; }

            if (obj.EventSubtype != TriggerHandlerEventType.Triggered) { return; }

            HideTutorial();
        }

        /// <summary>
        /// Each event is matched against this scene's tutorials; the first match starts its display
        /// coroutine.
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

        /// <summary>
        /// Does nothing when no tutorial is shown, so repeated close triggers are harmless.
        /// </summary>
        public void HideTutorial()
        {
            if (_currentTutorial == null) { return; }
            HideContent();
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            // The tutorial is kept in a local before the field is cleared, because its index is
            // still needed for the Hide event.
            var tutorial = _currentTutorial;
            _currentTutorial = null;
            int index = -1;

            // The index is the tutorial's position in _tutorials. For [A, B, C] and B it ends at
            // 1; if the tutorial is absent it ends at Count - 1.
            foreach (Tutorial p in _tutorials)
            {
                index++;
                if (p == tutorial)
                    break;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
            // Mouse input is handed back to the level once the popup closes.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;

        }

        private void HideContent()
        {
            _window.gameObject.SetActive(false);
            foreach (ArrowManager _arrow in _arrows)
            {
                _arrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keeps only the first count client points by removing from the end. With 8 points and
        /// count 3, indices 7 down to 3 go and 3 remain. A count at or above the list size removes
        /// nothing. A count of 0 removes all and skips ReturnClientPoint.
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
            // The delay runs before any check, so both the show and the unlock path start 0.85 s
            // after the condition fires.
            yield return new WaitForSeconds(0.85f);

            // Takes the unlock path when the level is gone, when the profile's persistent
            // "tutorial" count is zero or below, or when the sequence has already ended.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null || 
                SceneSingleton<Belmera.Common.Profiles.ProfileManager>.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon ||
                tutor !=0)
            {
                _levelObjects.Clear();
                if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                {
                    // Every object tagged "Open" gets its collider back, so the level is fully
                    // playable.
                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new string[] { "Open" }, ref _levelObjects);
                }
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                ClientIndicator clientIndicator = FindObjectOfType<ClientIndicator>();
                if (clientIndicator != null)
                { clientIndicator.StartIndicator(); }

                // Five client points are kept for normal play, and tutor is set so later
                // conditions do nothing.
                ClientTutor(5);
                tutor = 1;

                _levelObjects.Clear();
                yield break;
            }
            ClientTutor(tutorial.CountClient);

            HideContent();
            // A tutorial flagged isButtReturn hides the return buttons for the rest of the scene.
            if (tutorial.isButtReturn)
            {
                listButtonReturn.ForEach(button => { button.gameObject.SetActive(false); }); 
            }
            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);

            // A handler left over from an earlier tutorial is stopped first, so only the new one
            // can close the window.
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

            // At most the image at the tutorial's Position is shown, with its localized text. If
            // the tutorial has no image, every image is hidden and no text is set.
            for (int i = 0; i < _images.Count; i++)
            {
                Image img = _images[i];

                if (tutorial.Image == null)
                {
                    img.gameObject.SetActive(false);
                    continue;
                }

                if (i == (int)tutorial.Position)
                {
                    img.gameObject.SetActive(true);
                    img.sprite = tutorial.Image;
                    _texts[i].text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);
                }
                else
                {
                    img.gameObject.SetActive(false);
                }
            }
            
            // Only the first tag in this chain that the Contains test accepts picks a branch.
            // Branches that index [0] need at least one tagged object in the level, or they throw.
            if(tutorial.TagCollection.Contains(IEnumerableExt.Yield("Empty")))
            {

                    SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                    for (int i = 0; i < _levelObjects.Count; i++)
                    {
                        _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                    }
           
                    // The second lookup after the wait disables the colliders again, this time on
                    // the objects found after the delay.
                    yield return new WaitForSeconds(0.85f);

                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Tutor_1_Client_1")))
            {
                _levelObjects.Clear();

                yield return new WaitForSeconds(1f);

                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                // The client is pointed at but made unclickable. After 8 s the first
                // ClientIndicator in the scene stops its timer.
                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = false;

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].GetComponentInChildren<ClientCloud>().transform.position, tutorial.DirectionArrow);

                yield return new WaitForSeconds(8f);
                
                FindObjectOfType<ClientIndicator>().StopTime();
            }
            else  if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Tutor_1_Product")))
            {
                // Subscribing here makes OnCurrentEvent lock the product once the player has used
                // it.
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentEvent);
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].transform.position, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Burner")))
            {
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentEvent);
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].transform.position, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Tutor_1_Burner")))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].transform.position, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Tutor_1_1_Client_1")))
            {
                yield return new WaitForSeconds(1f);

                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                // Here the client is clickable, and its own child indicator stops so the client
                // does not run out of time during the tutorial.
                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].GetComponentInChildren<ClientCloud>().transform.position, tutorial.DirectionArrow);

                _levelObjects[0].GetComponentInChildren<ClientIndicator>().StopTime();
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Juser")))
            {
                // Timer stops and the target becomes clickable; OnCurrentEvent locks it after its
                // first state change.
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentEvent);
                FindObjectOfType<ClientIndicator>().StopTime();
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;

                ArrowManager _arrow = _arrows[0];
                _arrow.gameObject.SetActive(true);
                _arrow.SetPositionArrow(_levelObjects[0].transform.position, tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Tutor_1_1_Additiv")))
            {
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnCurrentEvent);
                FindObjectOfType<ClientIndicator>().StopTime();
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                // Each tagged object gets its own arrow, _arrows[i]. With several objects,
                // OnCurrentEvent locks only one named "Product".
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;

                    ArrowManager _arrow = _arrows[i];
                    _arrow.gameObject.SetActive(true);
                    _arrow.SetPositionArrow(_levelObjects[i].transform.position, tutorial.DirectionArrow);
                }
            }
            else if (tutorial.TagCollection.Contains(IEnumerableExt.Yield("Open")))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                FindObjectOfType<ClientIndicator>().StartIndicator();
                tutor = 1;

                _levelObjects.Clear();
            }
            // Same index lookup as in HideTutorial. The Show event is only sent after any waits in
            // the branches above.
            int index = -1;
            foreach (Tutorial p in _tutorials)
            {
                index++;
                if (p == tutorial)
                    break;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        /// <summary>
        /// OnDestroy and OnDisable both remove the three listeners and stop every condition, so
        /// either one leaves no handler that could call into this object.
        /// </summary>
        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (LevelCondition condition in _tutorials)
            {
                ((Tutorial)condition).StopListen();
            }
        }

        private void OnDisable()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (LevelCondition condition in _tutorials)
            {
                ((Tutorial)condition).StopListen();
            }
        }
    }
}
