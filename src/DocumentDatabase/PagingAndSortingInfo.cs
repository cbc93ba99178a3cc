/*
 * Describes which slice and order of results to return. The defaults ask for everything unsorted:
 * start index 0, ItemsPerPage of IncludeAllItemsConstant (-1) meaning no page limit, and an empty
 * SortField, which makes SupportsSorting false.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.DocumentDatabase
{
    public class PagingAndSortingInfo
    {
        public const int IncludeAllItemsConstant = -1;

        public PagingAndSortingInfo()
        {
            StartIndex = 0;
            ItemsPerPage = IncludeAllItemsConstant;
            SortField = string.Empty;
            SortOrder = SortOrder.Ascending;
        }

        public int StartIndex { get; set; }
        public int ItemsPerPage { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "SortField is not a URI")]
        public string SortField { get; set; }
        public SortOrder SortOrder { get; set; }

        public bool SupportsSorting
        {
            get { return !(string.IsNullOrEmpty(SortField)); }
        }
    }
}
