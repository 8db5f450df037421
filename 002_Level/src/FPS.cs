/*
 * Shows a smoothed frame rate and frame time: each frame moves the average delta 10% of the way
 * toward the unscaled frame delta.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    [SerializeField] private Text fps;
    [SerializeField] private Text mSecText;

    float deltaTime = 0.0f;
    float mSec;

    private void Update()
    {
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        mSec = deltaTime * 1000.0f;

        fps.text = "FPS: " + (1.0f / deltaTime).ToString("f1");

        mSecText.text = "mSec: " + mSec.ToString("F4");
    }
}
