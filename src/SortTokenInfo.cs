/*
 * Sort key for SearchDocuments: token name, token field and direction.
 */
namespace Cyriren.Search
{
    public class SortTokenInfo
    {
		public SortDirection	Direction	{ get; set; }
		public TokenSortField	Field		{ get; set; }
		public string 			Name		{ get; set; } = string.Empty;
    }
}
