/*
 * Runs a level's tutorial overlay. It listens for level-condition events, and when one targets a
 * tutorial from the level config it starts ShowTutorial, which fills the window, places arrows,
 * trims client points and turns colliders and the select button on or off based on the tutorial's
 * tags. A tutorial closes when its close trigger fires or HideTutorial is called, which stops the
 * trigger handler and clears the current tutorial. Showing and hiding each send a TutorialEvent
 * with the tutorial's position in the config list. Once an "Open" tutorial has been shown, or
 * while the profile's "tutorial" resource is below float.Epsilon, later tutorials skip the overlay
 * and only unlock the "Open" objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Belmera.Common.Audio;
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
using GameLevel = Belmera.Game.Level.Level;


namespace Level.Tutorial
{
    public class TutorialUI10 : SceneSingleton<TutorialUI10>
    {
        [SerializeField]
        private GameObject object_1;
        [SerializeField]
        private RectTransform _window;
        [SerializeField]
        private List<Button> listButtonReturn;
        /// <summary>
        /// Parallel to _texts: the image at index (int)tutorial.Position is paired with the text at
        /// the same index.
        /// </summary>
        [SerializeField]
        private List<Image> _images;
        [SerializeField]
        private List<TextMeshProUGUI> _texts;
        /// <summary>
        /// Arrow pool; the tag branches use one arrow per matched level object, so there must be at
        /// least as many arrows as matches.
        /// </summary>
        [SerializeField]
        private ArrowManager[] _arrows;
        [SerializeField]
        private AudioData _sound;

        /// <summary>
        /// A tutorial's position in this list is the index sent in every TutorialEvent.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Scratch list shared by every lookup; GetLevelObjectsByTags fills it by ref, which is why
        /// most branches clear it first.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Handler for the shown tutorial's CloseTrigger; OnTriggerEvent ignores events from any
        /// other handler.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// Stays 0 until an "Open" tutorial is shown; any nonzero value sends later ShowTutorial
        /// calls into the early branch.
        /// </summary>
        int tutor;

        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            HideContent();
            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            // Each element is cast to Tutorial by the foreach loops; listening starts here and
            // stops in OnDestroy.
            _tutorials = GameLevel.Instance.LevelConfig.Tutorials.ToList();
            foreach (Tutorial tutorial in _tutorials)
            {
                tutorial.StartListen();
            }
            tutor = 0;
        }

        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            // Only objects gathered by the current tutorial are affected; any state other than
            // "Idle" disables the object's collider.
            if (!_levelObjects.Contains(obj.Target))
                return;
            if (obj.Target.CurrentStateName != "Idle")
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
        }

        public void HideTutorial()
        {
            if (_currentTutorial == null)
                return;
            // Hides the UI and stops the close trigger before clearing _currentTutorial, so a
            // second call returns at the null check.
            HideContent();
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            Tutorial currentTutorial = _currentTutorial;
            _currentTutorial = null;
            // With three tutorials and the second one current, index ends at 1; if no entry
            // matches, it ends at Count - 1, and at -1 for an empty list.
            int index = -1;
            foreach (Tutorial tutorial in _tutorials)
            {
                ++index;
                if (tutorial == currentTutorial)
                    break;
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
            // Checked because the level may already be gone when this runs.
            if (GameLevel.Instance != null)
                GameLevel.Instance.IgnoreMouse = false;
        }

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

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in _tutorials)
            {
                if (levelConditionEvent.Target == tutorial)
                {
                    // The break means one event starts at most one coroutine.
                    StartCoroutine(ShowTutorial(tutorial));
                    break;
                }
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

        void ClientTutor(int count)
        {
            var clientPoints = ClientManager.Instance.ListPointClient;
            // Keeps only the first count points: with 8 points and count 5, indexes 7, 6 and 5 are
            // removed; if count is at least the list size, nothing is removed.
            for (var i = clientPoints.Count - 1; i >= count; i--)
            {
                clientPoints.Remove(clientPoints[i]);
            }
            // A count of 0 removes every point and skips ReturnClientPoint.
            if(count > 0)
            ClientManager.Instance.ReturnClientPoint(count);
        }

        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Because of short-circuiting, the profile is not read when the level is missing; a
            // tutor value set by an "Open" tutorial forces this branch for every later tutorial.
            if (GameLevel.Instance==null|| ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") <float.Epsilon || tutor!=0)
            {
                _levelObjects.Clear();
                // This branch is also entered when GameLevel.Instance is null; then no "Open"
                // object is looked up.
                if (GameLevel.Instance != null)
                {
                    GameLevel.Instance.GetLevelObjectsByTags(new string[]
                    {
"Open"
                    }, ref _levelObjects);
                }
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }

                // The early branch leaves five client points, unlocks the select button and ends
                // without setting _currentTutorial or sending a Show event.
                ClientTutor(5);
                _levelObjects.Clear();
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;
                yield break;
            }
            yield return null;
            HideContent();
            // A true isButtReturn hides the return buttons, and false shows them.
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
            // A handler left from an earlier tutorial is stopped first, so a stale trigger cannot
            // close the new one.
            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }
            if (tutorial.CloseTrigger)
            {
                _triggerHandler = tutorial.CloseTrigger.GetHandler();
                _triggerHandler.Start();
            }
            // Client points are trimmed to this tutorial's CountClient (see ClientTutor).
            ClientTutor(tutorial.CountClient);
            for (int index = 0; index < _images.Count; ++index)
            {
                Image image = _images[index];
                // Without a sprite every image is hidden, and no text is set.
                if (!tutorial.Image)
                    image.gameObject.SetActive(false);
                else if (index == (int) tutorial.Position)
                {
                    image.gameObject.SetActive(true);
                    image.sprite = tutorial.Image;
                    _texts[index].text = LocalizationManager.Instance.GetString(tutorial.Text);
                }
                else
                    image.gameObject.SetActive(false);
            }

            // The tag checks run in this order, and only the first branch that matches runs.
            if (tutorial.TagCollection.Contains("StartTutorial_10".Yield()))
            {
                // The colliders and the select button stay as they are for 0.8 seconds before
                // being locked.
                yield return new WaitForSeconds(.8f);

                _levelObjects.Clear();
                GameLevel.Instance.GetLevelObjectsByTags(new string[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
            }
            else if (tutorial.TagCollection.Contains("Tutor_10_Product".Yield()))
            {
                _levelObjects.Clear();
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                // Each matched object gets the arrow with its own index and has its collider
                // enabled, so it stays clickable.
                for (var i = 0; i < _levelObjects.Count; i++)
                {
                    _arrows[i].gameObject.SetActive(true);
                    _arrows[i].SetPositionArrow(_levelObjects[i].transform.position, tutorial.DirectionArrow);
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
            }
            else if (tutorial.TagCollection.Contains("Tutorial_10_Indicator".Yield()))
            {
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(FindObjectOfType<DropManager>().transform.position ,tutorial.DirectionArrow);
                // The list is not cleared first, so any objects still in it also lose their
                // colliders along with the "Empty" ones.
                GameLevel.Instance.GetLevelObjectsByTags(new string[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            else if (tutorial.TagCollection.Contains("Drop".Yield()))
            {
                _levelObjects.Clear();
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                for (var i = 0; i < _levelObjects.Count; i++)
                {
                    _arrows[i].gameObject.SetActive(true);
                    _arrows[i].SetPositionArrow(_levelObjects[i].transform.position, tutorial.DirectionArrow);
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
            }
            else if (tutorial.TagCollection.Contains("Open".Yield()))
            {
                _levelObjects.Clear();
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;
                // From now on every ShowTutorial call takes the early branch.
                tutor = 1;
            }
            // Uses the same index search as HideTutorial, so Show and Hide events for one tutorial
            // carry the same index.
            int tutorialIndex = -1;
            foreach (Tutorial listedTutorial in _tutorials)
            {
                ++tutorialIndex;
                if (listedTutorial == tutorial)
                    break;
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, tutorialIndex));
        }

        private void OnDestroy()
        {
            // The null-conditional skips removal when the EventManager instance is already gone.
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            foreach (Tutorial tutorial in _tutorials)
            {
                // Ends the listening that Init started.
                tutorial.StopListen();
            }
        }
    }
}
