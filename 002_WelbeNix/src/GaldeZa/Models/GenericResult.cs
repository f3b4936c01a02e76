/*
 * Carries a success flag and a message; IsOk starts true, so the parameterless constructor gives a
 * success with no message.
 */
namespace GaldeZa.Models;

public class GenericResult
{
	#region -- Constructeurs --
	public GenericResult()
	{
	}
	public GenericResult(bool isOk, string message)
	{
		this.IsOk = isOk;
		this.Message = message;
	}
	#endregion

	#region -- Propriétés --
	public bool IsOk { get; set; } = true;
	public string Message { get; set; }
	#endregion
}
