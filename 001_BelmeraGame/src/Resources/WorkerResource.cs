namespace Belmera.Game.Resources
{
    /// <summary>
    /// A kind of worker. A task cost of this resource names the worker that does the task; it is
    /// never charged.
    /// </summary>
    public class WorkerResource : Resource
    {
    }
}
