/*
 * Pairs a string identifier with display text, and ToString gives the text. The IsValidAndNotEmpty
 * checks tell whether Id holds a usable Guid, Int16, Int32 or boolean-as-int value; the Guid and
 * integer checks first reject a null or empty Id and the Empty, None and All constants.
 */
using GaldeZa.Helpers;

namespace GaldeZa.Models;

public class GenericStringItem
{
	#region -- Constructeurs --
	public GenericStringItem()
	{
	}
	public GenericStringItem(string id)
	{
		this.Id = id;
	}
	public GenericStringItem(string id, string text)
	{
		this.Id = id;
		this.Text = text;
	}
	#endregion

	#region -- Propriétés --
	public string Id { get; set; } = string.Empty;
	public string Text { get; set; } = string.Empty;
	#endregion

	#region -- Méthodes standards --
	public override string ToString()
	{
		return this.Text;
	}
	public GenericCheckableStringItem ToGenericCheckableStringItem()
	{
		return new GenericCheckableStringItem(this.Id, this.Text, false);
	}
	#endregion

	#region -- Méthodes usuelles --
	public bool IsConstant()
	{
		return
			this.Id == Constants.Constants.Empty.ToString() ||
			this.Id == Constants.Constants.None.ToString() ||
			this.Id == Constants.Constants.All.ToString();
	}
	public bool IsValidAndNotEmptyGuid()
	{
		return
			!string.IsNullOrEmpty(this.Id) &&
			!this.IsConstant() &&
			this.Id != Guid.Empty.ToString() &&
			Guid.TryParse(this.Id, out _);
	}
	public bool IsValidAndNotEmptyInt16()
	{
		return
			!string.IsNullOrEmpty(this.Id) &&
			!this.IsConstant() &&
			Int16Helper.IsInt16Exact(this.Id);
	}
	public bool IsValidAndNotEmptyInt32()
	{
		return
			!string.IsNullOrEmpty(this.Id) &&
			!this.IsConstant() &&
			Int32Helper.IsInt32Exact(this.Id);
	}
	/// <summary>
	/// Unlike the other checks, this one skips the empty and constant tests and relies wholly on
	/// BooleanHelper.IsIntString.
	/// </summary>
	public bool IsValidAndNotEmptyIntBoolean()
	{
		return BooleanHelper.IsIntString(this.Id);
	}
	#endregion
}
