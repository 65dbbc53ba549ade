/*
 * Lets shared code reach any entity's ObjectChangeTracker without knowing its concrete type.
 */
namespace MedicinaMuncii.Entities
{
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }
}
