/*
 * CompanyInsult links one Company to one Insult and holds each link twice: as a key (CompanyID,
 * InsultID) and as an object reference (company, insult). The setters keep those two forms in step
 * with each other and with each owner's companyinsults collection. Assigning a reference runs a
 * fixup that moves this object from the old owner's collection to the new one, copies the owner's
 * ID into the key, and records the previous reference in the change tracker. Assigning a key that
 * no longer matches the loaded owner clears the reference instead. Data-contract deserialization
 * suspends both behaviours, and the end of deserialization switches tracking on.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Insult))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [global::System.Runtime.Serialization.KnownType(typeof(Company))]
    public class CompanyInsult: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key of the linked company. If a company is loaded and its ID differs from the new key,
        /// company is set to null through its setter before the key is stored. For example, with
        /// CompanyID 5 and company.ID 5, assigning 7 clears company, which removes this object from
        /// company 5's list, and then stores 7.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int CompanyID
        {
            get { return _companyID; }
            set
            {
                if (_companyID != value)
                {
                    // The old key is recorded before the backing field is overwritten, so the
                    // tracker receives the value that is being replaced.
                    ChangeTracker.RecordOriginalValue("CompanyID", _companyID);
                    // This check is skipped during deserialization, so a reference that has
                    // already been read is not dropped while the keys are still being filled in.
                    if (!IsDeserializing)
                    {
                        if (company != null && company.ID != value)
                        {
                            company = null;
                        }
                    }
                    _companyID = value;
                    OnPropertyChanged("CompanyID");
                }
            }
        }
        private int _companyID;
    
        /// <summary>
        /// Primary key. It can change only while tracking is off or the entity is Added. Otherwise
        /// the setter throws and the stored value stays as it was.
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
        /// Key of the linked insult. It follows the same rule as CompanyID: a loaded insult whose
        /// ID differs from the new value is cleared through the insult setter first.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int InsultID
        {
            get { return _insultID; }
            set
            {
                if (_insultID != value)
                {
                    ChangeTracker.RecordOriginalValue("InsultID", _insultID);
                    if (!IsDeserializing)
                    {
                        if (insult != null && insult.ID != value)
                        {
                            insult = null;
                        }
                    }
                    _insultID = value;
                    OnPropertyChanged("InsultID");
                }
            }
        }
        private int _insultID;
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// This flag is true only between the OnDeserializing and OnDeserialized callbacks. While
        /// it is set, the fixups and the key-mismatch checks are skipped.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Owning company. Nothing happens if the same object is assigned again. A new value is
        /// stored first, and the previous one is then passed to Fixupcompany, so the fixup sees
        /// both the old and the new owner.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Company company
        {
            get
            {
                return _company;
            }
            set
            {
                if(!ReferenceEquals(_company, value))
                {
                    var previousValue = _company;
                    _company = value;
                    Fixupcompany(previousValue);
                    OnNavigationPropertyChanged("company");
                }
            }
        }
        private Company _company;
    
        /// <summary>
        /// Owning insult. When the insult's companyinsults handler assigns this same object back,
        /// the identity check ends the round trip without recursing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Insult insult
        {
            get
            {
                return _insult;
            }
            set
            {
                if(!ReferenceEquals(_insult, value))
                {
                    var previousValue = _insult;
                    _insult = value;
                    Fixupinsult(previousValue);
                    OnNavigationPropertyChanged("insult");
                }
            }
        }
        private Insult _insult;

        /// <summary>
        /// Every scalar change moves the entity to Modified unless it is Added or Deleted, which
        /// are left as they are. The event is then raised.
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
        /// Reference changes raise PropertyChanged but leave the tracker state untouched.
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
        /// The tracker is created on first read, and every setter reads it. On creation it is
        /// subscribed to ObjectStateChanging. Replacing it moves that subscription to the new
        /// tracker. Assigning null is allowed; the next read then creates a fresh tracker.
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
        /// On a move to Deleted, both references are nulled. Through the fixups, this also removes
        /// the object from both owners' collections.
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
        /// Every instance that comes out of deserialization has change tracking enabled.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            company = null;
            insult = null;
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// The previous owner loses this object before the new owner gains it. Contains is checked
        /// first, so the object is never listed twice. The new owner's ID is copied into CompanyID,
        /// which also records the old key. For example, company.ID 12 with CompanyID 0 sets the key
        /// to 12. Nulling the reference leaves CompanyID as it was.
        /// </summary>
        private void Fixupcompany(Company previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.companyinsults.Contains(this))
            {
                previousValue.companyinsults.Remove(this);
            }
    
            if (company != null)
            {
                if (!company.companyinsults.Contains(this))
                {
                    company.companyinsults.Add(this);
                }
                if (CompanyID != company.ID)
                {
                    CompanyID = company.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Once company A is stored as the original value, assigning A again removes that
                // entry. Any other value passes the previous reference to RecordOriginalValue. So
                // A→B followed by B→A leaves no entry.
                if (ChangeTracker.OriginalValues.ContainsKey("company") 
                    && ChangeTracker.OriginalValues["company"] == company)
                {
                    ChangeTracker.OriginalValues.Remove("company");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("company", previousValue);
                }
                // A company that is attached while this object is being tracked has tracking
                // started on it as well.
                if (company != null && !company.ChangeTracker.ChangeTrackingEnabled)
                {
                    company.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This mirrors Fixupcompany for insult and InsultID. The Add on the new insult's
        /// collection fires Insult.Fixupcompanyinsults, which assigns insult = this again; the
        /// identity check stops that assignment.
        /// </summary>
        private void Fixupinsult(Insult previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.companyinsults.Contains(this))
            {
                previousValue.companyinsults.Remove(this);
            }
    
            if (insult != null)
            {
                if (!insult.companyinsults.Contains(this))
                {
                    insult.companyinsults.Add(this);
                }
                if (InsultID != insult.ID)
                {
                    InsultID = insult.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("insult") 
                    && ChangeTracker.OriginalValues["insult"] == insult)
                {
                    ChangeTracker.OriginalValues.Remove("insult");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("insult", previousValue);
                }
                if (insult != null && !insult.ChangeTracker.ChangeTrackingEnabled)
                {
                    insult.StartTracking();
                }
            }
        }

        #endregion
    }
}
