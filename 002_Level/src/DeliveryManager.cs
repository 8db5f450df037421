/*
 * Runs the delivery flow: pick items on a tablet, wait for the truck, then pay to unload. The
 * select button pauses the level and hides client clouds, each clicked item fills the first free
 * case, and the delivery button resumes play and starts the Delivery coroutine. After that, each
 * public step method sets a flag the coroutine waits on and fires the next animator trigger.
 * CloseTablet copies filled cases into the big car, OpenBigCar prices them and starts a close
 * timer, CloseBigCar destroys what was not bought, and OpenTablet ends the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Level;
using Level.Tutorial;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeliveryManager : SceneSingleton<DeliveryManager>
{
    [Header("Кнопки")]
    [SerializeField] private Button selectBut;
    [SerializeField] private Button closeBut;
    [SerializeField] private Button deliveryBut;

    [Header("Кейс")]
    [SerializeField] private int countCase;
    [SerializeField] private Transform parentCase;
    [SerializeField] private DeliveryCase deliveryCase;
    
    [Header("индикатор доставки")]
    [SerializeField] private GameObject panelStartCar;
    [SerializeField] private float timeDelivery;
    [SerializeField] private Slider slider;
    [SerializeField] private Image filling;
    [SerializeField] private Animator animatorDelivery;
    private bool isClosePanelTablet;

    /// <summary>
    /// CalculateButtonDelivery is subscribed here only between OpenBigCar and CloseBigCar. The +=
    /// and -= must stay paired, or the handler runs more than once per invoke.
    /// </summary>
    public Action onCurrentResourceIndicator;

    private bool isOpenBigCar;
    private List<DeliveryCase> listCaseBigCar;
    
    [Header("Звуки Машины")]
    [SerializeField] private AudioData soundStartBigCar;
    
    [SerializeField] private Transform parentDeliveryCasseBigCar;
    [SerializeField] private Button butUnload;
    [SerializeField] private TextMeshProUGUI textPriceButtonUnload;
    [SerializeField] private int priceDelivery;
    private Color startColorTextButtonUnload;

    [SerializeField] private float waitingTimeFillingToCloseBigCar;
    [SerializeField] private Image fillingCloseBigCar;
    private Coroutine tempCoroutineFillingCloseBigCar;
    private bool isCloseBigCar;

    private bool isOpenPanelTablet;
    
    private List<DeliveryCase> listDeliveryCase;
    private List<ClientCloud> listClientCloud;
    

    protected override void Init()
    {
        listCaseBigCar = new List<DeliveryCase>();
        listDeliveryCase = new List<DeliveryCase>();
        listClientCloud = new List<ClientCloud>();

        if (closeBut != null)
        {
            closeBut.gameObject.SetActive(true);
            closeBut.onClick.AddListener(OnCloseDelivery);
            closeBut.gameObject.SetActive(false);
        }

        selectBut.onClick.AddListener(OnSelectButton);
        // The delivery button starts hidden, and OnSelectButton shows it.
        deliveryBut.gameObject.SetActive(true);
        deliveryBut.onClick.AddListener(OnDeliveryButton);
        deliveryBut.gameObject.SetActive(false);

        InitDeliveryCase();
        
        // Saved so that CalculateButtonDelivery can restore the price text after showing it in
        // red.
        startColorTextButtonUnload = textPriceButtonUnload.color;
    }

    public void AddSpriteToCase(Sprite sprite, DeliveryAllow deliveryAllow)
    {
        if (deliveryBut.interactable == false)
        {
            deliveryBut.interactable = true;
        }

        // Cases are filled in list order. When every case already holds a sprite, the selection is
        // not stored.
        var freeCase = listDeliveryCase.FirstOrDefault(deliveryCase => deliveryCase.ReceivedSprite == null);
        
        if (freeCase != null)
        {
            freeCase.InitCase(sprite, deliveryAllow);
        }
    }

    public void CloseTablet()
    {
        animatorDelivery.SetTrigger("OpenBigCar");
        
        listCaseBigCar.Clear();
        
        // Filled cases are copied before RemoveCase runs below, because RemoveCase clears
        // ReceivedSprite and this check would then find nothing.
        for (int i = 0; i < listDeliveryCase.Count; i++)
        {
            if (listDeliveryCase[i].ReceivedSprite != null)
            {
                var caseBigCar = Instantiate(listDeliveryCase[i], parentDeliveryCasseBigCar);
                caseBigCar.SetDeliverySprite(listDeliveryCase[i].DeliveryAllow);
                listCaseBigCar.Add(caseBigCar);
            }
        }
        
        listDeliveryCase.ForEach(deliveryCase => deliveryCase.RemoveCase());
        
        panelStartCar.SetActive(false);
        deliveryBut.gameObject.SetActive(false);
        
        
        isClosePanelTablet = true;
        
        
        if (soundStartBigCar != null)
        {
            AudioManager.Instance.PlaySound(null, soundStartBigCar);
        }
    }
    
    public void OpenBigCar()
    {
        isOpenBigCar = true;
        
        // The unload button starts disabled, and the immediate CalculateButtonDelivery call
        // enables it if the price is affordable.
        butUnload.gameObject.SetActive(true);
        butUnload.interactable = false;
        tempCoroutineFillingCloseBigCar = StartCoroutine(WaitingCloseBigCar());
        
        onCurrentResourceIndicator += CalculateButtonDelivery;
        CalculateButtonDelivery();
    }

    public void CloseBigCar()
    {
        animatorDelivery.SetTrigger("OpenTablet");
        
        isCloseBigCar = true;

        if (listCaseBigCar.Count > 0)
        {
            // After a purchase the list is already empty here, so only unbought copies reach
            // NotTaken and are destroyed.
            listCaseBigCar.ForEach(deliveryCase => deliveryCase.NotTaken());
        }
        
        butUnload.gameObject.SetActive(false);
        
        onCurrentResourceIndicator -= CalculateButtonDelivery;
    }

    public void OpenTablet()
    {
        isOpenPanelTablet = true;
    }

    private void CloseToOpenClientCloud(bool isClose)
    {
        if (isClose)
        {
            listClientCloud.Clear();
            // FindObjectsOfType returns only active objects, so the hidden clouds are remembered
            // in this list and the reopen branch re-enables that same set.
            listClientCloud.AddRange(FindObjectsOfType<ClientCloud>());
            listClientCloud.ForEach(cloud => cloud.gameObject.SetActive(false));
            
        }
        else
        {
           listClientCloud.ForEach(cloud => cloud.gameObject.SetActive(true));
        }
    }
    
    private void CalculateButtonDelivery()
    {
        priceDelivery = 0;
        
        for (int i = 0; i < listCaseBigCar.Count; i++)
        {
            // Example: two crates costing 15 and 10 give 25. With 30 money the button is enabled,
            // and with 20 it turns red and stays disabled.
            priceDelivery += listCaseBigCar[i].DeliveryAllow.GetDifferenceToCost();
        }


        // The total is the sum of each crate's shortfall cost. Every recalculation that can be
        // afforded removes the listener before adding it, so it is attached at most once.
        if (MoneyUI.Instance.AllMoneyLevel >= priceDelivery)
        {
            butUnload.interactable = true;
            textPriceButtonUnload.color = startColorTextButtonUnload;
            butUnload.onClick.RemoveListener(OnSelectAllDelivery);
            butUnload.onClick.AddListener(OnSelectAllDelivery);
            
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, 2000));
        }
        else
        {
            butUnload.interactable = false;
            textPriceButtonUnload.color = Color.red;
            butUnload.onClick.RemoveListener(OnSelectAllDelivery);
            
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, -2000));
        }

        // The f0 format prints the total with no decimals.
        textPriceButtonUnload.text = priceDelivery.ToString("f0");
    }

    private void OnSelectButton()
    {
        CloseToOpenClientCloud(true);
        SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
        DeliverySelect.Instance.Select();
        if (closeBut != null)
        {
            closeBut.gameObject.SetActive(true);
        }
        deliveryBut.gameObject.SetActive(true);
        // The delivery button stays disabled until AddSpriteToCase receives the first item.
        deliveryBut.interactable = false;
        
        EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, 25));
    }

    private void OnCloseDelivery()
    {
        CloseToOpenClientCloud(false);
        SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = false;
        DeliverySelect.Instance.CompleteSelect();
        closeBut.gameObject.SetActive(false);
        deliveryBut.gameObject.SetActive(false);
        listDeliveryCase.ForEach(deliveryCase => deliveryCase.RemoveCase());
    }
    
    private void OnDeliveryButton()
    {
        // Nothing happens while no case has been filled.
        if (listDeliveryCase.FirstOrDefault(deliveryCase => deliveryCase.ReceivedSprite != null) == null)
        {
            return;
        }
        
        CloseToOpenClientCloud(false);
        SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = false;
        DeliverySelect.Instance.CompleteSelect();
        closeBut.gameObject.SetActive(false);
        deliveryBut.interactable = false;
        panelStartCar.SetActive(true);
        StartCoroutine(Delivery());
        
        EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, 200));
    }

    private IEnumerator Delivery()
    {
        // Flags from a previous run are cleared first, otherwise the waits below would pass at
        // once.
        isClosePanelTablet = false;
        isOpenBigCar = false;
        isCloseBigCar = false;
        isOpenPanelTablet = false;

        var time = 0f;
        var indicator = 0f;
        
        slider.value = 0;
        filling.fillAmount = 0;
        
        while (time <= timeDelivery)
        {
            time += Time.deltaTime;
            // Example: with a timeDelivery of 5, the bar shows 0.5 after 2.5 s, and the loop ends
            // once time passes 5.
            indicator = time / timeDelivery;
            
            filling.fillAmount  = indicator;
            slider.value = indicator;

            yield return null;
        }
        
        animatorDelivery.SetTrigger("CloseTablet");

        // The coroutine completes only after CloseTablet, OpenBigCar, CloseBigCar and OpenTablet
        // have each set their flag, checked in that order.
        yield return new WaitUntil(() => isClosePanelTablet);
        yield return new WaitUntil(() => isOpenBigCar);
        yield return new WaitUntil(() => isCloseBigCar);
        yield return new WaitUntil(() => isOpenPanelTablet);
    }


    private IEnumerator WaitingCloseBigCar()
    {
        fillingCloseBigCar.fillAmount = 0;
        var time = 0f;
        var indicator = 0f;
        
        while (time <= waitingTimeFillingToCloseBigCar)
        {
            time += Time.deltaTime;
            indicator = time / waitingTimeFillingToCloseBigCar;
            fillingCloseBigCar.fillAmount  = indicator;

            // If CloseBigCar already ran, the timer exits without firing the trigger again.
            if (isCloseBigCar)
            {
                yield break;
            }

            yield return null;
        }
        
        // On timeout the car closes and the buy listener is removed, so a late click cannot pay.
        animatorDelivery.SetTrigger("CloseBigCar");
        butUnload.onClick.RemoveListener(OnSelectAllDelivery);
    }

    private void OnSelectAllDelivery()
    {
        // BuyDelivery receives the price negated, for example -25 for a total of 25.
        MoneyUI.Instance.BuyDelivery(priceDelivery * -1);
        // Stopping the timer keeps it from firing the CloseBigCar trigger a second time.
        StopCoroutine(tempCoroutineFillingCloseBigCar);
        animatorDelivery.SetTrigger("CloseBigCar");
        butUnload.onClick.RemoveListener(OnSelectAllDelivery);
        
        listCaseBigCar.ForEach(deliveryCase => deliveryCase.SelectDelivery());
        // Clearing here leaves the CloseBigCar step no unbought copies to destroy.
        listCaseBigCar.Clear();
        
        EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, 2001));
    }
    
    private void InitDeliveryCase()
    {
        var playerProfile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        var level = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        
        var tasty = level as TastySecretsLevelConfig;
        var tastyManual = level as LevelConfig_Manual;
        
        if (tasty != null)
        {
            // The player's persistent count of the upgrade resource indexes the upgrade table. For
            // example, a count of 2 reads entry 2, whose upgradeDo becomes the number of cases.
            // With neither config type loaded, the serialized countCase is used.
            countCase = tasty.ConfigSlots.blockDelivery.PriceCostUpgrade[(int)playerProfile.GetPersistentResourceCount(
                tasty.ConfigSlots.blockDelivery.Resource.name)].upgradeDo;   
        }
        else if (tastyManual != null)
        {
            countCase = tastyManual.ConfigSlots.blockDelivery.PriceCostUpgrade[(int)playerProfile.GetPersistentResourceCount(
                tastyManual.ConfigSlots.blockDelivery.Resource.name)].upgradeDo;
        }
        
        
        // Cases are only added here, until the list reaches countCase.
        while (listDeliveryCase.Count < countCase)
        {
            listDeliveryCase.Add(Instantiate(deliveryCase, parentCase));
        }
    }
}
