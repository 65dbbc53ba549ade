/*
 * Insult is an entity with a key and a name that owns the CompanyInsult links that point at it.
 * Its companyinsults handler keeps each link's insult reference in step with membership. Adding
 * link L triggers L.insult = this, and CompanyInsult.Fixupinsult then finds L already in the list,
 * skips a second Add, and copies the ID into InsultID. In the other direction, assigning L.insult
 * adds L here, and the handler's reassignment of the same object stops at L's identity check.
 * Scalar changes mark the entity Modified unless it is Added or Deleted, and a move to Deleted
 * empties the collection.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(CompanyInsult))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Insult: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Primary key. It is locked once the entity is tracked and not in the Added state; an
        /// attempt to change it then throws.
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
        /// Names with equal text count as no change.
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
        /// This flag is set only while deserialization is in progress. While it is set, the link
        /// fixup does nothing.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties
        /// <summary>
        /// The collection is created on first read with Fixupcompanyinsults attached.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<CompanyInsult> companyinsults
        {
            get
            {
                if (_companyinsults == null)
                {
                    _companyinsults = new TrackableCollection<CompanyInsult>();
                    _companyinsults.CollectionChanged += Fixupcompanyinsults;
                }
                return _companyinsults;
            }
            set
            {
                if (!ReferenceEquals(_companyinsults, value))
                {
                    // The collection can be swapped only when tracking is off. Items in the
                    // incoming collection do not get their insult reference updated.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    
                    if (_companyinsults != null)
                    {
                        _companyinsults.CollectionChanged -= Fixupcompanyinsults;
                    }
                    _companyinsults = value;
                    if (_companyinsults != null)
                    {
                        _companyinsults.CollectionChanged += Fixupcompanyinsults;
                    }
                    OnNavigationPropertyChanged("companyinsults");
                }
            }
        }
        private TrackableCollection<CompanyInsult> _companyinsults;

        /// <summary>
        /// A scalar change sets Modified unless the state is Added or Deleted. PropertyChanged is
        /// then raised.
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
        /// The tracker is built on first use and wired to HandleObjectStateChanging. Setting a new
        /// tracker rewires that handler.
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
        /// A move to Deleted clears companyinsults.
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
        /// Tracking is switched on at the end of deserialization.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            companyinsults.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// New links are pointed at this insult. When this insult is tracked, each link is brought
        /// under tracking and the addition is recorded under companyinsults. Assigning item.insult
        /// runs CompanyInsult's fixup, which is what updates the link's InsultID.
        /// </summary>
        private void Fixupcompanyinsults(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (CompanyInsult item in e.NewItems)
                {
                    item.insult = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("companyinsults", item);
                    }
                }
            }
    
            // A removed link loses its insult reference only while that reference is still this
            // object. Nulling it leaves the link's InsultID unchanged, because the key copy in
            // Fixupinsult runs only for a non-null insult. The removal is recorded whenever this
            // insult is tracked.
            if (e.OldItems != null)
            {
                foreach (CompanyInsult item in e.OldItems)
                {
                    if (ReferenceEquals(item.insult, this))
                    {
                        item.insult = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("companyinsults", item);
                    }
                }
            }
        }

        #endregion
    }
}
