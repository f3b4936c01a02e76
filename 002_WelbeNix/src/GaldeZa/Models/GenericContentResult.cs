/*
 * Wraps a typed Content with an IsOk flag and an optional Message. The single-argument constructor
 * marks success with no message, and ToGenericResult keeps the flag and message but drops the
 * content.
 */
namespace GaldeZa.Models;

public class GenericContentResult<T>
{
	#region -- Constructeurs --
	/// <summary>
	/// Leaves IsOk false, unlike GenericResult, whose IsOk defaults to true.
	/// </summary>
	public GenericContentResult()
	{
	}
	public GenericContentResult(T content)
	{
		this.IsOk = true;
		this.Content = content;
		this.Message = null;
	}
	public GenericContentResult(bool isOk, T content, string message = null)
	{
		this.IsOk = isOk;
		this.Content = content;
		this.Message = message;
	}
	#endregion

	#region -- Propriétés --
	public bool IsOk { get; set; }
	public T Content { get; set; }
	public string Message { get; set; }
	#endregion

	#region -- Méthodes usuelles --
	public GenericResult ToGenericResult()
	{
		return new GenericResult(this.IsOk, this.Message);
	}
	#endregion
}
