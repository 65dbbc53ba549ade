/*
 * Holds one examination record as a serializable entity whose scalar properties, foreign keys,
 * navigation references and child collection keep each other consistent and report each change to
 * a per-object ObjectChangeTracker. Setting a navigation property runs a Fixup method: it moves
 * this examination between the related objects' examinations collections, copies the related ID
 * into the matching foreign-key property and records the previous reference. Setting a foreign-key
 * ID drops a loaded reference whose ID no longer matches. While data-contract deserialization
 * runs, IsDeserializing suppresses all of this fixup, and tracking is switched on once
 * deserialization completes.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Employee))]
    [global::System.Runtime.Serialization.KnownType(typeof(ExaminationType))]
    [global::System.Runtime.Serialization.KnownType(typeof(MedicalAdvice))]
    [global::System.Runtime.Serialization.KnownType(typeof(ExaminationRecomandation))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Examination: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Plain scalar: a change marks the tracker Modified and raises PropertyChanged, but unlike
        /// the foreign keys it does not pass its old value to RecordOriginalValue.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private DateTime _date;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Doctor
        {
            get { return _doctor; }
            set
            {
                if (_doctor != value)
                {
                    _doctor = value;
                    OnPropertyChanged("Doctor");
                }
            }
        }
        private string _doctor;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int EmployeeID
        {
            get { return _employeeID; }
            // The old key goes to the tracker before anything changes. Outside deserialization, a
            // loaded employee with a different ID is detached: with employee.ID 3, setting
            // EmployeeID to 3 keeps it and setting 5 clears it. Clearing goes through the employee
            // setter and so through Fixupemployee, which removes this examination from that
            // employee's examinations. During deserialization the reference read from the stream
            // is left alone.
            set
            {
                if (_employeeID != value)
                {
                    ChangeTracker.RecordOriginalValue("EmployeeID", _employeeID);
                    if (!IsDeserializing)
                    {
                        if (employee != null && employee.ID != value)
                        {
                            employee = null;
                        }
                    }
                    _employeeID = value;
                    OnPropertyChanged("EmployeeID");
                }
            }
        }
        private int _employeeID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ExaminationTypeID
        {
            get { return _examinationTypeID; }
            // Same rule as EmployeeID: an examinationtype whose ID differs from the new value is
            // detached through its setter, but not while deserializing.
            set
            {
                if (_examinationTypeID != value)
                {
                    ChangeTracker.RecordOriginalValue("ExaminationTypeID", _examinationTypeID);
                    if (!IsDeserializing)
                    {
                        if (examinationtype != null && examinationtype.ID != value)
                        {
                            examinationtype = null;
                        }
                    }
                    _examinationTypeID = value;
                    OnPropertyChanged("ExaminationTypeID");
                }
            }
        }
        private int _examinationTypeID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                // The key may change only while tracking is off or the object is Added. A tracked
                // Unchanged or Modified examination throws when ID goes from 7 to 8; a new Added
                // one may take any ID.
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
        public int MedicalAdviceID
        {
            get { return _medicalAdviceID; }
            // Same detach rule as the other foreign keys. Detaching medicalAdvice only clears the
            // reference, because FixupmedicalAdvice updates no collection on the advice side.
            set
            {
                if (_medicalAdviceID != value)
                {
                    ChangeTracker.RecordOriginalValue("MedicalAdviceID", _medicalAdviceID);
                    if (!IsDeserializing)
                    {
                        if (medicalAdvice != null && medicalAdvice.ID != value)
                        {
                            medicalAdvice = null;
                        }
                    }
                    _medicalAdviceID = value;
                    OnPropertyChanged("MedicalAdviceID");
                }
            }
        }
        private int _medicalAdviceID;
    
        /// <summary>
        /// Plain scalar like Date: it marks Modified and notifies, with no original value recorded.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OtherRecomandations
        {
            get { return _otherRecomandations; }
            set
            {
                if (_otherRecomandations != value)
                {
                    _otherRecomandations = value;
                    OnPropertyChanged("OtherRecomandations");
                }
            }
        }
        private string _otherRecomandations;
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event; both notification
        /// helpers invoke it.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Set only by the serialization callbacks, and read by every setter and Fixup method to
        /// skip fixup while members are being filled in.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Employee employee
        {
            get
            {
                return _employee;
            }
            set
            {
                // The comparison is by reference, so reassigning the same instance does nothing.
                // The previous value is kept so that Fixupemployee can detach this examination
                // from it. OnNavigationPropertyChanged notifies without changing State.
                if(!ReferenceEquals(_employee, value))
                {
                    var previousValue = _employee;
                    _employee = value;
                    Fixupemployee(previousValue);
                    OnNavigationPropertyChanged("employee");
                }
            }
        }
        private Employee _employee;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ExaminationType examinationtype
        {
            get
            {
                return _examinationtype;
            }
            set
            {
                if(!ReferenceEquals(_examinationtype, value))
                {
                    var previousValue = _examinationtype;
                    _examinationtype = value;
                    Fixupexaminationtype(previousValue);
                    OnNavigationPropertyChanged("examinationtype");
                }
            }
        }
        private ExaminationType _examinationtype;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MedicalAdvice medicalAdvice
        {
            get
            {
                return _medicalAdvice;
            }
            set
            {
                if(!ReferenceEquals(_medicalAdvice, value))
                {
                    var previousValue = _medicalAdvice;
                    _medicalAdvice = value;
                    FixupmedicalAdvice(previousValue);
                    OnNavigationPropertyChanged("medicalAdvice");
                }
            }
        }
        private MedicalAdvice _medicalAdvice;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<ExaminationRecomandation> examinationrecomandations
        {
            // Created on first read and hooked to Fixupexaminationrecomandations, so items added
            // through this getter are linked back to this examination.
            get
            {
                if (_examinationrecomandations == null)
                {
                    _examinationrecomandations = new TrackableCollection<ExaminationRecomandation>();
                    _examinationrecomandations.CollectionChanged += Fixupexaminationrecomandations;
                }
                return _examinationrecomandations;
            }
            set
            {
                // Replacing the collection throws while tracking is enabled. Otherwise the handler
                // moves from the old collection to the new, so later changes to the old one no
                // longer affect this examination. Items already inside the new collection are not
                // fixed up, because the setter raises no CollectionChanged for them.
                if (!ReferenceEquals(_examinationrecomandations, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_examinationrecomandations != null)
                    {
                        _examinationrecomandations.CollectionChanged -= Fixupexaminationrecomandations;
                    }
                    _examinationrecomandations = value;
                    if (_examinationrecomandations != null)
                    {
                        _examinationrecomandations.CollectionChanged += Fixupexaminationrecomandations;
                    }
                    OnNavigationPropertyChanged("examinationrecomandations");
                }
            }
        }
        private TrackableCollection<ExaminationRecomandation> _examinationrecomandations;

        /// <summary>
        /// Added and Deleted keep their state, so an Added examination stays Added after edits;
        /// Unchanged becomes Modified. Reading ChangeTracker here creates a tracker if none exists.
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
        /// Navigation changes only notify. Their bookkeeping is done by the Fixup methods, so State
        /// is left unchanged here.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers must reach it through the INotifyPropertyChanged
        /// interface.
        /// </summary>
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
            // Created on first read and subscribed to ObjectStateChanging, so marking the object
            // Deleted clears its navigation properties.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler moves to the new tracker. Assigning null leaves no tracker, and the next
            // read creates a fresh one.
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
        /// On the transition to Deleted this examination is detached from everything it references
        /// and from its recommendations.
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
        
        /// <summary>
        /// Runs before any member is assigned, so the setters and Fixup methods that follow leave
        /// references and collections exactly as read.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Every deserialized examination therefore ends up tracked, whatever the sender's tracker
        /// state was.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each null assignment runs its Fixup method, which removes this examination from the old
        /// employee's and examination type's collections and records the previous references. The
        /// collection is emptied in place rather than replaced, since its setter throws while
        /// tracking is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            employee = null;
            examinationtype = null;
            medicalAdvice = null;
            examinationrecomandations.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// The order is: leave the old employee's collection, join the new one, copy its ID into
        /// EmployeeID, then record the change. The Contains checks prevent duplicates when the
        /// employee side has already added or removed this examination.
        /// </summary>
        private void Fixupemployee(Employee previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.examinations.Contains(this))
            {
                previousValue.examinations.Remove(this);
            }
    
            if (employee != null)
            {
                if (!employee.examinations.Contains(this))
                {
                    employee.examinations.Add(this);
                }
                // The EmployeeID setter will not clear employee here, because the value it
                // receives equals employee.ID.
                if (EmployeeID != employee.ID)
                {
                    EmployeeID = employee.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the new reference, the change has been undone and
                // the entry is dropped; otherwise the previous reference is recorded. For example,
                // going from A to B records A; going back from B to A finds A stored and removes
                // the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("employee")
                    && ChangeTracker.OriginalValues["employee"] == employee)
                {
                    ChangeTracker.OriginalValues.Remove("employee");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("employee", previousValue);
                }
                // A newly attached employee that is not yet tracked gets StartTracking called on
                // it, so both ends of the association are tracked.
                if (employee != null && !employee.ChangeTracker.ChangeTrackingEnabled)
                {
                    employee.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors Fixupemployee for examinationtype: it moves this examination between examination
        /// types' examinations collections, syncs ExaminationTypeID and records the previous
        /// reference.
        /// </summary>
        private void Fixupexaminationtype(ExaminationType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.examinations.Contains(this))
            {
                previousValue.examinations.Remove(this);
            }
    
            if (examinationtype != null)
            {
                if (!examinationtype.examinations.Contains(this))
                {
                    examinationtype.examinations.Add(this);
                }
                if (ExaminationTypeID != examinationtype.ID)
                {
                    ExaminationTypeID = examinationtype.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("examinationtype")
                    && ChangeTracker.OriginalValues["examinationtype"] == examinationtype)
                {
                    ChangeTracker.OriginalValues.Remove("examinationtype");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("examinationtype", previousValue);
                }
                if (examinationtype != null && !examinationtype.ChangeTracker.ChangeTrackingEnabled)
                {
                    examinationtype.StartTracking();
                }
            }
        }

        /// <summary>
        /// Only the foreign key and the original value are maintained here; no collection on the
        /// MedicalAdvice side is touched, so the previous value is used only for recording.
        /// </summary>
        private void FixupmedicalAdvice(MedicalAdvice previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (medicalAdvice != null)
            {
                if (MedicalAdviceID != medicalAdvice.ID)
                {
                    MedicalAdviceID = medicalAdvice.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("medicalAdvice")
                    && ChangeTracker.OriginalValues["medicalAdvice"] == medicalAdvice)
                {
                    ChangeTracker.OriginalValues.Remove("medicalAdvice");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("medicalAdvice", previousValue);
                }
                if (medicalAdvice != null && !medicalAdvice.ChangeTracker.ChangeTrackingEnabled)
                {
                    medicalAdvice.StartTracking();
                }
            }
        }

        /// <summary>
        /// New items get examination set to this, which runs their own Fixupexamination. That
        /// method finds the item already in this collection, so it does not add it again. Additions
        /// and removals are recorded only while tracking is enabled.
        /// </summary>
        private void Fixupexaminationrecomandations(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ExaminationRecomandation item in e.NewItems)
                {
                    item.examination = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("examinationrecomandations", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ExaminationRecomandation item in e.OldItems)
                {
                    // An item is unlinked only if it still points here, so an item already moved
                    // to another examination keeps its new parent.
                    if (ReferenceEquals(item.examination, this))
                    {
                        item.examination = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("examinationrecomandations", item);
                    }
                }
            }
        }

        #endregion
    }
}
