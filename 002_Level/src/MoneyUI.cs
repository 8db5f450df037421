/*
 * Keeps a running money total and shows it in a text field. Each change goes through
 * AnimationTextMoney, which adds the amount to the total at once and then counts the text toward
 * the new total over a few frames. With a money resource assigned, the total starts from the
 * profile's stored count and upgrades write it back. Without one, it starts at zero and each new
 * total goes to the money goal.
 */
using System.Collections;
using DG.Tweening;
using Profile;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class MoneyUI : SceneSingleton<MoneyUI>
{
    [SerializeField] private TextMeshProUGUI textMoney;
    [SerializeField] private Resource resourceMoney;

    /// <summary>
    /// Moves to the new total as soon as a change is requested, ahead of the text animation.
    /// </summary>
    private int allMoneyLevel;

    public int AllMoneyLevel => allMoneyLevel;

    private TastySecretsPlayerProfile profile;

    protected override void Init()
    {
        if (resourceMoney != null)
        {
            profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
            SetMoneyText((int)profile.GetPersistentResourceCount(resourceMoney.name));
        }
        else
        {
            SetMoneyText(allMoneyLevel);
        }
    }


    public void AddMoneyTutor3()
    {
        profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        // The stored count and the shown total both grow by 120, which keeps them in step.
        profile.SavePersistentResourceCount(resourceMoney.name, profile.GetPersistentResourceCount(resourceMoney.name) + 120);
        SetMoneyText(120);
        ProfileManager.Instance.SaveActiveProfile();
    }

    public void SetMoneyText(int countMoney)
    {
        StartCoroutine(AnimationTextMoney(false, countMoney));
        if (FindObjectOfType<DeliveryManager>() != null)
        {
            DeliveryManager.Instance.onCurrentResourceIndicator?.Invoke();
        }
    }

    public void BuyDelivery(int price)
    {
        StartCoroutine(AnimationTextMoney(false, price));
    }

    /// <summary>
    /// The price is added as given, so the total falls only for a negative price; this is the only
    /// path that saves the total to the profile.
    /// </summary>
    public void BuyUpgrade(int price)
    {
        StartCoroutine(AnimationTextMoney(true, price));
    }

    private IEnumerator AnimationTextMoney(bool isUpgrade, int countMoney)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(textMoney.transform.DOScale(1.75f, 0.2f));
        sequence.Append(textMoney.transform.DOScale(1, 0.2f));

        float time = 0;
        var startMoney = allMoneyLevel;
        var endMoney = allMoneyLevel + countMoney;
        // Set before the animation runs, so overlapping calls each start from the total left by
        // the previous call.
        allMoneyLevel = endMoney;
        float currentMoney = 0;

        var color = startMoney <= endMoney ? Color.green : Color.red;
        textMoney.color = color;

        while (time <= 0.05f)
        {
            time += Time.deltaTime;
            // Lerp clamps at 1, so the frame where time passes 0.05 shows exactly endMoney.
            currentMoney = Mathf.Lerp(startMoney, endMoney, time / 0.05f);
            textMoney.text = currentMoney.ToString("f0");
            yield return null;
        }

        textMoney.color = Color.white;

        if (resourceMoney == null)
        {
            GoalManager.Instance.onCurrentValueMoneyGoal?.Invoke(allMoneyLevel);
        }
        
        if (isUpgrade)
        {
            profile.SavePersistentResourceCount(resourceMoney.name, allMoneyLevel);
            ProfileManager.Instance.SaveActiveProfile();
        }
    }

    void Update()
    {
        if (!Cheat.Instance.IsEnableCheat)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
            profile.SavePersistentResourceCount(resourceMoney.name, 100);
            // Adding the difference makes the total land on 100: with 340 shown, -240 is added and
            // the text flashes red.
            SetMoneyText((int)profile.GetPersistentResourceCount(resourceMoney.name) - allMoneyLevel);
            ProfileManager.Instance.SaveActiveProfile();
        }
    }
}
