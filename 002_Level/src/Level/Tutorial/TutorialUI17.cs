/*
 * Shows and hides a level's tutorial popups. Init takes the level config's tutorial conditions,
 * starts each one listening and subscribes to condition and trigger events. When a condition event
 * matches a tutorial, the ShowTutorial coroutine either takes a skip path or fills the window,
 * starts the tutorial's close trigger, applies setup tied to its tags and dispatches a Show event
 * carrying its list index. When that close trigger fires, HideTutorial stops it, hides the
 * content, dispatches a Hide event with the same index and gives mouse input back to the level.
 */
#region

using System;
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

#endregion

namespace Level.Tutorial
{
    public class TutorialUI17 : SceneSingleton<TutorialUI17>
    {
        [SerializeField] private GameObject object_1;
        [SerializeField] private RectTransform _window;
        [SerializeField] private List<Button> listButtonReturn;
        [SerializeField] private List<Image> _images;
        [SerializeField] private List<TextMeshProUGUI> _texts;
        [SerializeField] private ArrowManager[] _arrows;

        [SerializeField] private AudioData _sound;

        /// <summary>
        /// Conditions from the level config; each entry is cast to Tutorial when used, and its
        /// position in this list is the index sent with Show and Hide events.
        /// </summary>
        private List<LevelCondition> _tutorials;
        private Tutorial _currentTutorial;
        /// <summary>
        /// Scratch list that GetLevelObjectsByTags refills by ref; it is cleared before each use.
        /// </summary>
        private List<LevelObject> _levelObjects;
        /// <summary>
        /// Close trigger of the tutorial now on screen; OnTriggerEvent ignores every handler except
        /// this one.
        /// </summary>
        private ITriggerHandler _triggerHandler;
        /// <summary>
        /// Stays 0 until an "Idiot_2" tutorial is shown; any other value sends every later
        /// ShowTutorial down the skip path.
        /// </summary>
        private int tutor;

        protected override void Init()
        {
            _levelObjects = new List<LevelObject>();
            HideContent();
            EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            _tutorials = Belmera.Game.Level.Level.Instance.LevelConfig.Tutorials.ToList();
            foreach (var tutorial in _tutorials)
            {
                ((Tutorial)tutorial).StartListen();
            }

            tutor = 0;
        }

        private void OnCurrentLevelObject(LevelObjectEvent obj)
        {
            if (!_levelObjects.Contains(obj.Target)) return;
            if (obj.Target.CurrentStateName != "Idle")
            {
                obj.Target.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }

        /// <summary>
        /// Returns early when nothing is shown, so a repeated call sends no second Hide event.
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

            var currentTutorial = _currentTutorial;
            _currentTutorial = null;

            // Finds the hidden tutorial's position by counting up to the match; for example, the
            // third entry gives 2.
            int i = -1;
            foreach (Tutorial tut in _tutorials)
            {
                i++;
                if (tut == currentTutorial)
                    break;
            }
            
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, i));
            if (Belmera.Game.Level.Level.Instance != null)
            {
                Belmera.Game.Level.Level.Instance.IgnoreMouse = false;
            }
        }

        private void OnTriggerEvent(TriggerHandlerEvent obj)
        {
            if (_triggerHandler == null)
                return;
            if (_triggerHandler != obj.Target) return;
            if (obj.EventSubtype != TriggerHandlerEventType.Triggered) return;
            
            HideTutorial();
        }

        /// <summary>
        /// Only the first tutorial equal to the event target is shown, on a coroutine.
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
                arrow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Walks back from the end so each removal leaves lower indices unchanged. With 7 points
        /// and count 5, indices 6 and 5 go and 5 remain, then ReturnClientPoint(5) runs. With count
        /// 0 the list is emptied and ReturnClientPoint is not called.
        /// </summary>
        private void ClientTutor(int count)
        {
            {
                var clientPoints = SceneSingleton<ClientManager>.Instance.ListPointClient;

                for (int i = clientPoints.Count - 1; i >= count; i--)
                {
                    clientPoints.Remove(clientPoints[i]);
                }

                if (count > 0)
                    SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
            }
        }

        private IEnumerator ShowTutorial(Tutorial tutorial)
        {
            // Skip path: no level, a profile "tutorial" resource below float.Epsilon, or a tutor
            // flag already set. It re-enables colliders on "Open" objects, trims client points to
            // 5 and makes SelectButton interactable again, with no window shown.
            if (Belmera.Game.Level.Level.Instance == null ||
                ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon ||
                tutor != 0)
            {
                _levelObjects.Clear();
                if (Belmera.Game.Level.Level.Instance != null)
                {
                    Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"Open"}, ref _levelObjects);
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
            else
                yield return null;

            HideContent();

            // When isButtReturn is true the return buttons are hidden, and otherwise they are
            // shown.
            if (tutorial.isButtReturn)
            {
                listButtonReturn.ForEach(button => button.gameObject.SetActive(false));
            }
            else
                listButtonReturn.ForEach(button => button.gameObject.SetActive(true));

            _currentTutorial = tutorial;
            _window.gameObject.SetActive(true);

            // Any earlier close trigger is stopped first, so only the new tutorial's trigger can
            // call HideTutorial.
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

            // At most one image is shown: the one whose index equals the integer value of
            // tutorial.Position, and its localized text goes into _texts at the same index. A null
            // tutorial image hides all of them.
            for (int i = 0; i < _images.Count; i++)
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
                    _texts[i].text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);
                }
                else
                {
                    image.gameObject.SetActive(false);
                }
            }

            // The tag checks are exclusive and tested in order, so a tutorial carrying more than
            // one of these tags gets only the first matching setup.
            if (tutorial.TagCollection.Contains("Client_Idiot".Yield()))
            {
                _levelObjects.Clear();
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"Empty"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = false;
                }

                GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
            }
            else if (tutorial.TagCollection.Contains("Idiot_1".Yield()))
            {
                ClientCloud cloud = FindObjectOfType<ClientCloud>();

                // Points the first arrow at the client cloud, offset half a unit to the right, in
                // the tutorial's arrow direction.
                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(cloud.transform.position + Vector3.right * 0.5f, tutorial.DirectionArrow);

                _levelObjects.Clear();
                // Turns on colliders of "Desert" objects so they can be clicked during this step.
                Belmera.Game.Level.Level.Instance.GetLevelObjectsByTags(new[] {"Desert"}, ref _levelObjects);
                for (int i = 0; i < _levelObjects.Count; i++)
                {
                    _levelObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                }
            }
            else if (tutorial.TagCollection.Contains("Idiot_2".Yield()))
            {
                ClientCloud cloud = FindObjectOfType<ClientCloud>();

                _arrows[0].gameObject.SetActive(true);
                _arrows[0].SetPositionArrow(cloud.transform.position + Vector3.right * 0.5f, tutorial.DirectionArrow);

                // From here on, every ShowTutorial call takes the skip path.
                tutor = 1;
            }

            // Same position search as in HideTutorial, giving the index for the Show event.
            int index = -1;
            foreach (Tutorial tut in _tutorials)
            {
                index++;
                if (tut == tutorial)
                    break;
            }

            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        private void OnDestroy()
        {
            // The null-conditional calls skip removal when no EventManager instance exists.
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
            EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            EventManager.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);

            // Undoes the StartListen calls made in Init for every tutorial.
            foreach (var tutorial in _tutorials)
            {
                ((Tutorial)tutorial).StopListen();
            }
        }
    }
}
