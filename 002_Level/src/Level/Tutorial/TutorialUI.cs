/*
 * Shows a level's tutorial hints: when a level condition that is one of the configured tutorials
 * fires and has not been shown yet, a coroutine waits, then opens the window with a localized
 * image and text, points arrows at tagged level objects and switches their click colliders.
 * _arrowsByObjects links each pointed-at object to its arrow slot; clicks, dequeued tasks and some
 * object events remove entries, and when the last one goes the tutorial hides. A tutorial can also
 * close through its close trigger handler or a direct HideTutorial call. Showing and hiding each
 * dispatch a TutorialEvent carrying the tutorial's position in the level config's list.
 */
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameLevel = Belmera.Game.Level.Level;

namespace Level.Tutorial
{
    public class TutorialUI : SceneSingleton<TutorialUI>
    {
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<UnityEngine.UI.Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;
        [SerializeField] private AudioData _sound;

        /// <summary>
        /// The tutorial whose window is open, or null when none is; HideTutorial does nothing while
        /// this is null.
        /// </summary>
        private Tutorial _currentTutorial;
        /// <summary>
        /// Reused buffer filled by GetLevelObjectsByTags; some branches keep its contents from the
        /// previous tutorial so their colliders can be switched off first.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Copied from the open tutorial when shown and nulled by HideContent, so it is non-null
        /// only while a tutorial is visible.
        /// </summary>
        private Task[] _restrictedTasks;
        public Task[] RestrictedTasks => _restrictedTasks;

        /// <summary>
        /// Tutorials already handled; they are added even when the profile check skips the window,
        /// so none is shown twice.
        /// </summary>
        private List<Tutorial> _showedTutorials;
        /// <summary>
        /// Maps each highlighted object to the index of its arrow in _arrows; only the default tag
        /// branch of ShowTutorial fills it.
        /// </summary>
        private Dictionary<LevelObject, int> _arrowsByObjects;

        /// <summary>
        /// Close trigger of the open tutorial; OnTriggerEvent reacts only to events from this exact
        /// handler.
        /// </summary>
        private ITriggerHandler _triggerHandler;

        private List<LevelCondition> _tutorials;

        /// <summary>
        /// Hides the window and arrows before subscribing, so the scene starts with nothing shown.
        /// </summary>
        protected override void Init()
        {
            _showedTutorials = new List<Tutorial>();
            _levelObjects = new List<LevelObject>();
            _arrowsByObjects = new Dictionary<LevelObject, int>();

            HideContent();

            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
            EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskManagerEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            // Every entry is cast to Tutorial here and in the handlers, so the config list must
            // hold only Tutorial instances or the cast throws.
            _tutorials = GameLevel.Instance.LevelConfig.Tutorials.ToList();

            foreach (var c in _tutorials)
                ((Tutorial)c).StartListen();
        }

        /// <summary>
        /// Removes the arrow of an object when a queued task aimed at it is dequeued, and closes
        /// the tutorial once no arrows remain.
        /// </summary>
        private void OnTaskManagerEvent(TaskInQueueEvent taskInQueueEvent)
        {
            if (taskInQueueEvent.EventSubtype != TaskManagerEventType.Dequeue || _arrowsByObjects.Count == 0)
                return;

            if (_arrowsByObjects.ContainsKey((taskInQueueEvent.Target).Target) == false)
                return;

            _arrows[_arrowsByObjects[(taskInQueueEvent.Target).Target]].gameObject.SetActive(false);
            _arrowsByObjects.Remove((taskInQueueEvent.Target).Target);

            if (_arrowsByObjects.Count == 0)
                HideTutorial();
        }

        /// <summary>
        /// Removes an object's arrow either when the Gizborn tag check matches on a non-destroy
        /// event while restricted tasks are set, or when the player releases a left click on it.
        /// </summary>
        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            if (levelObjectEvent.Target.TagCollection.Contains("Gizborn".Yield())
                 && levelObjectEvent.EventSubtype != LevelObjectEventType.Destroyed
                 && _restrictedTasks != null && _restrictedTasks.Length != 0
                 && _arrowsByObjects.ContainsKey(levelObjectEvent.Target))
            {
                _arrows[_arrowsByObjects[levelObjectEvent.Target]].gameObject.SetActive(false);
                _arrowsByObjects.Remove(levelObjectEvent.Target);
                if (_arrowsByObjects.Count == 0)
                    HideTutorial();
            }

            if (levelObjectEvent.EventSubtype != LevelObjectEventType.LevelObjectLeftClickUp || _arrowsByObjects.Count == 0)
                return;

            if (_arrowsByObjects.ContainsKey(levelObjectEvent.Target) == false)
                return;

            _arrows[_arrowsByObjects[levelObjectEvent.Target]].gameObject.SetActive(false);
            _arrowsByObjects.Remove(levelObjectEvent.Target);

            if (_arrowsByObjects.Count == 0)
                HideTutorial();
        }

        /// <summary>
        /// Only the first matching unshown tutorial is started per event; the actual display is
        /// delayed by ShowTutorial.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial c in _tutorials)
            {
                if (levelConditionEvent.Target == c && _showedTutorials.Contains(c) == false)
                {
                    StartCoroutine(ShowTutorial(c));
                    return;
                }
            }
        }

        /// <summary>
        /// Public so other code can close the tutorial; also called when the arrow map empties or
        /// the close trigger fires.
        /// </summary>
        public void HideTutorial()
        {
            if (_currentTutorial == null)
                return;

            HideContent();

            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            // _currentTutorial is cleared before dispatching, so listeners of the Hide event
            // already see no tutorial open.
            Tutorial hiddenTutorial = _currentTutorial;
            _currentTutorial = null;

            // Finds the tutorial's list position: for the third entry the loop breaks with index
            // 2; an empty list leaves -1.
            int index = -1;
            foreach (Tutorial c in _tutorials)
            {
                index++;
                if (c == hiddenTutorial)
                    break;
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));

            // Level may already be gone during teardown, hence the null check before restoring
            // mouse input.
            if (GameLevel.Instance != null)
                GameLevel.Instance.IgnoreMouse = false;
        }

        /// <summary>
        /// Resets only the visuals and restricted tasks; the trigger handler and current tutorial
        /// are left to HideTutorial.
        /// </summary>
        private void HideContent()
        {
            _restrictedTasks = null;
            _window.gameObject.SetActive(false);

            foreach (var a in _arrows)
                a.gameObject.SetActive(false);
        }

        /// <summary>
        /// Trims the client point list to its first count entries, removing from the end: with 5
        /// points and count 2, indices 4, 3 and 2 are removed.
        /// </summary>
        private void ClientTutor(int count)
        {
            var clientPoint = ClientManager.Instance.ListPointClient;
            for (int i = clientPoint.Count - 1; i >= count; i--)
            {
                clientPoint.Remove(clientPoint[i]);
            }

            if (count > 0)
            {
                ClientManager.Instance.ReturnClientPoint(count);
            }
        }

        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Fixed delay before showing; the level may be destroyed meanwhile, which the next
            // check handles.
            yield return new WaitForSeconds(0.85f);

            if (GameLevel.Instance == null)
                yield break;

            ClientTutor(tutorial.CountClient);

            HideContent();
            // Arrows from any earlier tutorial are forgotten so stale objects cannot close this
            // one.
            _arrowsByObjects.Clear();

            _showedTutorials.Add(tutorial);

            // A profile whose persistent "tutorial" count is zero or below gets no window, though
            // the tutorial still counts as shown.
            if (ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon )
                yield break;

            // Tutorials flagged this way hide every return button; nothing here turns them back
            // on.
            if (tutorial.isButtReturn)
            {
                listButtonReturn.ForEach(delegate (Button button) { button.gameObject.SetActive(false); });
            }
            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);
            _restrictedTasks = _currentTutorial.RestrictedTasks;

            // Stops any previous handler so only the new tutorial's trigger can close it.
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

            // Objects tagged Empty only get their colliders disabled; no arrow is shown.
            if (tutorial.TagCollection.Contains("Empty".Yield()))
            {
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    Debug.Log(_levelObjects[i].name);
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            else if (tutorial.TagCollection.Contains("Client".Yield()))
            {
                // Polls every 0.25 s until at least one matching object exists, so the coroutine
                // can wait indefinitely if none appears.
                _levelObjects.Clear();

                while (_levelObjects.Count < 1)
                {
                    GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                    yield return new WaitForSeconds(0.25f);
                }

                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = false;
                ArrowManager arrow = _arrows[0];
                arrow.gameObject.SetActive(true);
                arrow.SetPositionArrow(Camera.main.WorldToScreenPoint(_levelObjects[0].transform.position),
                               tutorial.DirectionArrow);

                // No entry is added to _arrowsByObjects in this and the next three branches, so
                // the tutorial closes only via its close trigger or HideTutorial.
                _levelObjects.Clear();
            }
            else if (tutorial.TagCollection.Contains("tutorial1".Yield()))
            {
                // Assumes at least one match exists, as index 0 is read without a count check.
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;
                ArrowManager arrow = _arrows[0];
                arrow.gameObject.SetActive(true);
                arrow.SetPositionArrow(Camera.main.WorldToScreenPoint(_levelObjects[0].transform.position),
                                       tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains("Burner".Yield()))
            {
                // Disables colliders left in the buffer from the previous tutorial before enabling
                // the new target's collider.
                _levelObjects.ForEach(levelObject =>
                {
                    levelObject.GetComponent<PolygonCollider2D>().enabled = false;
                });
                _levelObjects.Clear();

                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;
                ArrowManager arrow = _arrows[0];
                arrow.gameObject.SetActive(true);
                arrow.SetPositionArrow(Camera.main.WorldToScreenPoint(_levelObjects[0].transform.position),
                                       tutorial.DirectionArrow);
            }
            else if (tutorial.TagCollection.Contains("Client_Tutor_1_1".Yield()))
            {
                _levelObjects.ForEach(levelObject =>
                {
                    levelObject.GetComponent<PolygonCollider2D>().enabled = false;
                });
                _levelObjects.Clear();

                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
                _levelObjects[0].GetComponent<PolygonCollider2D>().enabled = true;
                ArrowManager arrow = _arrows[0];
                arrow.gameObject.SetActive(true);
                arrow.SetPositionArrow(Camera.main.WorldToScreenPoint(_levelObjects[0].transform.position),
                                       tutorial.DirectionArrow);
            }
            else
            {
                // Default branch: one arrow per matching object, so _arrows must have at least as
                // many slots as there are matches.
                _levelObjects.Clear();
                GameLevel.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                if (_levelObjects.Count > 0)
                {
                    for (int i = 0; i < _levelObjects.Count; i++)
                    {
                        ArrowManager arrow = _arrows[i];
                        arrow.gameObject.SetActive(true);
                        arrow.SetPositionArrow(Camera.main.WorldToScreenPoint(_levelObjects[i].transform.position),
                                               tutorial.DirectionArrow);
                        // Records the arrow slot so a click or dequeued task on this object can
                        // hide exactly this arrow.
                        _arrowsByObjects.Add(_levelObjects[i], i);
                        _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                    }
                }
            }

            // _texts must run parallel to _images; Position cast to int picks the one slot shown,
            // e.g. Position 1 shows _images[1] with _texts[1].
            for (int i = 0; i < _images.Count; i++)
            {
                Image image = _images[i];
                // A tutorial without an image hides every slot and leaves the texts unchanged.
                if (tutorial.Image == null)
                {
                    image.gameObject.SetActive(false);
                    continue;
                }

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

            int index = -1;
            foreach (Tutorial c in _tutorials)
            {
                index++;
                if (c == tutorial)
                    break;
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        /// <summary>
        /// Closes the tutorial when its own close trigger reports Triggered; events from other
        /// handlers or of other subtypes are ignored.
        /// </summary>
        private void OnTriggerEvent(TriggerHandlerEvent triggerHandlerEvent)
        {
            if (_triggerHandler == null)
                return;

            if (_triggerHandler != triggerHandlerEvent.Target)
                return;

            if (triggerHandlerEvent.EventSubtype != TriggerHandlerEventType.Triggered)
                return;

            HideTutorial();
        }

        /// <summary>
        /// EventManager may already be destroyed at teardown, hence the null-conditional calls.
        /// </summary>
        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
            EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskManagerEvent);

            // Stops the listening that Init started on each tutorial, with the same cast to
            // Tutorial.
            foreach ( var c in _tutorials)
                ((Tutorial)c).StopListen();
        }
    }
}
