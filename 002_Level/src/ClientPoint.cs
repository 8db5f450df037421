/*
 * Marks a spot where a client is placed. isFull tells ClientManager whether the spot is taken, and
 * point exposes a Transform.
 */
using UnityEngine;

public class ClientPoint : MonoBehaviour
{    
    [HideInInspector]
    public bool isFull;
    [SerializeField]
    private Transform point;

    public Transform Point { get => point; }

    void Start()
    {        
        
    }
}
