/*
 * Helpers that work on any tracked entity. StartTracking only enables recording. MarkAsUnchanged
 * also sets Unchanged, which raises ObjectStateChanging. AcceptChanges additionally clears the
 * recorded originals and collection logs.
 */
namespace MedicinaMuncii.Entities
{
    public static class ObjectWithChangeTrackerExtensions
    {
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        public static void MarkAsUnchanged(this IObjectWithChangeTracker trackingItem)
        {
            // Tracking is enabled first, so the object is already tracked when the Unchanged state
            // is stored.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Unchanged;
        }

        public static void AcceptChanges(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.AcceptChanges();
        }
    }
}
