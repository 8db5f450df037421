using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrade
{
    /// <summary>
    /// One row of the upgrade panel: shows how far one upgrade track has been bought, its next
    /// price, and a buy button whose sprite and clickability follow the player's money.
    /// </summary>
    public class ProgressBarUpgrade : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameProgressBar = default;
        [SerializeField] private Image filling = default;
        [SerializeField] private Image fillingIncremental = default;
        [SerializeField] private Button select = default;
        [SerializeField] private TextMeshProUGUI textMoney = default;
        [SerializeField] private Sprite butNotMoney = default;
        [SerializeField] private Color colorNotMoney = default;
        [SerializeField] private Sprite butMax = default;
        [SerializeField] private Sprite butMoney = default;

        private int costUpgrade;
        private BlockField saveBlockField;
        private Color colorMoney;
        public Button Select { get => select; }

        private void Awake()
        {
            colorMoney = textMoney.color;
        }

        public void SetNameUpgrade(string name)
        {
            nameProgressBar.text = name;
        }

        public int GetValueUpgrade()
        {
            return costUpgrade;
        }

        public void TuneFilling(BlockField field)
        {
            // Clears the buy listener left from whichever track this row showed before, so a click
            // never buys for the old field.
            select.onClick.RemoveAllListeners();
            saveBlockField = field;
            CalculateProgressBar();
        }

        /// <summary>
        /// Re-evaluates fill, price and button state from the stored field; it can run many times,
        /// so it always starts by removing listeners.
        /// </summary>
        public void CalculateProgressBar()
        {
            //перед каждой проверкой 
            select.onClick.RemoveAllListeners();
            //определяем сколько всего пунктов
            int countUpgrade = saveBlockField.PriceCostUpgrade.Count - 1;
            // Steps already bought, read with the last index as the cap; with three prices,
            // countUpgrade is 2 and the result runs 0 to 2.
            int currentInPrice = saveBlockField.GetCountResource(countUpgrade);
            //вкл обратно кнопку изменения уровня
            select.enabled = true;
            //Саму кнопку обратно видно
            textMoney.gameObject.SetActive(true);
            // Only tracks with two or three price entries are handled; any other count leaves the
            // fill and cost unchanged.
            switch (currentInPrice)
            {
                //если 0 то значит есть 2 варинта текущего фнкционирования 
                //А если 1 то это бутльбар и кнопка уже не изменится в 1 и уберает доступ к варианту 2
                case 0:
                    // В этом кейсе варианта будет 2, кнопка может сработать и в 1 и во 2
                    if (countUpgrade == 1)
                    {
                        filling.fillAmount = 0.5f;
                        fillingIncremental.fillAmount = 1;
                        // The price index is one past the bought count, so with nothing bought the
                        // second price entry is shown; entry 0 is never charged here.
                        costUpgrade = saveBlockField.PriceCostUpgrade[saveBlockField.GetCountResource(saveBlockField.PriceCostUpgrade.Count) + 1].cost;
                        textMoney.text = costUpgrade.ToString("F0");
                    }
                    else if (countUpgrade == 2)
                    {
                        filling.fillAmount = 0.33f;
                        fillingIncremental.fillAmount = 0.66f;
                        costUpgrade = saveBlockField.PriceCostUpgrade[saveBlockField.GetCountResource(saveBlockField.PriceCostUpgrade.Count) + 1].cost;
                        textMoney.text = costUpgrade.ToString("F0");
                    }
                    break;
                case 1:
                    if (countUpgrade == 2)
                    {
                        //в то время как тут варианта нет, почти всегда остаетсяя показать сколько денег потребуется 
                        //заполняем incremental так как в него пересчитывается значение на 1 вперед
                        filling.fillAmount = 0.66f;
                        fillingIncremental.fillAmount = 1;
                        costUpgrade = saveBlockField.PriceCostUpgrade[saveBlockField.GetCountResource(saveBlockField.PriceCostUpgrade.Count) + 1].cost;
                        textMoney.text = costUpgrade.ToString("F0");
                    }
                    break;
            }

            var curImageSelect = select.GetComponent<Image>();
            //условия когда： блок последний или максимально
            //если разобрать то: 1) условие             - 2 варианта покупки если блок последний
            //                   2) если в текущее место - 3 покупка блока
            if ((countUpgrade == 1 && currentInPrice == 1) || currentInPrice == 2)
            {
                textMoney.gameObject.SetActive(false);
                curImageSelect.sprite = butMax;
                select.enabled = false;
                filling.fillAmount = 1;
                return;
            }

            // Too little money: disabled, with the warning colour, and no listener is added.
            if (MoneyUI.Instance.AllMoneyLevel < costUpgrade)
            {
                curImageSelect.sprite = butNotMoney;
                textMoney.color = colorNotMoney;
                select.enabled = false;
                return;
            }

            if (MoneyUI.Instance.AllMoneyLevel >= costUpgrade)
            {
                curImageSelect.sprite = butMoney;
                textMoney.color = colorMoney;
                select.onClick.AddListener(OnSelectButton);
            }
        }

        private void OnSelectButton()
        {
            // Recomputes the price from the field at click time, using the same index as the
            // displayed cost.
            int cost = saveBlockField.PriceCostUpgrade[saveBlockField.GetCountResource(saveBlockField.PriceCostUpgrade.Count) + 1].cost;
            // BuyUpgrade takes a signed delta, so the cost is passed negated.
            MoneyUI.Instance.BuyUpgrade(cost * -1);
            saveBlockField.SaveUpgrade();
            select.onClick.RemoveAllListeners();
            // The short delay lets the money counter finish before every visible row re-checks its
            // affordability.
            StartCoroutine(DelayCheck());
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 541));
        }

        private IEnumerator DelayCheck()
        {
            yield return new WaitForSeconds(0.08f);
            // Finds every row in the scene, not only this one, because one purchase can make other
            // rows unaffordable.
            ProgressBarUpgrade[] progressBars = FindObjectsOfType<ProgressBarUpgrade>();
            for (int i = 0; i < progressBars.Length; i++)
            {
                progressBars[i].CalculateProgressBar();
            }
        }
    }
}
