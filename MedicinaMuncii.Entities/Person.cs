/*
 * Person entity whose scalar fields and single address reference record their changes on one
 * ObjectChangeTracker. Scalar setters end in OnPropertyChanged, which marks the object Modified
 * unless it is Added or Deleted; AddressID also records its first original value. Setting address
 * runs Fixupaddress, which copies the address ID into AddressID, records the earlier reference and
 * starts tracking the new address. Setting AddressID to another ID drops an address that no longer
 * matches. Both fix-ups are skipped while deserializing, and a move to Deleted clears address
 * through the tracker's state event.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Address))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Person: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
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
                    // Recorded before anything else changes, and kept only if it is the first
                    // value since AcceptChanges on a tracked, non-Added object.
                    ChangeTracker.RecordOriginalValue("AddressID", _addressID);
                    // While deserializing, the incoming address is left as read even if the IDs
                    // differ.
                    if (!IsDeserializing)
                    {
                        // Example: address holds an address with ID 7 and AddressID is set to 9;
                        // the reference no longer fits, so it is cleared through the property,
                        // which runs Fixupaddress and records the old reference.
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
        public string CNP
        {
            get { return _cNP; }
            set
            {
                if (_cNP != value)
                {
                    _cNP = value;
                    OnPropertyChanged("CNP");
                }
            }
        }
        private string _cNP;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }
        private string _firstName;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    // Key rule: once the person is tracked and not Added, a different ID throws; a
                    // new or untracked person may take any ID.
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
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }
        private string _lastName;
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Address address
        {
            get
            {
                return _address;
            }
            set
            {
                // Uses reference equality: setting the same instance again does nothing, while a
                // different instance with the same ID still counts as a change.
                if(!ReferenceEquals(_address, value))
                {
                    var previousValue = _address;
                    _address = value;
                    // The field is set before the fix-up, so Fixupaddress reads the new address
                    // and receives the old one as its argument.
                    Fixupaddress(previousValue);
                    // Navigation changes notify without marking Modified; any state change comes
                    // from the AddressID write inside the fix-up.
                    OnNavigationPropertyChanged("address");
                }
            }
        }
        private Address _address;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, so a new person stays Added and a deleted one stays
            // Deleted; tracking does not need to be enabled for this.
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
                // The old tracker must be unhooked before it is replaced, or its later state
                // changes would still clear this person's address.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // The event fires before the new state is stored, so the Fixupaddress run by clearing
            // still sees the previous state when it records originals.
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
            // Received objects are tracked from here on, which locks the ID and lets original
            // values be recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Goes through the setter, so Fixupaddress records the dropped reference; AddressID
            // keeps its value because only a non-null address is copied.
            address = null;
        }
        #endregion
        #region Association Fixup
    
        private void Fixupaddress(Address previousValue)
        {
            // During deserialization AddressID and address are restored separately, so neither is
            // derived from the other.
            if (IsDeserializing)
            {
                return;
            }
    
            if (address != null)
            {
                // Written through the property so the old AddressID is recorded and the state
                // updated; the write is skipped when the values already match.
                if (AddressID != address.ID)
                {
                    AddressID = address.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original is A, and setting B records A; setting A back finds the
                // recorded A equal to the current reference and removes the entry, leaving no
                // pending change. The comparison is by reference because both sides are typed
                // object.
                if (ChangeTracker.OriginalValues.ContainsKey("address")
                    && ChangeTracker.OriginalValues["address"] == address)
                {
                    ChangeTracker.OriginalValues.Remove("address");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("address", previousValue);
                }
                // A newly attached address starts recording too, so later edits to it are tracked
                // as well.
                if (address != null && !address.ChangeTracker.ChangeTrackingEnabled)
                {
                    address.StartTracking();
                }
            }
        }

        #endregion
    }
}
