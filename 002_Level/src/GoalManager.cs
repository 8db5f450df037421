/*
 * Sets up the level's goal from the active level config and forwards progress to the star
 * indicator. Init picks the generated or the manual config. SetGoalToConfig then prices every
 * resource from the player's upgrade levels, lets each CheckConfig see the level's resources, and
 * subscribes the progress event for the configured goal. For generated configs only, it also
 * derives client and dish counts and pushes them to the client, dish and client-UI singletons.
 * Other scripts raise the three public events, and GoalPanel ends the level by choosing the win or
 * lose panel and pausing.
 */
using System;
using System.Collections.Generic;
using Level;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using Belmera.Game.Resources;
using Belmera.Game.Level;
using UnityEngine;

public class GoalManager : SceneSingleton<GoalManager>
{
    #region Fields
    /// <summary>
    /// Public progress events; this class adds a handler only to the one matching the config's
    /// goal.
    /// </summary>
    public Action<float> onCurrentValueMoneyGoal;
    public Action<float> onCurrentValueWaitTimeGoal;
    public Action<int> onCurrentValueDishesGoal;

    [Header("Панель Победы")]
    [SerializeField] private GoalPanel panelGoal;
    [Header("Панель Проигрыша")] 
    [SerializeField] private GoalPanel panelLose;
    /// <summary>
    /// Goal values are stored for the chosen goal only, and money is lowered to 80 percent when
    /// clients are generated.
    /// </summary>
    [SerializeField] private float money;
    [SerializeField] private float waitTime;
    [SerializeField] private int dishes;
    private TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;
   

    #endregion

    #region UnityMethods

   
    protected override void Init()
    {
        // In a scene containing an object named UpgradeManager, goal setup is skipped entirely,
        // leaving both configs null and no events subscribed.
        if (GameObject.Find("UpgradeManager"))
        {
            return;
        }
        Belmera.Game.Level.LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = levelConfig as TastySecretsLevelConfig;
        configManual = levelConfig as LevelConfig_Manual;
        
        // The last element of each goal array is passed in, the same value GoalIndicator treats as
        // its maximum, and isManual is true exactly for the manual config.
        if (config != null)
        {
            SetGoalToConfig(config.Money[config.Money.Length - 1], config.LevelwaitTime[config.LevelwaitTime.Length - 1], config.Dishes[config.Dishes.Length - 1], false);
        }else if (configManual != null)
        {
            SetGoalToConfig(configManual.Money[configManual.Money.Length - 1], configManual.LevelwaitTime[configManual.LevelwaitTime.Length - 1], configManual.Dishes[configManual.Dishes.Length - 1], true);
        }
    }
    #endregion

    #region GoalPanel

    public void GoalPanel()
    {
        // One star is the pass mark; with none earned, the lose panel is shown instead.
        if (SceneSingleton<GoalIndicator>.Instance.GetCountStar() >= 1)
        {
            panelGoal.Show();
        }
        else
        {
            panelLose.Show();
        }
        // Pausing comes after either panel, so the level stops in both outcomes.
        SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
    }

    #endregion

    #region Methods

    private void SetGoalToConfig(float money,float waitTime, int dishes,bool isManual)
    {
        // Prices must be written before the counts below are generated, because CalculateMoney
        // reads ResourceCost.
        CalculatePriceResource();
        
        List<Resource> tempResource = new List<Resource>();
        // The resources of all groups are flattened into one list, used both for CheckConfig and
        // as the pool of dishes.
        List<ResourceBelongsToGroup> listResource = config != null ? config.LisResourceLevel : configManual.LisResourceLevel;
        for (int i = 0; i < listResource.Count; i++)
        {
            tempResource.AddRange(listResource[i].LisResourceLevelGroup);
        }
        CheckConfig[] checkConfig = FindObjectsOfType<CheckConfig>();
        foreach (CheckConfig check in checkConfig)
        {
            check.CheckGameObject(tempResource);
        }
        
        // Since isManual is true only for the manual config, the Calculate methods run only in
        // this branch; the manual branch just stores the goal value and subscribes.
        if (config != null)
        {
            switch (config.goal)
            {
                case Goal.money:
                    this.money = money;
                    onCurrentValueMoneyGoal += OnCurrenValueMoneyGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateMoney(tempResource);
                    break;
                case Goal.levelWaitTime:
                    this.waitTime = waitTime;
                    onCurrentValueWaitTimeGoal += OnCurrentValueWaitTimeGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateWaitTime(tempResource);
                    break;
                case Goal.dishes:
                    this.dishes = dishes;
                    onCurrentValueDishesGoal += OnCurrentValueDishesGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateDishes(tempResource);
                    break;
            }
        }
        else if (configManual != null)
        {
            switch (configManual.goal)
            {
                case Goal.money:
                    this.money = money;
                    onCurrentValueMoneyGoal += OnCurrenValueMoneyGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateMoney(tempResource);
                    break;
                case Goal.levelWaitTime:
                    this.waitTime = waitTime;
                    onCurrentValueWaitTimeGoal += OnCurrentValueWaitTimeGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateWaitTime(tempResource);
                    break;
                case Goal.dishes:
                    this.dishes = dishes;
                    onCurrentValueDishesGoal += OnCurrentValueDishesGoal;
                    if (isManual)
                    {
                        break;
                    }
                    CalculateDishes(tempResource);
                    break;
            }
        }

        // For a manual level, the client count equals the number of entries in the config's order
        // list.
        if (isManual)
        {
            SceneSingleton<ClientManager>.Instance.CountClientLevel = configManual.ListOrderConfig.Count;
            SceneSingleton<ClientUI>.Instance.CountClient = configManual.ListOrderConfig.Count;
        }
        
    }

    /// <summary>
    /// Writes a cost, by group, into each resource's entry for the current restaurant. Each block's
    /// cost is its PriceCostUpgrade entry, indexed by the player's stored count of that block's
    /// resource. The additive, topping and freezer groups add their upgrade price to their base
    /// group's cost: a meal cost of 10 and an additive upgrade value of 4 price every additive at
    /// 14.
    /// </summary>
    private void CalculatePriceResource()
    {
        TastySecretsPriceConfig priceConfig = config != null ? config.MoneyResource : configManual.MoneyResource;
        List<ResourceBelongsToGroup> listResourceGroup = config != null ? config.LisResourceLevel : configManual.LisResourceLevel;
        int numberRestaurant = config != null ? config.NumberRestaurant : configManual.NumberRestaurant;
        
        // The stored count is cast to an int and used directly as an array index.
        TastySecretsPlayerProfile activeProfile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        int mealCost = priceConfig.blockMeal.PriceCostUpgrade[
            (int)activeProfile.GetPersistentResourceCount
                (priceConfig.blockMeal.Resource.name)].upgradeDo;
        int mealAdditiveCost = priceConfig.blockMealAdditive.PriceCostUpgrade[
                      (int)activeProfile.GetPersistentResourceCount
                          (priceConfig.blockMealAdditive.Resource.name)].upgradeDo + mealCost;
        int dishCost = priceConfig.blockDish.PriceCostUpgrade[
            (int)activeProfile.GetPersistentResourceCount
                (priceConfig.blockDish.Resource.name)].upgradeDo;
        int dessertCost = priceConfig.blockDessert.PriceCostUpgrade[
            (int)activeProfile.GetPersistentResourceCount
                (priceConfig.blockDessert.Resource.name)].upgradeDo;
        int dessertToppingCost =priceConfig.blockDessertTopping.PriceCostUpgrade[
                      (int)activeProfile.GetPersistentResourceCount
                          (priceConfig.blockDessertTopping.Resource.name)].upgradeDo + dessertCost;
        int drinkCost = priceConfig.blockDrink.PriceCostUpgrade[
            (int)activeProfile.GetPersistentResourceCount
                (priceConfig.blockDrink.Resource.name)].upgradeDo;
        int drinkFreezerCost = priceConfig.blockDrinkFreezer.PriceCostUpgrade[
                      (int)activeProfile.GetPersistentResourceCount
                          (priceConfig.blockDrinkFreezer.Resource.name)].upgradeDo + drinkCost;
        for (int i = 0; i < listResourceGroup.Count; i++)
        {
            Group group = listResourceGroup[i].gropResource;
            switch (group)
            {
                case Group.meal:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        // Every resource in the group gets the same cost, overwriting any value
                        // already in the config's entry for this restaurant.
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = mealCost;
                    }
                    break;
                case Group.mealAdditive:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = mealAdditiveCost;
                    }
                    break;
                case Group.dish:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = dishCost;
                    }
                    break;
                case Group.dessert:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = dessertCost;
                    }
                    break;
                case Group.dessertTopping:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = dessertToppingCost;
                    }
                    break;
                case Group.drink:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = drinkCost;
                    }
                    break;
                case Group.drinkFreezer:
                    for (int j = 0; j < listResourceGroup[i].LisResourceLevelGroup.Count; j++)
                    {
                        listResourceGroup[i].LisResourceLevelGroup[j].Worlds[numberRestaurant].ResourceCost = drinkFreezerCost;
                    }
                    break;
            }
        }
    }

    private void OnCurrenValueMoneyGoal(float value)
    {
            // The money total is truncated to a whole number before it reaches the indicator.
            SceneSingleton<GoalIndicator>.Instance.CurrentIndicator((int)value);
    }

    private void OnCurrentValueWaitTimeGoal(float waitTime)
    {
          SceneSingleton<GoalIndicator>.Instance.CurrentIndicator(waitTime);
    }

    private void OnCurrentValueDishesGoal(int dishes)
    {
        SceneSingleton<GoalIndicator>.Instance.CurrentIndicator(dishes);
    }

    /// <summary>
    /// Draws random resources, repeats allowed, until their summed cost passes 80 percent of the
    /// money target. For example, a target of 100 becomes 80, and drawing stops at the first draw
    /// that pushes the sum above 80. The number of draws becomes the dish count, and the drawn list
    /// becomes the dish pool.
    /// </summary>
    private void CalculateMoney(List<Resource> resourceLevel)
    {
        
        List<Resource> drawnDishes = new List<Resource>();
        int drawnCost = 0;
        // The reduction is stored back into the money field, so the goal value kept on this object
        // is the reduced one too.
        money *= 0.8f;
        while (drawnCost <= money)
        {
            drawnDishes.Add(resourceLevel[UnityEngine.Random.Range(0, resourceLevel.Count)]);
            drawnCost += drawnDishes[drawnDishes.Count - 1].Worlds[config.NumberRestaurant].ResourceCost;
        }
        // Clients equal dishes divided by Hunger, rounded up.
        int countClient = (int)Math.Ceiling(drawnDishes.Count / config.Hunger);
        SetCalculate(countClient, drawnDishes.Count, drawnDishes);
    }
    /// <summary>
    /// Clients equal the wait target divided by Wait times WaitProportion, rounded up; each client
    /// then gets up to Hunger dishes.
    /// </summary>
    private void CalculateWaitTime(List<Resource> resourceLevel)
    {
        // With a final wait target of 300, Wait of 20 and WaitProportion of 1.5, 300/30 gives 10
        // clients, and a Hunger of 2 gives 20 dishes drawn from the full resource list.
        int countClient = (int)Math.Ceiling(config.LevelwaitTime[config.LevelwaitTime.Length - 1]
                                    / (config.Wait * config.WaitProportion));
        
        int countDishMax = (int)Math.Ceiling(countClient * config.Hunger);
        SetCalculate(countClient, countDishMax, resourceLevel);
    }

    private void CalculateDishes(List<Resource> resourceLevel)
    {
        // The dish count is the final target plus a random extra of up to 15 percent, rounded up,
        // so a target of 20 gives between 20 and 23.
        int countDish =  config.Dishes[config.Dishes.Length - 1] +
                          Mathf.CeilToInt(UnityEngine.Random.Range(0, config.Dishes[config.Dishes.Length - 1] * 0.15f));
        int countClient = Mathf.CeilToInt(countDish / config.Hunger);

        SetCalculate(countClient, countDish, resourceLevel);
    }
    
    /// <summary>
    /// Pushes the generated counts and the dish pool into the client and dish managers and shows
    /// the client count; the client UI's setter refreshes its text right away.
    /// </summary>
    private void SetCalculate(int tempCountClientLevel, int tempDishes, List<Resource> listresource)
    {
        SceneSingleton<ClientManager>.Instance.CountClientLevel = tempCountClientLevel;
        SceneSingleton<DisherManager>.Instance.CountDisher = tempDishes;
        SceneSingleton<DisherManager>.Instance.ListResourceLevel = listresource;
        
        SceneSingleton<ClientUI>.Instance.CountClient = tempCountClientLevel;
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removing a handler that was never added leaves a delegate unchanged, so all three are
        // removed whatever the goal was.
        onCurrentValueMoneyGoal -= OnCurrenValueMoneyGoal;
        onCurrentValueWaitTimeGoal -= OnCurrentValueWaitTimeGoal;
        onCurrentValueDishesGoal -= OnCurrentValueDishesGoal;
        
    }
    

    #endregion
}
