namespace Level
{
    /// <summary>
    /// Station and character groups; the first seven follow the labels of the level config's
    /// per-group arrays.
    /// </summary>
    public enum Group
    {
        meal,
        mealAdditive,
        dish,
        dessert,
        dessertTopping,
        drink,
        drinkFreezer,
        ashley,
        scott,
        delivery,
        stock,
        plate,
        scottDishes
    }
}
