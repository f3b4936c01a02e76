/*
 * Pairs a parent column name with an int value; the name defaults to empty and the value to zero.
 */
namespace GaldeZa.Models;

public class ParentIdColumn
{
	#region -- Constructeurs --
	public ParentIdColumn() { }
	public ParentIdColumn(string parentColumnName, int parentColumnValue)
	{
		this.ParentColumnName = parentColumnName;
		this.ParentColumnValue = parentColumnValue;
	}
	#endregion

	#region -- Propriétés --
	public string ParentColumnName { get; set; } = string.Empty;
	public int ParentColumnValue { get; set; }
	#endregion
}
