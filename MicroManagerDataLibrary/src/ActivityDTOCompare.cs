namespace MicroManager.DataLibrary
{
    using System;
    using System.Collections;

    /// <summary>
    ///  A helper comparer class used to manage the sorting of an ArrayList 
    ///  of ActivityDTO object refernces using the built-in Sorting and 
    ///  BinarySearch methods.  Based on the SortOrder pass at construction
    ///  will be the way the ArrayList of ActivityDTO is sorted.
    /// </summary>
    public class ActivityDTOCompare : IComparer 
    {
        /// <summary>
        /// The SortOrder Type.
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort based on Id Ascending order.
            /// </summary>
            IdAsc = 0,
            /// <summary>
            /// Sort based on Start Time Ascending order.
            /// </summary>
            StartTimeAsc = 1,
            /// <summary>
            /// Sort based on End Time Ascending order.
            /// </summary>
            EndTimeAsc = 2,
            /// <summary>
            /// Sort based on Project Id Ascending order.
            /// </summary>
            ProjectIdAsc = 3,
            /// <summary>
            /// Sort based on Description Ascending order.
            /// </summary>
            DescriptionAsc = 4,
            /// <summary>
            /// Sort based on Id Descending order.
            /// </summary>
            IdDesc = 5,
            /// <summary>
            /// Sort based on Start Time Descending order.
            /// </summary>
            StartTimeDesc = 6,
            /// <summary>
            /// Sort based on End Time Descending order.
            /// </summary>
            EndTimeDesc = 7,
            /// <summary>
            /// Sort based on Project Id Descending order.
            /// </summary>
            ProjectIdDesc = 8,
            /// <summary>
            /// Sort based on Description Descending order.
            /// </summary>
            DescriptionDesc = 9
        }

        /// <summary>
        /// Fixed at construction, so one comparer gives one ordering for a whole Sort or
        /// BinarySearch.
        /// </summary>
        private SortOrder compareType;

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        /// <param name="sortOrder">SortOrder</param>
        public ActivityDTOCompare(SortOrder sortOrder)
        {
            this.compareType = sortOrder;
        }

        /// <summary>
        /// IComparer member to override that will manage the default behavior
        /// of the ArrayList.Sort method.
        /// </summary>
        /// <param name="x">Activity Object X</param>
        /// <param name="y">Activity Object Y</param>
        /// <returns>int</returns>
        public int Compare(object x, object y)
        {
            // Each Desc case swaps x and y rather than negating the result, which reverses the
            // order without overflow concerns.
            switch (this.compareType)
            {
                case SortOrder.IdAsc:
                    // Both arguments are cast to ActivityDTO, so any other type in the list throws
                    // InvalidCastException.
                    return ((ActivityDTO) x).Id.CompareTo(((ActivityDTO) y).Id); 
                case SortOrder.IdDesc:
                    return ((ActivityDTO) y).Id.CompareTo(((ActivityDTO) x).Id); 
                case SortOrder.StartTimeAsc:
                    return ((ActivityDTO) x).StartTime.CompareTo(((ActivityDTO) y).StartTime); 
                case SortOrder.StartTimeDesc:
                    return ((ActivityDTO) y).StartTime.CompareTo(((ActivityDTO) x).StartTime); 
                case SortOrder.EndTimeAsc:
                    return ((ActivityDTO) x).EndTime.CompareTo(((ActivityDTO) y).EndTime); 
                case SortOrder.EndTimeDesc:
                    return ((ActivityDTO) y).EndTime.CompareTo(((ActivityDTO) x).EndTime); 
                case SortOrder.ProjectIdAsc:
                    return ((ActivityDTO) x).ProjectId.CompareTo(((ActivityDTO) y).ProjectId); 
                case SortOrder.ProjectIdDesc:
                    return ((ActivityDTO) y).ProjectId.CompareTo(((ActivityDTO) x).ProjectId); 
                case SortOrder.DescriptionAsc:
                    // String CompareTo uses the current culture; a null Description on x throws,
                    // while a null on y sorts before any text.
                    return ((ActivityDTO) x).Description.CompareTo(((ActivityDTO) y).Description); 
                case SortOrder.DescriptionDesc:
                    return ((ActivityDTO) y).Description.CompareTo(((ActivityDTO) x).Description); 
                // A value outside the enum falls back to ascending Id order.
                default:
                    return ((ActivityDTO) x).Id.CompareTo(((ActivityDTO) y).Id); 
            }
        }
    }
}
