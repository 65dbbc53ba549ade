/*
 * Tells ObjectStateChanging handlers which state the tracker is about to take.
 */
using System;

namespace MedicinaMuncii.Entities
{
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
}
