/*
 * Declares asynchronous operations on server errors, each addressed by an integer id: a download
 * returned as a string, a paged listing, and kill calls for one id, a list of ids, or all of them
 * at once with no argument.
 */
namespace WelbeNix.Web.Services.Maintenance
{
    public interface IMaintenanceServerErrorService
    {
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadAsync(int serverErrorId);
        Task<GaldeZa.Models.ListingData> GetListingAsync(GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto);
        Task<GaldeZa.Models.GenericResult> KillAllAsync();
        Task<GaldeZa.Models.GenericResult> KillAsync(int serverErrorId);
        Task<GaldeZa.Models.GenericResult> KillAsync(List<int> serverErrorIds);
    }
}
