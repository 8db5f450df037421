/*
 * One upgrade button in a panel. Whenever it is enabled or disabled, it asks PanelUpgrade for each
 * WhatUpgrade's block for the pair of this object's group and that upgrade's group. On enable it
 * also turns the button gold once every listed upgrade has reached its last price step. A click
 * opens the shared TargetUpgrade window and fills it with this entry's name, localized story,
 * sprite and upgrade list. When the button's name contains a fixed substring, a tutorial event is
 * sent first.
 */
using Level;
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrade
{
    public class SelectUpgrade : MonoBehaviour
    {
        [SerializeField] private Button normalButton = default;
        [SerializeField] private Sprite goldNormal = default;
        [SerializeField] private Sprite goldHover = default;
        [SerializeField] private Sprite goldPressed = default;
        [SerializeField] private TextMeshProUGUI nameTargetUpgrade = default;

        [Header("История в тул тир")]
        [SerializeField, LocalizationKey] private string keyHistory = default;
        [Header("С чем сопоставить этот объект")]
        [SerializeField] private Group gropObject = default;
        [SerializeField] private Image imageToSprite = default;

        [Header("Какие Upgrade нам нужны")]
        [SerializeField] private List<WhatUpgrade> listWhatUpgrade = default;

        private TargetUpgrade targetUpgrade;

        public Button NormalButton { get => normalButton; }

        private void OnEnable()
        {
            // OnEnable can run before Start, so both look up the window, and whichever runs first
            // caches it.
            if(targetUpgrade == null)
            {
                targetUpgrade = FindObjectOfType<TargetUpgrade>();
            }
            
            listWhatUpgrade.ForEach(upgrade => upgrade.SetBlock(PanelUpgrade.Instance.
                CalculateUpgrade(gropObject, upgrade.gropUpgrade)));

            CheckButton();
        }

        private void Start()
        {
            if (targetUpgrade == null)
            {
                targetUpgrade = FindObjectOfType<TargetUpgrade>();
            }

            // The listener is added once in Start rather than in OnEnable, so re-enabling does not
            // stack click handlers.
            normalButton.onClick.AddListener(ButtonUpgrade);            
        }

        public bool IsAshley()
        {
            // Matches a substring of the button object's name, so renaming that object changes the
            // result.
            if(normalButton.name.Contains("Ashley"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверка метода. Делает кнопку золотой, если все апгреды были куплены.
        /// </summary>
        private void CheckButton()
        { 
            for(int i = 0; i < listWhatUpgrade.Count; i++)
            {
                //перед проверкой определяем стандарт. Сколько всего значений в ресурсе.
                int countUpgrade = listWhatUpgrade[i].BlockField.PriceCostUpgrade.Count - 1;
                int currentInPrice = listWhatUpgrade[i].BlockField.GetCountResource(countUpgrade);

                // Any upgrade below its last step leaves the sprites untouched. An empty list
                // turns the button gold at once.
                if (countUpgrade != currentInPrice)
                    return;
            }
            normalButton.image.sprite = goldNormal;
            // spriteState is a struct, so it is copied, edited and assigned back; editing it in
            // place would change nothing.
            var spriteState = normalButton.spriteState;
            spriteState.highlightedSprite = goldHover;
            spriteState.pressedSprite = goldPressed;
            normalButton.spriteState = spriteState;
        }

        private void ButtonUpgrade()
        {
            //проверка условий для удаления подсказки
            if(normalButton.name.Contains("Ashley"))
                SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 521));

            targetUpgrade.Show();
            targetUpgrade.SetNameUpgrade(nameTargetUpgrade.text);
            targetUpgrade.SetTextHistory(SceneSingleton<LocalizationManager>.Instance.GetString(keyHistory));
            targetUpgrade.SetSpriteUpgrade(imageToSprite.sprite);
            targetUpgrade.SetProgressBarUpgrade(listWhatUpgrade);
        }

        private void OnDisable()
        {
            // Same refresh as OnEnable; each call replaces every stored block with a freshly built
            // one.
            listWhatUpgrade.ForEach(upgrade => upgrade.SetBlock(PanelUpgrade.Instance.
                CalculateUpgrade(gropObject, upgrade.gropUpgrade)));
        }
    }
}
