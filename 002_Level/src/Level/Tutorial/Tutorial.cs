/*
 * Serializable level condition that holds the inspector settings for one tutorial hint and exposes
 * them read-only for the tutorial UI. The settings are a localization key, a screen slot, a
 * sprite, a client count, tags for the level objects to point arrows at, the arrow direction,
 * restricted tasks and an optional close trigger.
 */
using Belmera.Game.Level;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Tags;
using Belmera.Common.Localization;
using UnityEngine;
using Belmera.Common.Triggers;

namespace Level.Tutorial
{
    [System.Serializable]
    public class Tutorial : LevelCondition
    {
        [SerializeField, LocalizationKey] private string _text;
        [SerializeField] private Position _position;
        [SerializeField] private Sprite _image;
        /// <summary>
        /// When true, the UI hides every return button while this hint is shown; when false, it
        /// shows them.
        /// </summary>
        [SerializeField, Header("Кнопка пропуска (выключить)")] public bool isButtReturn;
        [SerializeField, Header("Сколько придет людей")] private int countClient;
        [SerializeField] private TagCollection _tagCollection;
        [SerializeField] private ArrowManager.DirectionArrow directionArrow;
        [SerializeField] private Task[] _restrictedTasks;

        [SerializeField] private BaseTrigger _closeTrigger;

        public string Text => _text;
        public TagCollection TagCollection => _tagCollection;
        public ArrowManager.DirectionArrow DirectionArrow => directionArrow;
        /// <summary>
        /// The UI casts this to int to choose which image and text slot to fill.
        /// </summary>
        public Position Position => _position;
        public Sprite Image => _image;
        public int CountClient => countClient;
        public Task[] RestrictedTasks => _restrictedTasks;
        public BaseTrigger CloseTrigger => _closeTrigger;
    }
}
