/*
 * Groups the portal applications of one theme. HasApplicationTest and HasApplicationProduction
 * each check whether at least one application has that environment, so a theme holding both kinds
 * returns true for both.
 */
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Common.Dto.Application;

public class ThemeApplicationPortailDto
{
	public Guid ThemeApplicationUid { get; set; } = Guid.Empty;
	public string ThemeApplicationNom { get; set; } = string.Empty;
	public List<ApplicationPortailDto> ApplicationPortailDtos { get; set; } = new List<ApplicationPortailDto>();
	public bool HasApplicationTest()
	{
		return this.ApplicationPortailDtos.Exists(x => x.EnvironnementApplicationId == EnvironnementApplicationEnum.Test);
	}
	public bool HasApplicationProduction()
	{
		return this.ApplicationPortailDtos.Exists(x => x.EnvironnementApplicationId == EnvironnementApplicationEnum.Production);
	}
}
