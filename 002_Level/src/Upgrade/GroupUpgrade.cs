namespace Upgrade
{
    /// <summary>
    /// The kind of restaurant upgrade a block raises.
    /// </summary>
    public enum GroupUpgrade
    {
        price,
        capacity,
        speed,
        slots,
        scott
    }
}
