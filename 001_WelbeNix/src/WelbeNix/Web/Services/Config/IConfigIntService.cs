/*
 * Declares a get by byte id and a save, both returning ConfigIntEditDto inside
 * GenericContentResult.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config
{
    public interface IConfigIntService
    {
        Task<GenericContentResult<ConfigIntEditDto>> GetConfigIntEditDtoAsync(byte configIntId);



        Task<GenericContentResult<ConfigIntEditDto>> SaveConfigIntEditDtoAsync(ConfigIntEditDto configIntEditDto);
    }
}
