/*
 * Swaps the hardware cursor between a normal and an active texture as the pointer moves over UI
 * buttons and level objects, unless the active player profile asks for the system cursor.
 * CursorButton components report pointer enter and exit as CursorButtonEvent through the shared
 * event manager. CursorManager subscribes to those events and to level mouse events in Init, and
 * unsubscribes on destroy. Every hover change goes through ShowCursor, which reads the profile
 * flag on each call.
 */
using Belmera.Common.Audio;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using Belmera.Common.Events;
using Belmera.Common.Profiles;

namespace GameCursor
{
	public class CursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public void OnPointerEnter(PointerEventData eventData)
		{
			EventManager.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOver, this));
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			EventManager.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOut, this));
		}
	}

	public class CursorButtonEvent : Belmera.Common.Events.BaseEvent<CursorButtonEventType, CursorButton>
	{
		public CursorButtonEvent(CursorButtonEventType subtype, CursorButton target)
		{
			Target = target;
			EventSubtype = subtype;
		}
	}

	public class CursorManager : ApplicationSingleton<CursorManager>
	{
		[SerializeField]
		private Texture2D _normalCursor;
		[SerializeField]
		private Texture2D _activeCursor;

		protected override void Init()
		{
			UpdateSystemCursor();

			EventManager.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEvent);
			EventManager.Instance.AddEventListener<CursorButtonEvent>(OnCursorButtonEvent);
		}

		protected override void OnDestroy()
		{
			EventManager.Instance?.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEvent);
			EventManager.Instance?.RemoveEventListener<CursorButtonEvent>(OnCursorButtonEvent);
		}

		private void OnCursorButtonEvent(CursorButtonEvent cursorButtonEvent)
		{
			// MouseOut restores the normal texture, and any other subtype, including MouseOver,
			// shows the active one.
			ShowCursor(cursorButtonEvent.EventSubtype == CursorButtonEventType.MouseOut ? _normalCursor : _activeCursor);
		}

		private void OnLevelMouseEvent(LevelMouseEvent levelMouseEvent)
		{
			Belmera.Game.LevelObject.LevelObject levelObject = levelMouseEvent.Target as Belmera.Game.LevelObject.LevelObject;
			if (levelObject == null)
			{
				return;
			}

			if (levelMouseEvent.EventSubtype == LevelMouseEventType.Exit)
			{
				ShowCursor(_normalCursor);
			}
			else
			{
				// Entering an object whose current state has no tasks leaves the cursor unchanged,
				// so the active cursor appears only over objects with at least one task.
				if (levelObject.CurrentState?.Tasks == null || levelObject.CurrentState.Tasks.Count == 0)
				{
					return;
				}

				ShowCursor(_activeCursor);
			}
		}

		public void UpdateSystemCursor()
		{
			// In system cursor mode, passing null restores the platform default; otherwise the
			// normal texture is installed with its hotspot two pixels in from the top-left corner.
			if (ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().SystemCursor)
			{
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
			else
			{
				Cursor.SetCursor(_normalCursor, new Vector2(2, 2), CursorMode.Auto);
			}
		}

		private void ShowCursor(Texture2D cursorTexture)
		{
			// Returning early here keeps hover events from replacing the platform cursor while the
			// profile asks for it.
			if (ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>().SystemCursor)
			{
				return;
			}

			Cursor.SetCursor(cursorTexture, new Vector2(2, 2), CursorMode.Auto);
		}
	}
}
