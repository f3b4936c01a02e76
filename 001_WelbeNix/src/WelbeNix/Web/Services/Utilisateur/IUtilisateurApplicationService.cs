/*
 * Declares asynchronous operations on UtilisateurApplication records, most of them keyed by the
 * record's own Guid. Add, edit, refus and activate DTOs each have a get call and a save or action
 * call. The add and refus saves return their DTO in a content result, while the edit save and the
 * activation calls return a bare result. Cancel, delete and validate need only the record Guid.
 */
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Application;

namespace WelbeNix.Web.Services.Utilisateur
{
    public interface IUtilisateurApplicationService
    {
        Task<GaldeZa.Models.GenericResult> ActivateAsync(UtilisateurApplicationActivateDto utilisateurApplicationActivateDto);
        Task<GaldeZa.Models.GenericResult> CancelActivateAsync(Guid utilisateurApplicationUid);
        Task<GaldeZa.Models.GenericResult> CreateActivateAsync(UtilisateurApplicationActivateDto utilisateurApplicationActivateDto);
        Task<GaldeZa.Models.GenericResult> DeleteAsync(Guid utilisateurApplicationUid);
        /// <summary>
        /// Unlike the edit and refus getters, this needs both an application Guid and an
        /// Utilisateur Guid rather than a record Guid.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationAddDto>> GetAddDtoAsync(Guid applicationUid, Guid utilisateurUid);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationEditDto>> GetEditDtoAsync(Guid utilisateurApplicationUid);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationRefusDto>> GetRefusDtoAsync(Guid utilisateurApplicationUid);
        /// <summary>
        /// Every argument is nullable, including the environment enum, so a caller may leave any of
        /// them unset.
        /// </summary>
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationActivateDto>> GetUtilisateurApplicationActivateDtoAsync(Guid? utilisateurApplicationUid, Guid? applicationUid, EnvironnementApplicationEnum? environnementApplicationId, Guid? utilisateurUid);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationAddDto>> SaveAddDtoAsync(UtilisateurApplicationAddDto utilisateurApplicationAddDto);
        Task<GaldeZa.Models.GenericResult> SaveEditDtoAsync(UtilisateurApplicationEditDto utilisateurApplicationEditDto);
        Task<GaldeZa.Models.GenericContentResult<UtilisateurApplicationRefusDto>> SaveRefusDtoAsync(UtilisateurApplicationRefusDto utilisateurApplicationRefusDto);
        Task<GaldeZa.Models.GenericResult> ValidateAsync(Guid utilisateurApplicationUid);
    }
}
