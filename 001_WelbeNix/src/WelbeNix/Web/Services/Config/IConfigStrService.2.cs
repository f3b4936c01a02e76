using GaldeZa.Models;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config
{
    /// <summary>
    /// Reads and saves one text setting, chosen by its byte id.
    /// </summary>
    public interface IConfigStrService
    {
        Task<GenericContentResult<ConfigStrEditDto>> GetConfigStrEditDtoAsync(byte configStrId);



        Task<GenericContentResult<ConfigStrEditDto>> SaveConfigStrEditDtoAsync(ConfigStrEditDto configStrEditDto);
    }
}
