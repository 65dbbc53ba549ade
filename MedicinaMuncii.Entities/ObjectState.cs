/*
 * States an entity's tracker can hold; new trackers begin as Added.
 */
namespace MedicinaMuncii.Entities
{
    public enum ObjectState
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }
}
