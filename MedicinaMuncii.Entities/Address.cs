/*
 * Address is a serializable, self-tracking entity. Every primitive setter ignores a value equal to
 * the current one. Any other value raises PropertyChanged and, through OnPropertyChanged, sets the
 * lazily created ObjectChangeTracker to Modified unless the object is Added or Deleted. The
 * companies collection is kept in step with each Company's address reference by Fixupcompanies,
 * which runs on every collection change, points added companies back here, starts their tracking
 * and records the change. While the data-contract serializer fills the object, IsDeserializing
 * makes that handler do nothing, and tracking is switched on once reading ends.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Company))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Address: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// As with every string property here, assigning the current text again is ignored, so it
        /// neither raises PropertyChanged nor marks the entity Modified.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string City
        {
            get { return _city; }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged("City");
                }
            }
        }
        private string _city;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Country
        {
            get { return _country; }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged("Country");
                }
            }
        }
        private string _country;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        private string _email;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Fax
        {
            get { return _fax; }
            set
            {
                if (_fax != value)
                {
                    _fax = value;
                    OnPropertyChanged("Fax");
                }
            }
        }
        private string _fax;
    
        /// <summary>
        /// Key property: once tracking is on, it may only change while the state is Added, and in
        /// any other state the setter throws before storing the value.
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
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Number
        {
            get { return _number; }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }
        private string _number;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }
        private string _phone;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Street
        {
            get { return _street; }
            set
            {
                if (_street != value)
                {
                    _street = value;
                    OnPropertyChanged("Street");
                }
            }
        }
        private string _street;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                if (_zipCode != value)
                {
                    _zipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }
        private string _zipCode;
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event; it is null while
        /// nobody listens, which both raise methods check.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Null until ChangeTracker is first read or assigned.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Reading never returns null: the first read creates the collection and hooks
        /// Fixupcompanies, so every add or remove keeps Company.address consistent.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Company> companies
        {
            get
            {
                if (_companies == null)
                {
                    _companies = new TrackableCollection<Company>();
                    _companies.CollectionChanged += Fixupcompanies;
                }
                return _companies;
            }
            set
            {
                if (!ReferenceEquals(_companies, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off; with
                    // tracking on it throws, and callers must add or remove items instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_companies != null)
                    {
                        // Unhooked so that later edits to the old collection no longer change any
                        // company's address.
                        _companies.CollectionChanged -= Fixupcompanies;
                    }
                    _companies = value;
                    if (_companies != null)
                    {
                        _companies.CollectionChanged += Fixupcompanies;
                    }
                    OnNavigationPropertyChanged("companies");
                }
            }
        }
        private TrackableCollection<Company> _companies;

        /// <summary>
        /// Added and Deleted are kept so a new object edited before saving stays new and a deleted
        /// one stays deleted; every other state becomes Modified.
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
    
        /// <summary>
        /// Unlike OnPropertyChanged, this leaves the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit implementation, so listeners subscribe through the INotifyPropertyChanged
        /// interface rather than a public event on Address.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion
        
        #region ChangeTracking
        
        /// <summary>
        /// Whoever replaces the tracker through the setter gets HandleObjectStateChanging moved
        /// from the old instance to the new one.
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
        /// Called through the tracker's ObjectStateChanging event; only a change to Deleted has an
        /// effect, and it empties the companies collection.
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
        
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Every deserialized Address ends with tracking switched on, whatever the flag was
            // before this callback.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            companies.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// One event can carry new items, old items or both, and each list is handled separately.
        /// </summary>
        private void Fixupcompanies(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Company item in e.NewItems)
                {
                    // Setting the back reference runs Company's address setter. For example, a
                    // company listed under address 3 and added here to address 8 is taken out of
                    // address 3's companies, is not added twice because it is already in this
                    // collection, and gets AddressID 8.
                    item.address = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A company joining a tracked address is tracked too, so its own later
                        // edits are recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("companies", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Company item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here; a company
                    // already moved to another address keeps that newer link.
                    if (ReferenceEquals(item.address, this))
                    {
                        item.address = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the back reference was left as it was.
                        ChangeTracker.RecordRemovalFromCollectionProperties("companies", item);
                    }
                }
            }
        }

        #endregion
    }
}
