/*
 * Declares one asynchronous, parameterless call that returns a home DTO wrapped in a content
 * result.
 */
namespace WelbeNix.Web.Services.Home
{
    public interface IHomeService
    {
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.Home.HomeDto>> GetDtoAsync();
    }
}
