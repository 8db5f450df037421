/*
 * Asset that resets listed resources: ResetResourcePersisten initializes the player profile type,
 * then writes 0 as the persistent count for each listed resource's name in the active profile.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Tasty-Secrets/ResourcePersiste")]
public class TastySecretsResourcePersisten : ScriptableObject
{      
    [SerializeField]
    private List<Resource> listResource;

    public void ResetResourcePersisten()
    {
        TastySecretsPlayerProfile.Initialize();
        var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // The resource's name is the key, matching what BlockField reads and increments.
        listResource.ForEach(resource => profile.SavePersistentResourceCount(resource.name, 0f));
    }
}
