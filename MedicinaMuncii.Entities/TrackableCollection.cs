using System.Collections.ObjectModel;

namespace MedicinaMuncii.Entities
{
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        // Removing the items one by one raises a removal event for each, so the fixups see them.
        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveAt(Count - 1);
            }
        }
    }
}
