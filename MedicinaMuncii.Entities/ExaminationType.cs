/*
 * ExaminationType is an entity with a key and a name. It owns a collection of Examination objects,
 * and a collection-change handler keeps each item's examinationtype reference pointing back at
 * this owner. When an item is added, the handler sets its back-reference, starts tracking on it if
 * this owner is tracked, and records the addition. When an item is removed, the handler clears its
 * back-reference only if it still points here, and records the removal. Scalar changes mark the
 * entity Modified unless it is Added or Deleted, and a move to Deleted empties the collection.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Examination))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class ExaminationType: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Primary key. It can change only while tracking is off or the entity is Added; otherwise
        /// the setter throws and the value is kept.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'ID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _iD = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        private int _iD;
    
        /// <summary>
        /// Strings are compared by value here, so assigning identical text raises no event and
        /// leaves the state unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// This flag is true only between the deserialization callbacks, and it suppresses the
        /// collection fixup.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties
        /// <summary>
        /// The collection is created on first read with the fixup handler already attached, so
        /// items added to it always go through Fixupexaminations.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Examination> examinations
        {
            get
            {
                if (_examinations == null)
                {
                    _examinations = new TrackableCollection<Examination>();
                    _examinations.CollectionChanged += Fixupexaminations;
                }
                return _examinations;
            }
            set
            {
                if (!ReferenceEquals(_examinations, value))
                {
                    // The collection can be replaced only while tracking is off. The old
                    // collection is unhooked and the new one hooked, but items already in the new
                    // collection get no fixup and no recorded addition.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_examinations != null)
                    {
                        _examinations.CollectionChanged -= Fixupexaminations;
                    }
                    _examinations = value;
                    if (_examinations != null)
                    {
                        _examinations.CollectionChanged += Fixupexaminations;
                    }
                    OnNavigationPropertyChanged("examinations");
                }
            }
        }
        private TrackableCollection<Examination> _examinations;

        /// <summary>
        /// Scalar changes move the entity to Modified, except that Added and Deleted are kept.
        /// Subscribers are notified afterwards.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion
        
        #region ChangeTracking
        
        /// <summary>
        /// The tracker is created lazily and subscribed to ObjectStateChanging. A replacement
        /// tracker takes over that subscription.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null) 
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Entering the Deleted state empties examinations.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing
        {
            get { return _isDeserializing; }
            private set { _isDeserializing = value; }
        }
        
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Every deserialized instance leaves this callback with tracking enabled.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            examinations.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This handler runs for each change to examinations and is skipped while deserializing.
        /// Added items get their back-reference set to this owner. If this owner is tracked, each
        /// added item has tracking started on it when needed, and the addition is recorded under
        /// the name examinations.
        /// </summary>
        private void Fixupexaminations(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Examination item in e.NewItems)
                {
                    item.examinationtype = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("examinations", item);
                    }
                }
            }
    
            // A removed item is detached only if its reference still names this owner. An item
            // that already points at another owner is left alone. The removal is recorded whenever
            // this owner is tracked.
            if (e.OldItems != null)
            {
                foreach (Examination item in e.OldItems)
                {
                    if (ReferenceEquals(item.examinationtype, this))
                    {
                        item.examinationtype = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("examinations", item);
                    }
                }
            }
        }

        #endregion
    }
}
