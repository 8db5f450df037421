using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// Keeps the active player profile and the saved ones. Each profile is the file
    /// "PlayerName.profile" in ProfilesPath (".profile" for the unnamed one), holding every field of
    /// the profile; the active profile's name is kept in "ActiveProfile.txt" beside them, so the
    /// next run starts with it.
    /// </summary>
    public class ProfileManager : ApplicationSingleton<ProfileManager>
    {
        private const string ProfileExtension = ".profile";
        private const string ActiveProfileFileName = "ActiveProfile.txt";

        private PlayerProfile _activeProfile;

        /// <summary>
        /// Folder of the profile files; the game sets it before the first profile is read.
        /// </summary>
        public static string ProfilesPath { get; set; }

        /// <summary>
        /// Set when a profile file cannot be read; play goes on with a fresh unnamed profile, and the
        /// game clears the flag once the player has been told.
        /// </summary>
        public static bool CurrentProfileCorrupted { get; set; }

        public static string CorruptedProfileName { get; private set; }

        public string ActiveProfileName => _activeProfile?.PlayerName;

        private static string ActiveProfileFilePath => Path.Combine(ProfilesPath, ActiveProfileFileName);

        /// <summary>
        /// The active profile; the first call loads the one that was active in the last run. Null
        /// while there is none.
        /// </summary>
        public T GetActiveProfile<T>() where T : PlayerProfile
        {
            if (_activeProfile == null && File.Exists(ActiveProfileFilePath))
            {
                _activeProfile = ReadProfile<T>(File.ReadAllText(ActiveProfileFilePath));
            }

            return _activeProfile as T;
        }

        /// <summary>
        /// Saves the active profile and makes the named one active, loading its file or creating
        /// it; an empty name stands for the unnamed profile. Naming the active profile itself only
        /// saves it.
        /// </summary>
        public void SetActiveProfile<T>(string profileName) where T : PlayerProfile, new()
        {
            if (_activeProfile != null)
            {
                SaveActiveProfile();

                if (_activeProfile.PlayerName == profileName)
                {
                    return;
                }
            }

            T profile = ReadProfile<T>(profileName);
            if (profile == null)
            {
                profile = new T();
                // A file that cannot be read is replaced by a fresh unnamed profile.
                profile.PlayerName = File.Exists(GetProfilePath(profileName)) ? "" : profileName;
            }

            _activeProfile = profile;
            SaveActiveProfile();
        }

        public void SaveActiveProfile()
        {
            Directory.CreateDirectory(ProfilesPath);

            using (FileStream stream = File.Create(GetProfilePath(_activeProfile.PlayerName)))
            {
                new DataContractSerializer(_activeProfile.GetType()).WriteObject(stream, _activeProfile);
            }

            File.WriteAllText(ActiveProfileFilePath, _activeProfile.PlayerName);
        }

        public void RenameActiveProfile(string newName)
        {
            File.Delete(GetProfilePath(_activeProfile.PlayerName));
            _activeProfile.PlayerName = newName;
            SaveActiveProfile();
        }

        /// <summary>
        /// Deleting the active profile makes the first remaining one active, or a new unnamed one
        /// when none is left.
        /// </summary>
        public void DeleteProfile<T>(string profileName) where T : PlayerProfile, new()
        {
            File.Delete(GetProfilePath(profileName));

            if (_activeProfile != null && _activeProfile.PlayerName == profileName)
            {
                _activeProfile = null;
                SetActiveProfile<T>(GetProfileNames().FirstOrDefault() ?? "");
            }
        }

        /// <summary>
        /// Names of the saved profiles in alphabetical order, without the unnamed profile.
        /// </summary>
        public List<string> GetProfileNames()
        {
            if (!Directory.Exists(ProfilesPath))
            {
                return new List<string>();
            }

            return Directory.GetFiles(ProfilesPath, "*" + ProfileExtension)
                .Select(Path.GetFileNameWithoutExtension)
                .Where(name => name.Length > 0)
                .OrderBy(name => name)
                .ToList();
        }

        private static string GetProfilePath(string profileName)
        {
            return Path.Combine(ProfilesPath, profileName + ProfileExtension);
        }

        /// <summary>
        /// Null when the file does not exist or cannot be read; the latter marks the profile as
        /// corrupted.
        /// </summary>
        private static T ReadProfile<T>(string profileName) where T : PlayerProfile
        {
            string path = GetProfilePath(profileName);
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T) new DataContractSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch (Exception)
            {
                CurrentProfileCorrupted = true;
                CorruptedProfileName = profileName;
                return null;
            }
        }
    }
}
