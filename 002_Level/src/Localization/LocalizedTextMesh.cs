/*
 * Fills the sibling TextMeshProUGUI with the string for its localization key whenever the
 * component is enabled, or on demand from the inspector context menu.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using System;
using TMPro;
using UnityEngine;

namespace Localization
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class LocalizedTextMesh : MonoBehaviour
	{
		[SerializeField, LocalizationKey]
		private string _localizationKey;

		private void UpdateText()
		{
			TextMeshProUGUI textMesh = gameObject.GetComponent<TextMeshProUGUI>();
			if (string.IsNullOrEmpty(_localizationKey))
			{
				textMesh.text = "";
				return;
			}

			// In play mode the manager instance supplies the string; outside play mode the static
			// editor lookup is used, so the context menu works without a running game.
			string localizedString = Application.isPlaying ? LocalizationManager.Instance.GetString(_localizationKey) : LocalizationManager.GetStringInEditor(_localizationKey);

			if (localizedString != "")
			{
				textMesh.text = localizedString;
				// Literal backslash-n sequences become real line breaks.
				if (textMesh.text != null)
					textMesh.text = textMesh.text.Replace("\\n", "\n");
			}
			else
			{
				textMesh.text = "";
			}
		}

		private void OnEnable()
		{
			UpdateText();
		}

		[UnityEngine.ContextMenu("UpdateText")]
		public void UpdateTextInEditor()
		{
			UpdateText();
		}
	}
}
