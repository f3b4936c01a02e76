/*
 * Declares two asynchronous calls for an account edit DTO: fetch it by Utilisateur Guid and save
 * it, each returning the DTO in a content result.
 */
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Utilisateur
{
    public interface IUtilisateurAccountService
    {
        Task<GaldeZa.Models.GenericContentResult<UtilisateurAccountEditDto>> GetEditDtoAsync(Guid utilisateurUid);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurAccountEditDto>> SaveEditDtoAsync(UtilisateurAccountEditDto utilisateurAccountEditDto);
    }
}
