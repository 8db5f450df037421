/*
 * Keeps a running total of served dishes and passes it to the goal manager's dishes event,
 * starting from zero when the scene initialises.
 */
using Level;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class DishesUI : SceneSingleton<DishesUI>
{
    private int countDishes;
    
    
    
   
    protected override void Init()
    {
        SceneSingleton<GoalManager>.Instance.onCurrentValueDishesGoal?.Invoke(0);
    }

    public void SetDishes(int countDishes)
    {
        // The argument is an amount to add, not a new total.
        this.countDishes += countDishes;
        SceneSingleton<GoalManager>.Instance.onCurrentValueDishesGoal?.Invoke(this.countDishes);
    }
}
