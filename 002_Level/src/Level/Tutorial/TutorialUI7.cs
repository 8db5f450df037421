/*
 * Drives tutorial popups for a level. Init reads the level config's tutorials, starts each one
 * listening, and subscribes to level-condition and trigger events. A LevelConditionEvent naming
 * one of those tutorials starts the ShowTutorial coroutine. That coroutine either restores normal
 * play, or a frame later fills the window, starts the tutorial's close trigger, applies the
 * StartAbillity or SelectAbillity tag steps and dispatches a Show event. A Triggered event from
 * the close trigger calls HideTutorial, which empties the window and dispatches Hide. After a
 * SelectAbillity tutorial sets tutor to 1, every later tutorial goes to the restore path.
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
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Level.Tutorial
{
    public class TutorialUI7 : SceneSingleton<TutorialUI7>
    {
        [SerializeField]
        private GameObject object_1;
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
        /// Tutorials copied from the level config in Init; each entry is cast to Tutorial where
        /// used, and its position here is the index carried by TutorialEvent.
        /// </summary>
        private List<LevelCondition> _tutorials;

        private Tutorial _currentTutorial;

        /// <summary>
        /// Shared buffer for GetLevelObjectsByTags; it is cleared before each query and read by
        /// OnCurrentLevelObject.
        /// </summary>
        private List<LevelObject> _levelObjects;

        /// <summary>
        /// Active close-trigger handler; OnTriggerEvent compares incoming events against this
        /// instance.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// 0 after Init and set to 1 by a SelectAbillity tutorial; once 1, ShowTutorial only runs
        /// its restore branch.
        /// </summary>
        private int tutor;
        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            HideContent();

            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            _tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();

            foreach (var tutorial in _tutorials) ((Tutorial)tutorial).StartListen();
            tutor = 0;
        }
        /// <summary>
        /// Disables the collider of any tracked object whose state is not Idle.
        /// </summary>
        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }
        public void HideTutorial()
        {
            if (_currentTutorial == null) return;

            HideContent();

            if (_triggerHandler != null)
            {
                _triggerHandler.Stop();
                _triggerHandler = null;
            }

            // Clearing _currentTutorial before dispatching means a second HideTutorial call, or a
            // Hide listener, finds nothing shown.
            var currentTutorial = _currentTutorial;
            _currentTutorial = null;

            // i ends at the hidden tutorial's position, e.g. 0 for the first entry, or at Count -
            // 1 when no entry matches.
            var i = -1;
            foreach (var tutorial in _tutorials)
            {
                i++;
                if (tutorial == currentTutorial)
                    break;
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, i));

            if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
                SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
        }

        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            // Only a Triggered event from the current close trigger closes the popup.
            if (_triggerHandler == null) return;
            if (_triggerHandler != obj.Target) return;

            if (obj.EventSubtype != TriggerHandlerEventType.Triggered)
                return;

            HideTutorial();
        }

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            // Casts each entry to Tutorial and starts the coroutine for the first match only.
            foreach (Tutorial c in _tutorials)
            {
                if (levelConditionEvent.Target == c)
                {
                    StartCoroutine(ShowTutorial(c));
                    break;
                }
            }
        }

        private void HideContent()
        {
            _window.gameObject.SetActive(false);

            for (var i = 0; i < _arrows.Length; i++)
            {
                _arrows[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Removes points from the end until count remain, e.g. 7 points with count 5 drops indices
        /// 6 and 5, then calls ReturnClientPoint(count) when count is positive.
        /// </summary>
        private void ClientTutor(int count)
        {
            var listPointClient = SceneSingleton<ClientManager>.Instance.ListPointClient;
            for (int i = listPointClient.Count - 1; i >= count; i--)
            {
                listPointClient.Remove(listPointClient[i]);
            }
            if (count > 0)
                SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
        }
        private IEnumerator ShowTutorial(Tutorial tutorial)
        {

            // Restore branch: re-enables Open-tagged colliders, trims client points to 5 and
            // enables SelectButton; taken with no level, a tutorial resource below float.Epsilon,
            // or tutor equal to 1.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null ||
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon || tutor == 1)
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

                _levelObjects.Clear();
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = true;

                yield break;
            }
            // The popup is built one frame after the coroutine starts.
            yield return null;
            HideContent();
            if (tutorial.isButtReturn)
                listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
            else
                listButtonReturn.ForEach(button => button.gameObject.SetActive(true));



            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);

            // A close trigger still running from an earlier tutorial is stopped before the new one
            // starts.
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

            // When the tutorial has no Image all slots are hidden; otherwise the slot at
            // (int)Position gets the sprite and the localized text at the same index.
            for (var i = 0; i < _images.Count; i++)
            {
                var image = _images[i];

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


            // StartAbillity disables the colliders of Empty-tagged objects and the SelectButton,
            // without placing arrows.
            if (tutorial.TagCollection.Contains("StartAbillity".Yield()))
            {
                _levelObjects.Clear();
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new[] { "Empty" }, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }
                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
                
                // The coroutine pauses 1.5 seconds here, so for this tutorial the Show event is
                // dispatched only after the wait.
                yield return new WaitForSeconds(1.5f);

                // _levelObjects still holds the Empty-tagged objects, so their colliders are
                // disabled a second time after the wait.
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }



            }

            else if (tutorial.TagCollection.Contains("SelectAbillity".Yield()))
            {
                
                // Treats the transform position of the QuickLikeABunny object as screen
                // coordinates and converts it to world space with the main camera.
                Vector3 abilityButtonPoint = Camera.main.ScreenToWorldPoint(GameObject.Find("QuickLikeABunny").transform.position);
                _arrows[0].gameObject.SetActive(true);
                // Arrow 0 is offset from that point by Vector3.right / 2.2 and Vector3.up / 3,
                // about (0.45, 0.33, 0) in world units.
                _arrows[0].SetPositionArrow(abilityButtonPoint + Vector3.right / 2.2f + Vector3.up / 3, tutorial.DirectionArrow);
                tutor = 1;
            }

            // Index of the shown tutorial in _tutorials, sent with the Show event.
            var index = -1;
            foreach (var t in _tutorials)
            {
                index++;
                if (t == tutorial)
                    break;
            }
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        
        /// <summary>
        /// Listener removal is skipped when no EventManager instance is returned; every tutorial
        /// started in Init is then told to stop listening.
        /// </summary>
        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);


            foreach (var tutorial in _tutorials) ((Tutorial)tutorial).StopListen();
        }
    }
}
