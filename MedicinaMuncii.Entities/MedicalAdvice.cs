/*
 * Medical advice entity with an ID key and a Name that keeps its own edit state. Each setter
 * ignores an unchanged value. Otherwise it stores the value and calls OnPropertyChanged, which
 * moves the shared ObjectChangeTracker to Modified unless the object is Added or Deleted, then
 * raises PropertyChanged. The tracker is made on first use and is serialized with the object. Once
 * deserialization ends, tracking is on, and from then on the ID may change only while the state is
 * Added.
 */
using System;

namespace MedicinaMuncii.Entities
{
    // <summary>
    // No Metadata Documentation available.
    // </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public class MedicalAdvice: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ID
        {
            get { return _iD; }
            set
            {
                // An equal value returns early, so assigning the current ID never throws, even on
                // a tracked object.
                if (_iD != value)
                {
                    // Example: an object deserialized with state Unchanged has tracking on, so
                    // setting ID from 4 to 5 throws; a new object still in Added accepts the
                    // change.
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
                // String inequality compares text, so writing the same name again leaves the state
                // untouched.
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
        private bool _isDeserializing;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Added and Deleted take precedence over Modified, so a new object stays Added and a
        /// deleted one stays Deleted; this check does not look at ChangeTrackingEnabled.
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
        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference.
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
            get
            {
                // A lazily created tracker starts in Added with tracking off, and the deletion
                // handler is attached once here.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked first so its later state changes no longer reach
                // this object; null is accepted, and the getter then makes a fresh tracker.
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
        /// Raised before the tracker stores the new state, so the old state is still visible while
        /// ClearNavigationProperties runs.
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
            // Tracking is switched on after the flag drops, so objects that arrive by
            // deserialization are tracked from then on.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
        }
        #endregion
    }
}
