/*
 * Declares a get by byte id and a save, both returning ConfigDecEditDto inside
 * GenericContentResult.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Config;

namespace WelbeNix.Web.Services.Config
{
    public interface IConfigDecService
    {
        Task<GenericContentResult<ConfigDecEditDto>> GetConfigDecEditDtoAsync(byte configDecId);



        Task<GenericContentResult<ConfigDecEditDto>> SaveConfigDecEditDtoAsync(ConfigDecEditDto configDecEditDto);
    }
}
