namespace Belmera.Game.LevelObject.Components.Producer
{
    /// <summary>
    /// OneTimeProducing stops after the first output; ContinuousProducing starts again once its
    /// products are gone; ContinuousProducingWithoutWaitGathering starts again at once.
    /// </summary>
    public enum BaseProducerComponentStateType
    {
        OneTimeProducing,
        ContinuousProducing,
        ContinuousProducingWithoutWaitGathering
    }
}
