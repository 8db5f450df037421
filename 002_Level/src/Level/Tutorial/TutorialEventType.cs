/*
 * Tutorial event subtypes, one for showing and one for hiding.
 */
namespace Level.Tutorial
{
    public enum TutorialEventType
    {
        Show,
        Hide
    }
}
