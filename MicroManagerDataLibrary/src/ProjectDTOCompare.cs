namespace MicroManager.DataLibrary
{
    using System;
    using System.Collections;

    /// <summary>
    ///  A helper comparer class used to manage the sorting of an ArrayList 
    ///  of ProjectDTO object refernces using the built-in Sorting and 
    ///  BinarySearch methods.  Based on the SortOrder pass at construction
    ///  will be the way the ArrayList of ProjectDTO is sorted.
    /// </summary>
    public class ProjectDTOCompare : IComparer 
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
            /// Sort based on BusinessId Ascending order.
            /// </summary>
            BusinessIdAsc = 1,
            /// <summary>
            /// Sort based on Name Ascending order.
            /// </summary>
            NameAsc = 2,
            /// <summary>
            /// Sort based on Description Ascending order.
            /// </summary>
            DescriptionAsc = 3,
            /// <summary>
            /// Sort based on Eanbled Flag Ascending order.
            /// </summary>
            EnabledAsc = 4,
            /// <summary>
            /// Sort based on Create Date Ascending order.
            /// </summary>
            CreateDateAsc = 5,
            /// <summary>
            /// Sort based on Last Mofified Date Ascending order.
            /// </summary>
            LastModifiedDateAsc = 6,
            /// <summary>
            /// Sort based on Id Descending order.
            /// </summary>
            IdDesc = 7,
            /// <summary>
            /// Sort based on BusinessId Descending order.
            /// </summary>
            BusinessIdDesc = 8,
            /// <summary>
            /// Sort based on Name Descending order.
            /// </summary>
            NameDesc = 9,
            /// <summary>
            /// Sort based on Description Descending order.
            /// </summary>
            DescriptionDesc = 10,
            /// <summary>
            /// Sort based on Eanbled Flag Descending order.
            /// </summary>
            EnabledDesc = 11,
            /// <summary>
            /// Sort based on Create Date Descending order.
            /// </summary>
            CreateDateDesc = 12,
            /// <summary>
            /// Sort based on Last Mofified Date Descending order.
            /// </summary>
            LastModifiedDateDesc = 13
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
        public ProjectDTOCompare(SortOrder sortOrder)
        {
            this.compareType = sortOrder;
        }

        /// <summary>
        /// IComparer member to override that will manage the default behavior
        /// of the ArrayList.Sort method.
        /// </summary>
        /// <param name="x">Project Object X</param>
        /// <param name="y">Project Object Y</param>
        /// <returns>int</returns>
        public int Compare(object x, object y)
        {
            // Each Desc case swaps x and y rather than negating the result, so reversal is exact.
            switch (this.compareType)
            {
                case SortOrder.IdAsc:
                    // Both arguments are cast to ProjectDTO, so any other type in the list throws
                    // InvalidCastException.
                    return ((ProjectDTO) x).Id.CompareTo(((ProjectDTO) y).Id); 
                case SortOrder.IdDesc:
                    return ((ProjectDTO) y).Id.CompareTo(((ProjectDTO) x).Id); 
                case SortOrder.BusinessIdAsc:
                    // String comparisons use the current culture; a null field on x throws, while
                    // a null on y sorts before any text.
                    return ((ProjectDTO) x).BusinessId.CompareTo(((ProjectDTO) y).BusinessId); 
                case SortOrder.BusinessIdDesc:
                    return ((ProjectDTO) y).BusinessId.CompareTo(((ProjectDTO) x).BusinessId); 
                case SortOrder.NameAsc:
                    return ((ProjectDTO) x).Name.CompareTo(((ProjectDTO) y).Name); 
                case SortOrder.NameDesc:
                    return ((ProjectDTO) y).Name.CompareTo(((ProjectDTO) x).Name); 
                case SortOrder.DescriptionAsc:
                    return ((ProjectDTO) x).Description.CompareTo(((ProjectDTO) y).Description); 
                case SortOrder.DescriptionDesc:
                    return ((ProjectDTO) y).Description.CompareTo(((ProjectDTO) x).Description); 
                case SortOrder.EnabledAsc:
                    // For booleans false sorts before true, so EnabledAsc lists disabled projects
                    // first.
                    return ((ProjectDTO) x).Enabled.CompareTo(((ProjectDTO) y).Enabled); 
                case SortOrder.EnabledDesc:
                    return ((ProjectDTO) y).Enabled.CompareTo(((ProjectDTO) x).Enabled); 
                case SortOrder.CreateDateAsc:
                    return ((ProjectDTO) x).CreateDate.CompareTo(((ProjectDTO) y).CreateDate); 
                case SortOrder.CreateDateDesc:
                    return ((ProjectDTO) y).CreateDate.CompareTo(((ProjectDTO) x).CreateDate); 
                case SortOrder.LastModifiedDateAsc:
                    return ((ProjectDTO) x).LastModifiedDate.CompareTo(((ProjectDTO) y).LastModifiedDate); 
                case SortOrder.LastModifiedDateDesc:
                    return ((ProjectDTO) y).LastModifiedDate.CompareTo(((ProjectDTO) x).LastModifiedDate); 
                // A value outside the enum falls back to ascending Id order.
                default:
                    return ((ProjectDTO) x).Id.CompareTo(((ProjectDTO) y).Id); 
            }
        }
    }
}
