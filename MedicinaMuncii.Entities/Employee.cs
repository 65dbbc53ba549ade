/*
 * Employee is a serializable, self-tracking entity tied to one Company and one Person by both a
 * reference and a foreign key, and it owns a collection of Examination. The company link is kept
 * in step from both sides. Fixupcompany moves the employee between companies' employees
 * collections and copies the key, and the CompanyID setter drops a mismatched reference. The
 * person link runs one way: Fixupperson copies the key but touches no collection on Person. The
 * examinations handler points each added Examination back here. Fixups are skipped while the
 * serializer fills the object, and tracking is switched on afterwards.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Company))]
    [global::System.Runtime.Serialization.KnownType(typeof(Person))]
    [global::System.Runtime.Serialization.KnownType(typeof(Examination))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class Employee: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int CompanyID
        {
            get { return _companyID; }
            set
            {
                if (_companyID != value)
                {
                    // The prior key goes to the tracker before the reference or field changes.
                    ChangeTracker.RecordOriginalValue("CompanyID", _companyID);
                    // Skipped during deserialization so the key and reference read from the stream
                    // are both kept.
                    if (!IsDeserializing)
                    {
                        // With company.ID 4, setting CompanyID to 9 sets company to null, which
                        // removes this employee from company 4's employees, and the key becomes 9.
                        // Setting it to 4 keeps the reference.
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
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    // Key property: with tracking on and a state other than Added, changing it
                    // throws.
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
        /// Nullable: null is a valid value, and assigning null when already null is ignored like
        /// any equal value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int? Number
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
        private int? _number;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Occupation
        {
            get { return _occupation; }
            set
            {
                if (_occupation != value)
                {
                    _occupation = value;
                    OnPropertyChanged("Occupation");
                }
            }
        }
        private string _occupation;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PersonID
        {
            get { return _personID; }
            set
            {
                if (_personID != value)
                {
                    // The old person key is recorded before anything changes.
                    ChangeTracker.RecordOriginalValue("PersonID", _personID);
                    if (!IsDeserializing)
                    {
                        // With person.ID 12, setting PersonID to 3 drops the person reference; no
                        // collection on Person is touched, because this association has none.
                        if (person != null && person.ID != value)
                        {
                            person = null;
                        }
                    }
                    _personID = value;
                    OnPropertyChanged("PersonID");
                }
            }
        }
        private int _personID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged("Position");
                }
            }
        }
        private string _position;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WorkPlace
        {
            get { return _workPlace; }
            set
            {
                if (_workPlace != value)
                {
                    _workPlace = value;
                    OnPropertyChanged("WorkPlace");
                }
            }
        }
        private string _workPlace;
        /// <summary>
        /// Backing delegate for the explicit PropertyChanged event; null when there are no
        /// listeners.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; every fixup handler
        /// returns early while it is set.
        /// </summary>
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// A new instance is stored before Fixupcompany runs with the old one. Reassigning the same
        /// instance does nothing, which ends the round trip with Company's employees handler.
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
        /// Same store-then-fixup order as company, but Fixupperson only syncs PersonID and
        /// tracking.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Person person
        {
            get
            {
                return _person;
            }
            set
            {
                if(!ReferenceEquals(_person, value))
                {
                    var previousValue = _person;
                    _person = value;
                    Fixupperson(previousValue);
                    OnNavigationPropertyChanged("person");
                }
            }
        }
        private Person _person;

        /// <summary>
        /// The first read creates the collection and hooks Fixupexaminations; replacing it throws
        /// while tracking is on.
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
        /// Added and Deleted are kept so an unsaved new employee is still new and a deleted one
        /// still deleted; other states become Modified.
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
        /// Raises the event only; relationship changes are tracked by the fixup methods, not here.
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
        /// Lazily created so it is never null on read; the setter moves the ObjectStateChanging
        /// subscription to the replacement.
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
        /// On a change to Deleted, both references and the examinations collection are cleared.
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
            // Every deserialized Employee ends with tracking switched on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting company to null goes through Fixupcompany, which takes this employee out of that
        /// company's employees; person is only dropped.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            company = null;
            person = null;
            examinations.Clear();
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Does nothing during deserialization, so the graph stays as it was read.
        /// </summary>
        private void Fixupcompany(Company previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Leaving the previous company first keeps an employee from appearing in two
            // companies' collections.
            if (previousValue != null && previousValue.employees.Contains(this))
            {
                previousValue.employees.Remove(this);
            }
    
            if (company != null)
            {
                // The Contains check prevents recursion, because Add runs Company's employees
                // handler, which assigns this same company again and is ignored.
                if (!company.employees.Contains(this))
                {
                    company.employees.Add(this);
                }
                // Copying the ID after the reference is stored lets the CompanyID setter see
                // matching IDs and keep the reference.
                if (CompanyID != company.ID)
                {
                    CompanyID = company.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the company back to the recorded original removes that entry; any other
                // change passes the previous company to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("company")
                    && ChangeTracker.OriginalValues["company"] == company)
                {
                    ChangeTracker.OriginalValues.Remove("company");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("company", previousValue);
                }
                // A tracked employee also starts tracking the company it is given.
                if (company != null && !company.ChangeTracker.ChangeTrackingEnabled)
                {
                    company.StartTracking();
                }
            }
        }

        /// <summary>
        /// Unlike Fixupcompany, there is no collection to leave or join; only the key and the
        /// tracker are updated.
        /// </summary>
        private void Fixupperson(Person previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (person != null)
            {
                // For example, assigning a person with ID 12 while PersonID is 3 sets PersonID to
                // 12, and that setter keeps the reference because the IDs now match.
                if (PersonID != person.ID)
                {
                    PersonID = person.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original person removes the entry; otherwise the
                // previous person is passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("person")
                    && ChangeTracker.OriginalValues["person"] == person)
                {
                    ChangeTracker.OriginalValues.Remove("person");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("person", previousValue);
                }
                // The assigned person is brought under tracking when this employee is tracked.
                if (person != null && !person.ChangeTracker.ChangeTrackingEnabled)
                {
                    person.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handles added and removed examinations separately, since one event may carry both.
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
                    // Points each added examination back to this employee.
                    item.employee = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // An added examination is tracked along with a tracked employee, so
                            // its own edits are recorded.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("examinations", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Examination item in e.OldItems)
                {
                    // Cleared only if the examination still points here, so one already moved to
                    // another employee keeps that link.
                    if (ReferenceEquals(item.employee, this))
                    {
                        item.employee = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Recorded only while tracking is on, and whether or not the back
                        // reference was cleared.
                        ChangeTracker.RecordRemovalFromCollectionProperties("examinations", item);
                    }
                }
            }
        }

        #endregion
    }
}
