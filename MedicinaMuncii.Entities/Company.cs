/*
 * Company is a serializable, self-tracking entity linked to one Address and to collections of
 * CompanyInsult and Employee. The address reference and the AddressID key are kept equal from both
 * sides. Setting the key to a different ID drops a mismatched reference. Setting the reference
 * runs Fixupaddress, which moves this company between the addresses' companies collections and
 * copies the ID. Each collection's handler sets every added item's company back to this one.
 * Primitive changes go through OnPropertyChanged, and all fixups pause while IsDeserializing is
 * set.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Address))]
    [global::System.Runtime.Serialization.KnownType(typeof(CompanyInsult))]
    [global::System.Runtime.Serialization.KnownType(typeof(Employee))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Company: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AddressID
        {
            get { return _addressID; }
            set
            {
                if (_addressID != value)
                {
                    // The old key is handed to the tracker before the reference or the field
                    // changes, so the prior value is on record before anything below runs.
                    ChangeTracker.RecordOriginalValue("AddressID", _addressID);
                    // Skipped during deserialization, so the reference and the key read from the
                    // stream are both kept exactly as they came.
                    if (!IsDeserializing)
                    {
                        // With address.ID 5, setting AddressID to 7 sets address to null, which
                        // takes this company out of address 5's companies, and the key then
                        // becomes 7. Setting AddressID to 5 keeps the reference.
                        if (address != null && address.ID != value)
                        {
                            address = null;
                        }
                    }
                    _addressID = value;
                    OnPropertyChanged("AddressID");
                }
            }
        }
        private int _addressID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    // Key property: while tracked and not Added, changing it throws before
                    // anything is stored.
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
        /// <summary>
        /// Backing delegate for the explicit PropertyChanged event; it is null when there are no
        /// listeners.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// A different instance is stored first and Fixupaddress then gets the old one, so the
        /// fixup sees both. Assigning the instance already held does nothing, which is what ends
        /// the mutual calls with Address's collection handler.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Address address
        {
            get
            {
                return _address;
            }
            set
            {
                if(!ReferenceEquals(_address, value))
                {
                    var previousValue = _address;
                    _address = value;
                    Fixupaddress(previousValue);
                    OnNavigationPropertyChanged("address");
                }
            }
        }
        private Address _address;

        /// <summary>
        /// The first read creates the collection and hooks Fixupcompanyinsults, so callers never
        /// see null.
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
                    // With tracking on, a whole new collection is refused; items must be added or
                    // removed one by one.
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
        /// Same lazy creation as companyinsults, with Fixupemployees hooked to keep each
        /// Employee.company pointing here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Employee> employees
        {
            get
            {
                if (_employees == null)
                {
                    _employees = new TrackableCollection<Employee>();
                    _employees.CollectionChanged += Fixupemployees;
                }
                return _employees;
            }
            set
            {
                if (!ReferenceEquals(_employees, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_employees != null)
                    {
                        _employees.CollectionChanged -= Fixupemployees;
                    }
                    _employees = value;
                    if (_employees != null)
                    {
                        _employees.CollectionChanged += Fixupemployees;
                    }
                    OnNavigationPropertyChanged("employees");
                }
            }
        }
        private TrackableCollection<Employee> _employees;

        /// <summary>
        /// Added and Deleted survive edits, so an unsaved new company stays new and a deleted one
        /// stays deleted; any other state becomes Modified.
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
        /// Raises the event without touching the tracker state.
        /// </summary>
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
        /// Lazily created so reads never return null; the setter moves the ObjectStateChanging
        /// subscription to the new tracker.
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
        /// Only a change to Deleted matters; it drops the address and empties both collections.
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
            // Every deserialized Company ends with tracking switched on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting address to null goes through Fixupaddress, so this company also leaves that
        /// address's companies collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            address = null;
            companyinsults.Clear();
            employees.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Skipped entirely during deserialization, leaving the reference, key and collections as
        /// they were read.
        /// </summary>
        private void Fixupaddress(Address previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Leaving the old address first means the company is never listed under two addresses
            // at once.
            if (previousValue != null && previousValue.companies.Contains(this))
            {
                previousValue.companies.Remove(this);
            }
    
            if (address != null)
            {
                // The Contains check stops endless recursion: Add runs Address's collection
                // handler, which assigns this same address again, and the setter ignores an
                // unchanged reference.
                if (!address.companies.Contains(this))
                {
                    address.companies.Add(this);
                }
                // After this, the AddressID setter sees matching IDs and keeps the reference
                // instead of nulling it.
                if (AddressID != address.ID)
                {
                    AddressID = address.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to the recorded original, that entry is removed so
                // no original value for address is left; otherwise the previous reference is
                // passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("address")
                    && ChangeTracker.OriginalValues["address"] == address)
                {
                    ChangeTracker.OriginalValues.Remove("address");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("address", previousValue);
                }
                // A tracked company starts tracking the address it is given, so edits to the
                // address are recorded as well.
                if (address != null && !address.ChangeTracker.ChangeTrackingEnabled)
                {
                    address.StartTracking();
                }
            }
        }

        /// <summary>
        /// One event may carry both new and old items, and each list is processed separately.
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
                    // Points each added CompanyInsult back to this company.
                    item.company = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded only while this company is tracked; untracked changes leave no
                        // record.
                        ChangeTracker.RecordAdditionToCollectionProperties("companyinsults", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CompanyInsult item in e.OldItems)
                {
                    // Cleared only if the item still points here, so an insult already moved to
                    // another company keeps that link.
                    if (ReferenceEquals(item.company, this))
                    {
                        item.company = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("companyinsults", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for employees. For example, an employee of company 4 added to company 9's
        /// collection is removed from company 4's employees by Employee's fixup and gets CompanyID
        /// 9.
        /// </summary>
        private void Fixupemployees(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Employee item in e.NewItems)
                {
                    // Runs Employee.company's setter, which also syncs the employee's CompanyID to
                    // this ID.
                    item.company = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("employees", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Employee item in e.OldItems)
                {
                    // An employee already reassigned to another company is not disturbed.
                    if (ReferenceEquals(item.company, this))
                    {
                        item.company = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded whether or not the back reference was cleared.
                        ChangeTracker.RecordRemovalFromCollectionProperties("employees", item);
                    }
                }
            }
        }

        #endregion
    }
}
