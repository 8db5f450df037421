/*
 * Drives the money-burst effect. It places a force field where the money UI sits, and plays or
 * stops a set of particle systems.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoobBucks : MonoBehaviour
{
    [SerializeField] private GameObject forceField;
    [SerializeField] private List<ParticleSystem> listParticalSystem;
    private Animator animationBoomBucks;

    void Start()
    {
        animationBoomBucks = GetComponent<Animator>();
        // The UI element's transform position is treated as a screen point and converted into
        // world space.
        forceField.transform.position = Camera.main.ScreenToWorldPoint(FindObjectOfType<MoneyUI>().transform.position);
        // The z value is reset to 0 to place the field on the 2D play plane.
        forceField.transform.position = new Vector3(forceField.transform.position.x, forceField.transform.position.y, 0);
    }

    public void Boom()
    {
        listParticalSystem.ForEach(system => system.Play());
        // Particles start immediately, while the Animator handles the rest through its Boom
        // trigger.
        animationBoomBucks.SetTrigger("Boom");
    }

    public void StopParticle()
    {
        listParticalSystem.ForEach(system => system.Stop());
    }
}
