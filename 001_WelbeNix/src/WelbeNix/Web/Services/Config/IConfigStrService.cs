using GaldeZa.Models;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config;

/// <summary>
/// Contract for reading and saving one configuration value by its byte id.
/// Reads and saves one text setting, chosen by its byte id.
/// </summary>
public interface IConfigStrService
{
   Task<GenericContentResult<ConfigStrEditDto>> GetConfigStrEditDtoAsync(byte configStrId);
   Task<GenericContentResult<ConfigStrEditDto>> SaveConfigStrEditDtoAsync(ConfigStrEditDto configStrEditDto);
}
