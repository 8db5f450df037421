/*
 * Sets 2D draw order from height. On wake it removes any SortingGroup, gathers the renderers,
 * sorts them by their authored sortingOrder and moves them to one sorting layer. Every frame, each
 * renderer gets an order from the world Y of a rotated, offset point, plus its list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Belmera.Utils.Singleton;

namespace Belmera.Utils
{
	public class TastySecretsSorter : MonoBehaviour
	{
		[SerializeField, Game.Sorting.SortingLayerSelection]
		private string _sortingLayer;
		[SerializeField]
		private Vector3 _sortingPoint;
		[SerializeField]
		private bool _invertOrder = false;

		[SerializeField]
		private bool _ignoreChildren = false;
		[SerializeField]
		private List<Renderer> _ignoreRenderers;

		private List<Renderer> _renderers;

		private void Awake()
		{
			var sortingGroup = GetComponent<SortingGroup>();
			if (sortingGroup != null)
			{
				Destroy(sortingGroup);
			}

			// Inactive children are included. Sorting by the authored order first lets the index
			// added in Update keep the prefab's own relative layering.
			_renderers = !_ignoreChildren ? GetComponentsInChildren<Renderer>(true).ToList() : GetComponents<Renderer>().ToList();
			_renderers.Sort(CompareOrder);
			SetSortingLayer();
		}

		private int CompareOrder(Renderer x, Renderer y)
		{
			return x.sortingOrder.CompareTo(y.sortingOrder);
		}

		private void SetSortingLayer()
		{
			foreach (var renderer in _renderers)
			{
				if (!_ignoreRenderers.Contains(renderer))
				{
					renderer.sortingLayerName = _sortingLayer;
				}
			}
		}

		void Update()
		{
			for (var i = 0; i < _renderers.Count; i++)
			{
				var renderer = _renderers[i];
				if (!_ignoreRenderers.Contains(renderer))
				{
					// Example: a world point at y 1.234 gives round(-1234) = -1234, so the
					// renderer at index 2 gets -1232. Lower objects draw in front, and inverting
					// flips only the base, never the index.
					renderer.sortingOrder = Mathf.RoundToInt((transform.rotation * _sortingPoint + transform.position).y * -1000f) * (_invertOrder ? -1 : 1) + i;
				}
			}
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.DrawSphere((transform.rotation * _sortingPoint + transform.position), 0.05f);
		}
	}
}
