using System;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// Saved player profile: name and settings; a game derives its own profile with its progress.
    /// Every field of the profile is saved, private ones too.
    /// </summary>
    [Serializable]
    public abstract class PlayerProfile
    {
        private string _playerName = "";
        private float _soundVolume = 1f;
        private float _musicVolume = 1f;
        private bool _fullscreen = true;
        private bool _systemCursor;

        /// <summary>
        /// Also the profile's file name; empty for the unnamed profile.
        /// </summary>
        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        public float SoundVolume
        {
            get { return _soundVolume; }
            set { _soundVolume = value; }
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
            set { _musicVolume = value; }
        }

        public bool Fullscreen
        {
            get { return _fullscreen; }
            set { _fullscreen = value; }
        }

        /// <summary>
        /// True to show the system cursor instead of the game's own.
        /// </summary>
        public bool SystemCursor
        {
            get { return _systemCursor; }
            set { _systemCursor = value; }
        }

        public abstract float GetPersistentResourceCount(string resourceName);

        public abstract void SavePersistentResourceCount(string resourceName, float resourceCount);
    }
}
