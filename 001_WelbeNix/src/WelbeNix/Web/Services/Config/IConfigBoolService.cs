/*
 * Declares a get by byte id and a save, both returning ConfigBoolEditDto inside
 * GenericContentResult.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config
{
    public interface IConfigBoolService
    {
        Task<GenericContentResult<ConfigBoolEditDto>> GetConfigBoolEditDtoAsync(byte configBoolId);



        Task<GenericContentResult<ConfigBoolEditDto>> SaveConfigBoolEditDtoAsync(ConfigBoolEditDto configBoolEditDto);
    }
}
