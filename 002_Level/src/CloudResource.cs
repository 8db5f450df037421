/*
 * Each frame this projects the world position of the scene object named PointCloud through the
 * main camera and moves this object to that screen point, so a UI element follows it.
 */
using UnityEngine;

public class CloudResource : MonoBehaviour
{
    private Camera mainCamera;

    private Transform pointPlayer;

    private Vector3 point;
    private void Start()
    {
        mainCamera = Camera.main;
        pointPlayer = GameObject.Find("PointCloud").transform;
    }

    private void Update()
    {
        point = mainCamera.WorldToScreenPoint(pointPlayer.position);
        transform.position = point;
    }
}
