/*
 * Links one examination to one recommendation as a serializable entity that keeps its foreign
 * keys, its navigation references and the examination's examinationrecomandations collection in
 * step, and records changes in its own ObjectChangeTracker. Setting examination or recomandation
 * runs a Fixup method that updates the examination's collection where there is one and copies the
 * referenced ID into ExaminationID or RecomandationID. Setting an ID that disagrees with a loaded
 * reference drops that reference. IsDeserializing suppresses fixup while data-contract
 * deserialization fills the members, and tracking is enabled once it completes.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.KnownType(typeof(Examination))]
    [global::System.Runtime.Serialization.KnownType(typeof(Recomandation))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class ExaminationRecomandation: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ExaminationID
        {
            get { return _examinationID; }
            // The old value is recorded first. Outside deserialization, if examination is loaded
            // with ID 4 and ExaminationID is set to 9, examination is cleared through its setter,
            // and Fixupexamination then removes this item from examination 4's
            // examinationrecomandations.
            set
            {
                if (_examinationID != value)
                {
                    ChangeTracker.RecordOriginalValue("ExaminationID", _examinationID);
                    if (!IsDeserializing)
                    {
                        if (examination != null && examination.ID != value)
                        {
                            examination = null;
                        }
                    }
                    _examinationID = value;
                    OnPropertyChanged("ExaminationID");
                }
            }
        }
        private int _examinationID;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    // The key may change only while tracking is off or the object is Added; a
                    // tracked Unchanged item throws on any new ID.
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
        public int RecomandationID
        {
            get { return _recomandationID; }
            set
            {
                // Same detach rule as ExaminationID; detaching recomandation touches no collection
                // on the Recomandation side.
                if (_recomandationID != value)
                {
                    ChangeTracker.RecordOriginalValue("RecomandationID", _recomandationID);
                    if (!IsDeserializing)
                    {
                        if (recomandation != null && recomandation.ID != value)
                        {
                            recomandation = null;
                        }
                    }
                    _recomandationID = value;
                    OnPropertyChanged("RecomandationID");
                }
            }
        }
        private int _recomandationID;
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Examination examination
        {
            get
            {
                return _examination;
            }
            set
            {
                // The comparison is by reference, so setting the current parent again does
                // nothing. This is what stops the Examination's collection handler, which assigns
                // examination = this, from re-entering fixup.
                if(!ReferenceEquals(_examination, value))
                {
                    var previousValue = _examination;
                    _examination = value;
                    Fixupexamination(previousValue);
                    OnNavigationPropertyChanged("examination");
                }
            }
        }
        private Examination _examination;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Recomandation recomandation
        {
            get
            {
                return _recomandation;
            }
            set
            {
                if(!ReferenceEquals(_recomandation, value))
                {
                    var previousValue = _recomandation;
                    _recomandation = value;
                    Fixuprecomandation(previousValue);
                    OnNavigationPropertyChanged("recomandation");
                }
            }
        }
        private Recomandation _recomandation;

        /// <summary>
        /// Added and Deleted states are preserved; any other state becomes Modified on a scalar
        /// change.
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            // Lazily created and subscribed to ObjectStateChanging, so a move to Deleted clears
            // both references; the setter moves that subscription to a replacement tracker.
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
        /// While true, the setters and Fixup methods keep references exactly as they are read from
        /// the stream.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment runs its Fixup method, so clearing examination also removes this item
        /// from that examination's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            examination = null;
            recomandation = null;
        }
        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Leaves the old examination's collection, then joins the new one. Adding fires
        /// Examination's collection handler, which assigns examination = this; that is the same
        /// reference, so the setter returns at once. ExaminationID is then synced without
        /// triggering a detach, since the values match.
        /// </summary>
        private void Fixupexamination(Examination previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.examinationrecomandations.Contains(this))
            {
                previousValue.examinationrecomandations.Remove(this);
            }
    
            if (examination != null)
            {
                if (!examination.examinationrecomandations.Contains(this))
                {
                    examination.examinationrecomandations.Add(this);
                }
                if (ExaminationID != examination.ID)
                {
                    ExaminationID = examination.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The stored original equal to the current reference means the change was undone,
                // so it is removed. Otherwise the previous examination, possibly null, is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("examination")
                    && ChangeTracker.OriginalValues["examination"] == examination)
                {
                    ChangeTracker.OriginalValues.Remove("examination");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("examination", previousValue);
                }
                if (examination != null && !examination.ChangeTracker.ChangeTrackingEnabled)
                {
                    examination.StartTracking();
                }
            }
        }

        /// <summary>
        /// Only RecomandationID and the original value are maintained, and a newly attached
        /// recomandation that is not yet tracked gets StartTracking called on it.
        /// </summary>
        private void Fixuprecomandation(Recomandation previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (recomandation != null)
            {
                if (RecomandationID != recomandation.ID)
                {
                    RecomandationID = recomandation.ID;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("recomandation")
                    && ChangeTracker.OriginalValues["recomandation"] == recomandation)
                {
                    ChangeTracker.OriginalValues.Remove("recomandation");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("recomandation", previousValue);
                }
                if (recomandation != null && !recomandation.ChangeTracker.ChangeTrackingEnabled)
                {
                    recomandation.StartTracking();
                }
            }
        }

        #endregion
    }
}
