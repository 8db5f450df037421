/*
 * Fades a shader highlight value on every child sprite while the mouse is over the object, and
 * enlarges those sprites while the mouse button is held. Awake gives each renderer the highlight
 * material. The mouse callbacks only set a target direction, and Update moves the value toward it
 * each frame.
 */
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;
using Belmera.Game.Level;

namespace Level
{
	public class Highlight : MonoBehaviour
	{
		[SerializeField]
		private Material _highlightMaterial;
		private const float HighlightSpeed = 1f;
		/// <summary>
		/// The shader property id is cached statically and looked up only by the first Awake that
		/// finds renderers.
		/// </summary>
		private static int _propertyId;

		private SpriteRenderer[] _renderers;

		private float _currentHighlight;
		private int _destinationHighlight;

		protected virtual void Awake()
		{
			_renderers = GetRenderers();
			_destinationHighlight = 0;
			_currentHighlight = 0;
			if (_renderers.Length == 0)
				return;

			if (_propertyId == 0)
				_propertyId = Shader.PropertyToID("_hl_value");

			foreach (var rendererItem in _renderers)
			{
				rendererItem.material = _highlightMaterial;
			}
		}

		protected virtual SpriteRenderer[] GetRenderers()
		{
			return transform.GetComponentsInChildren<SpriteRenderer>();
		}

		private void OnMouseOver()
		{
			StartHighlight();
		}
		private void OnMouseExit()
		{
			StopHighlight();
		}

		private void OnMouseDown()
		{
			CalculateSizeSpriteOnClickDownToUp(1.15f, 1.15f);
		}

		private void OnMouseUp()
		{
			CalculateSizeSpriteOnClickDownToUp(1, 1);
		}

		private void CalculateSizeSpriteOnClickDownToUp(float x, float y)
		{
			foreach (var item in _renderers)
			{
				item.gameObject.transform.localScale = new Vector2(x, y);
			}

		}

		protected virtual void StartHighlight()
		{
			_destinationHighlight = 1;
		}

		protected virtual void StopHighlight()
		{
			_destinationHighlight = -1;
		}

		private void Update()
		{
			if (_renderers == null || _renderers.Length == 0)
				return;

			if (_destinationHighlight == 0)
				return;

			// The value changes by one unit per real second, ignoring Time.timeScale, and is
			// clamped to 0..0.2, so a full fade in or out takes 0.2 seconds.
			_currentHighlight += _destinationHighlight * HighlightSpeed * Time.unscaledDeltaTime;

			if (_currentHighlight < 0)
				_currentHighlight = 0;

			if (_currentHighlight > 0.2f)
				_currentHighlight = 0.2f;

			foreach (var item in _renderers)
			{
				if (item != null)
					item.material.SetFloat(_propertyId, _currentHighlight);
			}
		}
	}
}
