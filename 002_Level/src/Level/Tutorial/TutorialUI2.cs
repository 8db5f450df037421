/*
 * Shows level tutorial hints in a single scene-wide window and reports each one shown or hidden
 * through the event manager. Init subscribes to level-condition and trigger-handler events and
 * starts every configured tutorial listening. When a condition event names one of those tutorials,
 * the ShowTutorial coroutine fills the window and sets up arrows, colliders and client indicators
 * by the hint's tags. It then starts the hint's close trigger, whose Triggered event leads to
 * HideTutorial. The tutor field and the profile's "tutorial" resource decide whether hints are
 * shown at all or skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Level.Tutorial;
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
	public class TutorialUI2 : SceneSingleton<TutorialUI2>
	{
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
		/// The hint now on screen, or null when none is open. While it is null, HideTutorial does
		/// nothing.
		/// </summary>
		private Tutorial _currentTutorial;

		/// <summary>
		/// A reused buffer that GetLevelObjectsByTags fills through ref. Some branches disable
		/// colliders on whatever an earlier hint left here. For example, CofePancake leaves its
		/// tagged objects in it, and Delivery then disables and clears them.
		/// </summary>
		private List<LevelObject> _levelObjects;

		private List<LevelCondition> _tutorials;

		/// <summary>
		/// Handler for the open hint's close trigger. Only one is kept; it is stopped and dropped
		/// whenever a hint is hidden or replaced.
		/// </summary>
		private ITriggerHandler _triggerHandler;

		/// <summary>
		/// Starts at 0. It becomes 1 after the skip path in ShowTutorial runs, or after a
		/// BuyDelivery hint. From then on every ShowTutorial call takes the skip path.
		/// </summary>
		int tutor = 0;

		protected override void Init()
		{
			_levelObjects = new List<LevelObject>();
			HideContent();
			SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
			SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerEvent);
			// Each tutorial must call StartListen so that its condition later raises the
			// LevelConditionEvent handled by OnLevelConditionEvent.
			_tutorials = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials.ToList();
			foreach (Tutorial tutorial in _tutorials)
			{
				tutorial.StartListen();
			}
			tutor = 0;
			// A "tutorial" count of at least float.Epsilon means the tutorial is active.
			// SelectButton then stays non-interactive until the SelectButton hint enables it.
			if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null && SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") >= float.Epsilon && tutor == 0)
			{
				GameObject.Find("SelectButton").GetComponent<Button>().interactable = false;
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
			// The hint is kept in a local before the field is cleared, so the index search below
			// can still match it.
			Tutorial hiddenTutorial = _currentTutorial;
			_currentTutorial = null;
			// Computes the hint's position in _tutorials, which is sent as the event index. With a
			// list of three and the hint second, index ends at 1.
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
			// Mouse input is given back to the level once the hint closes.
			if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
			{
				SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
			}
		}

		private void OnTriggerEvent(TriggerHandlerEvent obj)
		{
			// Only Triggered from the handler started for the open hint closes it. Events from
			// other handlers are ignored.
			if (_triggerHandler == null || _triggerHandler != obj.Target || obj.EventSubtype != TriggerHandlerEventType.Triggered)
			{
				return;
			}
			HideTutorial();
		}

		private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
		{
			// Only the first tutorial that matches starts a ShowTutorial coroutine; events for
			// other conditions are ignored.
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
			for (int i = 0; i < _arrows.Length; i++)
			{
				_arrows[i].gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Trims the client point list from the end until count entries remain. For example, with 8
		/// points and count 5, indices 7, 6 and 5 are removed. A list already at or below count is
		/// left as is. ReturnClientPoint is called only when count is above zero.
		/// </summary>
		private void ClientTutor(int count)
		{
			List<ClientPoint> listClients = SceneSingleton<ClientManager>.Instance.ListPointClient;
			for (int i = listClients.Count - 1; i >= count; i--)
			{
				listClients.Remove(listClients[i]);
			}
			if (count > 0)
				SceneSingleton<ClientManager>.Instance.ReturnClientPoint(count);
		}

		private IEnumerator ShowTutorial(Tutorial tutorial)
		{
			// This is the skip path, taken when the tutorial resource is below float.Epsilon or
			// tutor is already set. Instead of showing anything, it opens the "Open"-tagged
			// objects, starts one indicator and keeps five client points.
			if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null || SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount("tutorial") < float.Epsilon || tutor != 0)
			{
				_levelObjects.Clear();
				if (SceneSingleton<Belmera.Game.Level.Level>.Instance != null)
				{
					SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new string[] { "Open" }, ref _levelObjects);
				}
				for (int m = 0; m < _levelObjects.Count; m++)
				{
					_levelObjects[m].GetComponent<PolygonCollider2D>().enabled = true;
				}
				ClientIndicator indicator = FindObjectOfType<ClientIndicator>();
				if (indicator != null)
				{
					indicator.StartIndicator();
				}
				ClientTutor(5);
				tutor = 1;
				_levelObjects.Clear();
				yield break;
			}

			// Client points are trimmed to the hint's own count before anything is shown.
			ClientTutor(tutorial.CountClient);
			HideContent();
			// isButtReturn set means the return buttons are hidden while this hint is up.
			if (tutorial.isButtReturn)
			{
				listButtonReturn.ForEach(button =>
				{
					button.gameObject.SetActive(false);
				});
			}
			else
			{
				listButtonReturn.ForEach(button =>
				{
					button.gameObject.SetActive(true);
				});
			}
			
			_currentTutorial = tutorial;
			_window.gameObject.SetActive(true);
			// Any earlier handler is stopped before the new one starts, so a previous hint's
			// trigger can't close this one.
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
			// _images and _texts are parallel lists indexed by the Position enum. With Position
			// cast to 1, only the second image shows. If Image is null, every image is hidden and
			// no text is set.
			for (int i = 0; i < _images.Count; i++)
			{
				Image image = _images[i];
				if (tutorial.Image == null)
				{
					image.gameObject.SetActive(false);
					continue;
				}
				if (i == (int)tutorial.Position)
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
			// Tags are tested in this order and only the first match is handled.
			if (tutorial.TagCollection.Contains("NotResource".Yield()))
			{
				// Waits one frame before stopping the indicator timers. After eight seconds they
				// are stopped again.
				yield return null;
				foreach (ClientIndicator clientIndicator in FindObjectsOfType<ClientIndicator>())
				{
					clientIndicator.StopTime();
				}
				SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(new string[] { "Empty" }, ref _levelObjects);
				for (int n = 0; n < _levelObjects.Count; n++)
				{
					_levelObjects[n].GetComponent<PolygonCollider2D>().enabled = false;
				}
				GameObject target = GameObject.Find("NotResource");
				_arrows[0].gameObject.SetActive(true);
				_arrows[0].SetPositionArrow(target.transform.position, tutorial.DirectionArrow);
				yield return new WaitForSeconds(8f);
				foreach (ClientIndicator clientIndicator in FindObjectsOfType<ClientIndicator>())
				{
					clientIndicator.StopTime();
				}
			}
			else if (tutorial.TagCollection.Contains("SelectButton".Yield()))
			{
				GameObject selectButton = GameObject.Find("SelectButton");
				selectButton.GetComponent<Button>().interactable = true;
				_arrows[0].gameObject.SetActive(true);
				// The button's position is converted from screen to world space, then shifted one
				// unit down and a third of a unit right.
				_arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(selectButton.transform.position) - Vector3.up + Vector3.right / 3f, tutorial.DirectionArrow);
			}
			else if (tutorial.TagCollection.Contains("CofePancake".Yield()))
			{
				_levelObjects.Clear();
				SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
				for (int j = 0; j < _levelObjects.Count; j++)
				{
					_arrows[j].gameObject.SetActive(true);
					_arrows[j].SetPositionArrow(_levelObjects[j].transform.position, tutorial.DirectionArrow);
					_levelObjects[j].GetComponent<PolygonCollider2D>().enabled = true;
				}
				// CloseButton is disabled while the tagged objects are being pointed at.
				GameObject.Find("CloseButton").GetComponent<Button>().interactable = false;
			}
			else if (tutorial.TagCollection.Contains("Delivery".Yield()))
			{
				// Colliders left enabled by the previous hint, such as CofePancake, are turned off
				// here.
				for (int k = 0; k < _levelObjects.Count; k++)
				{
					_levelObjects[k].GetComponent<PolygonCollider2D>().enabled = false;
				}
				_levelObjects.Clear();
				GameObject target = GameObject.Find("DeliveryButton");
				_arrows[0].gameObject.SetActive(true);
				_arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(target.transform.position) + Vector3.left / 2f - Vector3.up, tutorial.DirectionArrow);
			}
			else if (tutorial.TagCollection.Contains("OpenDelivery".Yield()))
			{
				_levelObjects.Clear();
				SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);
				for (int k = 0; k < _levelObjects.Count; k++)
				{
					_levelObjects[k].GetComponent<PolygonCollider2D>().enabled = true;
				}
				foreach (ClientIndicator clientIndicator in FindObjectsOfType<ClientIndicator>())
				{
					clientIndicator.StartIndicator();
				}
			}
			else if (tutorial.TagCollection.Contains("BuyDelivery".Yield()))
			{
				foreach (ClientIndicator clientIndicator in FindObjectsOfType<ClientIndicator>())
				{
					clientIndicator.StopTime();
				}
				for (int k = 0; k < _levelObjects.Count; k++)
				{
					_levelObjects[k].GetComponent<PolygonCollider2D>().enabled = false;
				}
				GameObject target = GameObject.Find("Unload");
				_arrows[0].gameObject.SetActive(true);
				_arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(target.transform.position) + Vector3.up * 0.75f, tutorial.DirectionArrow);
				// Setting tutor here sends every later hint down the skip path in ShowTutorial.
				tutor = 1;
			}
			else if (tutorial.TagCollection.Contains("NotBuyDelivery".Yield()))
			{
				foreach (ClientIndicator clientIndicator in FindObjectsOfType<ClientIndicator>())
				{
					clientIndicator.StopTime();
				}
				for (int k = 0; k < _levelObjects.Count; k++)
				{
					_levelObjects[k].GetComponent<PolygonCollider2D>().enabled = false;
				}
				GameObject target = GameObject.Find("OpenMenu");
				_arrows[0].gameObject.SetActive(true);
				_arrows[0].SetPositionArrow(Camera.main.ScreenToWorldPoint(target.transform.position) - Vector3.up / 3f - Vector3.left * 1.5f, tutorial.DirectionArrow);
				// The level is paused while the arrow points at the menu button.
				SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
			}
			// Finds the hint's position in _tutorials the same way HideTutorial does, and sends it
			// with the Show event.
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

		private void OnDestroy()
		{
			// The null-conditional calls let teardown go ahead when the EventManager singleton is
			// already gone.
			SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
			SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerEvent);
			foreach (Tutorial tutorial in _tutorials)
			{
				tutorial.StopListen();
			}
		}
	}
}
