/*
 * The Guid counterpart of ParentIdColumn: it pairs a parent column name with a Guid value,
 * defaulting to an empty name and Guid.Empty.
 */
namespace GaldeZa.Models;

public class ParentUidColumn
{
	#region -- Constructeurs --
	public ParentUidColumn() { }
	public ParentUidColumn(string parentColumnName, Guid parentColumnValue)
	{
		this.ParentColumnName = parentColumnName;
		this.ParentColumnValue = parentColumnValue;
	}
	#endregion

	#region -- Propriétés --
	public string ParentColumnName { get; set; } = string.Empty;
	public Guid ParentColumnValue { get; set; } = Guid.Empty;
	#endregion
}
