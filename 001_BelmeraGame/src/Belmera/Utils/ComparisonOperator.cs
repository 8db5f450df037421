namespace Belmera.Utils
{
    /// <summary>
    /// Operator of a ValueComparer: how the checked value relates to the configured one.
    /// </summary>
    public enum ComparisonOperator
    {
        Equal,
        NotEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual
    }
}
