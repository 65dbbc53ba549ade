/*
 * Copies the current foreign key values of every navigation property of an entity attached to the
 * ObjectContext into that entity's own change tracker as original values. An entity the context is
 * not tracking is left untouched.
 */
using System.Data.Metadata.Edm;
using System.Data.Objects;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.DAL.Implementation.EF
{
    public static class ObjectContextExtensions
    {
        // Keeps the foreign key values an entity was loaded with as its original values.
        public static void StoreReferenceKeyValues(this ObjectContext context, IObjectWithChangeTracker entity)
        {
            ObjectStateEntry entry;
            if (!context.ObjectStateManager.TryGetObjectStateEntry(entity, out entry))
            {
                return;
            }
            foreach (NavigationProperty navigationProperty in ((EntityType)entry.EntitySet.ElementType).NavigationProperties)
            {
                foreach (EdmProperty property in navigationProperty.GetDependentProperties())
                {
                    // Entries are keyed by property name and overwritten, so a second call
                    // replaces earlier values with the current ones.
                    entity.ChangeTracker.OriginalValues[property.Name] = entry.CurrentValues[property.Name];
                }
            }
        }
    }
}
