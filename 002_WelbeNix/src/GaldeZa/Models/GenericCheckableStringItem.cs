/*
 * Pairs a string identifier with display text and a checked flag, for items in a list that can be
 * ticked. ToString returns the text, and ToGenericStringItem drops the flag to give back the plain
 * pair.
 */
using GaldeZa.Helpers;

namespace GaldeZa.Models;

public class GenericCheckableStringItem
{
	#region -- Constructeurs --
	public GenericCheckableStringItem()
	{
	}
	public GenericCheckableStringItem(string id, string text, bool isCheck)
	{
		this.Id = id;
		this.Text = text;
		this.IsChecked = isCheck;
	}
	#endregion

	#region -- Propriétés --
	public string Id { get; set; } = string.Empty;
	public string Text { get; set; } = string.Empty;
	public bool IsChecked { get; set; }
	#endregion

	#region -- Méthodes standards --
	public override string ToString()
	{
		return this.Text;
	}
	public GenericStringItem ToGenericStringItem()
	{
		return new GenericStringItem(this.Id, this.Text);
	}
	#endregion

	#region -- Méthodes usuelles --
	/// <summary>
	/// True when Id equals the text of Constants.Empty, None or All; the == comparison is ordinal
	/// and case-sensitive.
	/// </summary>
	public bool IsConstant()
	{
		return
			this.Id == Constants.Constants.Empty.ToString() ||
			this.Id == Constants.Constants.None.ToString() ||
			this.Id == Constants.Constants.All.ToString();
	}
	/// <summary>
	/// Unlike the GenericStringItem check, this one does not exclude the constant ids; a null or
	/// empty Id returns false without parsing.
	/// </summary>
	public bool IsValidAndNotEmptyGuid()
	{
		return
			!string.IsNullOrEmpty(this.Id) &&
			this.Id != Guid.Empty.ToString() &&
			Guid.TryParse(this.Id, out _);
	}
	#endregion
}
