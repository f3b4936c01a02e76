/*
 * Holds an editable theme: its name, order and validity id, with a new Guid generated per
 * instance.
 */
namespace WelbeNix.Common.Dto.Application;

public class ThemeApplicationEditDto
{
	public int ThemeApplicationOrdre { get; set; }
	public int ThemeApplicationValiditeId { get; set; }
	public Guid ThemeApplicationUid { get; set; } = Guid.NewGuid();
	public string ThemeApplicationNom { get; set; } = string.Empty;
}
