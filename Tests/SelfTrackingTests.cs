/*
 * Checks the self-tracking entities in memory, with no database. It covers how scalar changes move
 * the state, that a tracked key cannot change, how reference and foreign-key changes fix up both
 * sides, what marking an entity Deleted does to its navigation properties, and how added and
 * removed collection items are recorded and then cleared by AcceptChanges.
 */
using MedicinaMuncii.Entities;
using Xunit;

namespace MedicinaMuncii.Tests
{
    public class SelfTrackingTests
    {
        [Fact]
        public void ScalarChangeMarksUnchangedModifiedButLeavesAddedAlone()
        {
            var loaded = new Insult { ID = 3, Name = "Zgomot" };
            // MarkAsUnchanged starts tracking; changes made before it are not recorded.
            loaded.MarkAsUnchanged();
            loaded.Name = "Vibratii";
            Assert.Equal(ObjectState.Modified, loaded.ChangeTracker.State);

            var added = new Insult();
            // Once tracking starts, a new entity stays Added even after scalar edits, so it is
            // still inserted rather than updated.
            added.StartTracking();
            added.Name = "Praf";
            Assert.Equal(ObjectState.Added, added.ChangeTracker.State);
        }

        [Fact]
        public void KeyOfTrackedUnchangedEntityCannotChange()
        {
            var insult = new Insult { ID = 3 };
            insult.MarkAsUnchanged();
            // Only the tracked Unchanged case is shown to throw; assigning ID before tracking
            // starts is allowed (see the initializers).
            Assert.Throws<System.InvalidOperationException>(() => insult.ID = 4);
        }

        [Fact]
        public void SettingReferenceFixesForeignKeyAndBothCollections()
        {
            var first = new Company { ID = 1 };
            var second = new Company { ID = 2 };
            var row = new CompanyInsult();

            row.company = first;
            Assert.Equal(1, row.CompanyID);
            Assert.Contains(row, first.companyinsults);

            // Moving the reference updates the foreign key and takes the row out of the old
            // company's collection.
            row.company = second;
            Assert.Equal(2, row.CompanyID);
            Assert.DoesNotContain(row, first.companyinsults);
            Assert.Contains(row, second.companyinsults);

            // A foreign key that differs from the current reference drops that reference. It does
            // not reattach first, even though first.ID is 1.
            row.CompanyID = 1;
            Assert.Null(row.company);
        }

        [Fact]
        public void MarkingDeletedClearsNavigationProperties()
        {
            var insult = new Insult { ID = 5 };
            var company = new Company { ID = 1 };
            var row = new CompanyInsult { insult = insult, company = company };

            // Only the deleted side is cleared: its collection empties and the row loses that
            // reference, while its other reference stays.
            insult.ChangeTracker.State = ObjectState.Deleted;

            Assert.Empty(insult.companyinsults);
            Assert.Null(row.insult);
            Assert.Same(company, row.company);
        }

        [Fact]
        public void TrackedChangesAreRecordedAndAcceptChangesResetsThem()
        {
            var company = new Company { ID = 1 };
            company.MarkAsUnchanged();
            var kept = new CompanyInsult { ID = 7, InsultID = 2 };
            var added = new CompanyInsult { InsultID = 3 };
            company.companyinsults.Add(kept);
            // Clears the recorded add of kept made while setting up, so only the changes after
            // this line are recorded.
            company.ChangeTracker.AcceptChanges();

            company.companyinsults.Add(added);
            company.companyinsults.Remove(kept);
            company.Name = "Alfa";

            Assert.Equal(ObjectState.Modified, company.ChangeTracker.State);
            // Added and removed items are recorded separately, keyed by the collection property's
            // name.
            Assert.Equal(new object[] { added }, company.ChangeTracker.ObjectsAddedToCollectionProperties["companyinsults"]);
            Assert.Equal(new object[] { kept }, company.ChangeTracker.ObjectsRemovedFromCollectionProperties["companyinsults"]);

            company.AcceptChanges();

            Assert.Equal(ObjectState.Unchanged, company.ChangeTracker.State);
            Assert.Empty(company.ChangeTracker.ObjectsAddedToCollectionProperties);
            Assert.Empty(company.ChangeTracker.ObjectsRemovedFromCollectionProperties);
        }
    }
}
