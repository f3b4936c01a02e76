/*
 * Declares two asynchronous calls keyed by the same Guid: one fetches a view DTO in a content
 * result, the other returns only a plain result.
 */
namespace WelbeNix.Web.Services.OneTimeSecret
{
    public interface IOneTimeSecretService
    {
        Task<GaldeZa.Models.GenericContentResult<WelbeNix.Common.Dto.OneTimeSecret.OneTimeSecretViewDto>> GetViewDtoAsync(Guid oneTimeSecretUid);
        Task<GaldeZa.Models.GenericResult> CheckViewDtoAsync(Guid oneTimeSecretUid);
    }
}
