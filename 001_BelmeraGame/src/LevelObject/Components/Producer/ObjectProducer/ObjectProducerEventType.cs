namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    /// <summary>
    /// StartProduce goes out when a cycle starts, UpdateProgress on each progress step and Produced
    /// right after the objects are spawned, before their Start runs. The other names are the same
    /// moments under the names the listeners use.
    /// </summary>
    public enum ObjectProducerEventType
    {
        StartProduce,
        UpdateProgress,
        Produced,
        StartProduction = StartProduce,
        StartState = StartProduce,
        UpdateProgressProduction = UpdateProgress,
        ContinueObject = UpdateProgress,
        CompleteProduction = Produced,
        CompleteState = Produced,
        Working = Produced,
        EndObject = Produced
    }
}
