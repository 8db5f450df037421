/*
 * Detail window for one upgrade, filled through its setters by SelectUpgrade. Show picks a random
 * note sprite and arms a two-click chain on the note button. The first click only swaps in a
 * second listener, and the second click disables the button and calls ButNote, which sets up the
 * same two-step chain again. SetProgressBarUpgrade hides every bar, then shows the bar at the same
 * index for each upgrade whose first price entry has a nonzero upgradeDo. Closing clears the note
 * listeners.
 */
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrade
{
    public class TargetUpgrade : Window
    {
        [SerializeField] private TextMeshProUGUI nameText = default;
        [SerializeField] private Button butNote = default;
        [SerializeField] private List<Sprite> listSpriteCloudHistory = default;
        [SerializeField] private Button closePanel = default;
        [SerializeField] private Image targetImage = default;
        [SerializeField] private List<ProgressBarUpgrade> listProgressBar = default;
        [SerializeField] private TextMeshProUGUI textHistory = default;

        private void Start()
        {
            // Goes through the overridden Close, so the close button also drops the note
            // listeners.
            closePanel.onClick.AddListener(Close);
        }

        public override void Show()
        {
            base.Show();
            butNote.interactable = true;
            // The integer Random.Range excludes its upper bound, so any index up to Count-1 can be
            // chosen; the list needs at least one sprite.
            butNote.GetComponent<Image>().sprite = listSpriteCloudHistory[Random.Range(0, listSpriteCloudHistory.Count)];
            butNote.onClick.AddListener(() =>
            {
                butNote.onClick.RemoveAllListeners();

                butNote.onClick.AddListener(() =>
                {
                    butNote.onClick.RemoveAllListeners();
                    // The button stays non-interactable after this, so the chain ButNote sets up
                    // waits until the next Show enables it again.
                    butNote.interactable = false;
                    ButNote();
                });
            });
        }

        public void SetNameUpgrade(string nameUpgrade)
        {
            nameText.text = nameUpgrade;
        }

        public void SetTextHistory(string history)
        {
            textHistory.text = history;
        }

        public void SetSpriteUpgrade(Sprite targetSprite)
        {
            targetImage.sprite = targetSprite;
        }

        public void SetProgressBarUpgrade(List<WhatUpgrade> listWhatUpgrade)
        {
            listProgressBar.ForEach(upgrade => upgrade.gameObject.SetActive(false));

            for(int i = 0; i < listWhatUpgrade.Count; i++)
            {

                // Bars pair with upgrades by index, so the bar list must be at least as long as
                // the upgrade list. An upgrade with upgradeDo 0 leaves its bar hidden.
                if (listWhatUpgrade[i].BlockField.PriceCostUpgrade[0].upgradeDo != 0)
                {
                    var item = listProgressBar[i];
                    item.gameObject.SetActive(true);
                    item.SetNameUpgrade(listWhatUpgrade[i].GetNameUpgradeToLocal());
                    item.TuneFilling(listWhatUpgrade[i].BlockField);
                }
            }
        }

        public override void Close()
        {
            base.Close();
            //удаляем если окно было закрыто не дожидаясь анимации бумаги
            butNote.onClick.RemoveAllListeners();
        }

        private void ButNote()
        {
            butNote.onClick.AddListener(() =>
            {
                butNote.onClick.RemoveAllListeners();

                butNote.onClick.AddListener(() =>
                {
                    butNote.onClick.RemoveAllListeners();
                    butNote.interactable = false;
                    ButNote();
                });
            });
        }
    }
}
