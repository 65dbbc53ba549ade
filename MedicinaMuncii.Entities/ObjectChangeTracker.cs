/*
 * Holds one entity's change record: its state, the first original value of each changed property,
 * and the net objects added to or removed from each collection property. Setting State raises
 * ObjectStateChanging before the value is stored, which is how entities clear their references on
 * deletion. AcceptChanges resets the state to Unchanged and empties all three logs. A new tracker
 * starts in Added with ChangeTrackingEnabled false.
 */
using System;
using System.Collections.Generic;

namespace MedicinaMuncii.Entities
{
    public class ObjectChangeTracker
    {
        /// <summary>
        /// The default is Added, so an entity built in code counts as new until it is marked
        /// otherwise.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
        private Dictionary<string, object> _originalValues = new Dictionary<string, object>();
        private Dictionary<string, List<object>> _objectsAddedToCollections = new Dictionary<string, List<object>>();
        private Dictionary<string, List<object>> _objectsRemovedFromCollections = new Dictionary<string, List<object>>();

        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        /// <summary>
        /// False until turned on. Within this class it only gates RecordOriginalValue; entities
        /// also read it to lock their keys.
        /// </summary>
        public bool ChangeTrackingEnabled { get; set; }

        public ObjectState State
        {
            get { return _objectState; }
            set
            {
                // Raised even when the value equals the current state, and always before the field
                // is written.
                if (ObjectStateChanging != null)
                {
                    ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = value });
                }
                _objectState = value;
            }
        }

        public Dictionary<string, object> OriginalValues
        {
            get { return _originalValues; }
        }

        public Dictionary<string, List<object>> ObjectsAddedToCollectionProperties
        {
            get { return _objectsAddedToCollections; }
        }

        public Dictionary<string, List<object>> ObjectsRemovedFromCollectionProperties
        {
            get { return _objectsRemovedFromCollections; }
        }

        public void AcceptChanges()
        {
            // State is set first, so handlers see the move to Unchanged while the old logs still
            // exist.
            State = ObjectState.Unchanged;
            _originalValues.Clear();
            _objectsAddedToCollections.Clear();
            _objectsRemovedFromCollections.Clear();
        }

        // Only the first value since the last AcceptChanges is kept, and none for a new object.
        internal void RecordOriginalValue(string propertyName, object value)
        {
            if (ChangeTrackingEnabled && _objectState != ObjectState.Added && !_originalValues.ContainsKey(propertyName))
            {
                _originalValues[propertyName] = value;
            }
        }

        // An object removed and added back cancels out, as does one added and removed again.
        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            // Example: removing X and then adding X finds X in the removal list, drops it there
            // and records nothing.
            if (!Forget(_objectsRemovedFromCollections, propertyName, value))
            {
                Record(_objectsAddedToCollections, propertyName, value);
            }
        }

        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (!Forget(_objectsAddedToCollections, propertyName, value))
            {
                Record(_objectsRemovedFromCollections, propertyName, value);
            }
        }

        private static void Record(Dictionary<string, List<object>> objects, string propertyName, object value)
        {
            // Lists are made on demand and never hold the same object twice.
            if (!objects.ContainsKey(propertyName))
            {
                objects[propertyName] = new List<object>();
            }
            if (!objects[propertyName].Contains(value))
            {
                objects[propertyName].Add(value);
            }
        }

        private static bool Forget(Dictionary<string, List<object>> objects, string propertyName, object value)
        {
            List<object> list;
            // Returns false when the property has no list or the object is not in it, which tells
            // the caller to record the change instead.
            if (!objects.TryGetValue(propertyName, out list) || !list.Remove(value))
            {
                return false;
            }
            // An emptied list is removed, so a key is present only while changes are pending for
            // that property.
            if (list.Count == 0)
            {
                objects.Remove(propertyName);
            }
            return true;
        }
    }
}
