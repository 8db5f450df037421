/*
 * Sets the working time of the listed producer states, once in Start, from a persistent resource
 * count in the active player profile. A count whose absolute value is below 1 keeps the inspector
 * value: a count of 0 leaves 2.5 as 2.5, while a count of 4 replaces it with 4. SpeedWorkingfloat
 * returns the chosen value after Start.
 */
using System;
using Profile;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class SpeedWorking : MonoBehaviour
{
    [Header("Начальная скорость работы")] [SerializeField]
    private float speedWorking;

    [SerializeField] private ObjectProducerComponent producerComponent;

    [Header("Ресурс отвечающий за скорость производства")] [SerializeField]
    private Resource resource;
    [Header("Именя State")] [SerializeField]
    private string[] nameState;

    public float SpeedWorkingfloat => speedWorking;
    private void Start()
    {
        var tastySecretsPlayerProfile = SceneSingleton<Belmera.Common.Profiles.ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();

        float speedWorkingTemp = speedWorking;
        speedWorking = tastySecretsPlayerProfile.GetPersistentResourceCount(resource.name);
        speedWorking = Math.Abs(speedWorking) < 1 ? speedWorkingTemp : speedWorking;
        for (int i = 0; i < nameState.Length; i++)
        {
            producerComponent.SetTimeObjectForState(nameState[i], speedWorking);
        }
    }
    
}
