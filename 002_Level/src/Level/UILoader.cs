/*
 * On Start, instantiates each canvas prefab under uiParent and assigns Camera.main as its
 * worldCamera. If no camera is tagged MainCamera, that camera is null.
 */
using UnityEngine;

namespace Level
{
    public class UILoader : MonoBehaviour
    {
        [SerializeField]
        private Canvas[] prefabsUI;
        [SerializeField, Header("Объект вкотором будет сложено UI")]
        private Transform uiParent;

        private Camera mainCamera;

        private void Start()
        {
            mainCamera = Camera.main;
            InitUI(prefabsUI, mainCamera, uiParent);
        }

        private void InitUI(Canvas[] prefabsUI, Camera camera, Transform uiParent)
        {
            for (int i = 0; i < prefabsUI.Length; i++)
            {
                Instantiate(prefabsUI[i], uiParent).worldCamera = camera;
            }
        }
    }
}
