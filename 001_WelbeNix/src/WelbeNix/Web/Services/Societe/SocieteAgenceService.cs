using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Societe
{
    /// <inheritdoc cref="ISocieteAgenceService" />
    public class SocieteAgenceService : ISocieteAgenceService
    {
        private IHttpClientService _httpClientService;
        private IListingService _listingService;
        private IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public SocieteAgenceService(IHttpClientService httpClientService, IListingService listingService,
            IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <inheritdoc cref="ISocieteAgenceService.GetListingAsync" />
        public async Task<ListingData> GetListingAsync(SocieteAgenceListingRequestDto societeAgenceListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing et sa pagination en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(societeAgenceListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "SocieteAgence/GetListing";
            listingData = await _listingService.CallListingApiAsync(apiRoute, listingRequestDto, listingData);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le listing
            return listingData;
        }

        /// <inheritdoc cref="ISocieteAgenceService.DownloadListingToExcelAsync" />
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(
            SocieteAgenceListingRequestDto societeAgenceListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing et sa pagination
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(societeAgenceListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "SocieteAgence/DownloadListingToExcel";
            // On failure the result from the listing service is passed back unchanged; on success
            // only its content string is rewrapped.
            var result = await _listingService.CallExportExcelApiAsync(apiRoute, listingRequestDto);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            if (result.IsOk) return new GenericContentResult<string>(true, result.Content);
            return result;
        }

        /// <inheritdoc cref="ISocieteAgenceService.GetEditDtoAsync" />
        public async Task<GenericContentResult<SocieteAgenceEditDto>> GetEditDtoAsync(Guid societeAgenceUid)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour récupérer l'objet en cours d'édition et on le retourne
            string apiRoute = "SocieteAgence/GetEditDto";
            // The branch identifier goes in the query string, URL-encoded, on a POST with no body.
            apiRoute += "?societeAgenceUid=" + WebUtility.UrlEncode(societeAgenceUid.ToString());
            var result = await _httpClientService.PostToGenericContentResultAsync<SocieteAgenceEditDto>(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteAgenceService.CheckEditDtoAsync" />
        public async Task<GenericResult> CheckEditDtoAsync(SocieteAgenceEditDto societeAgenceEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API permettant de vérifier l'objet en cours d'édition et on retourne le résultat
            string apiRoute = "SocieteAgence/CheckEditDto";
            // Checking only validates the branch on the API side; nothing is saved.
            string jsonString = SerializationTextJsonHelper.Serialize(societeAgenceEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteAgenceService.SaveEditDtoAsync" />
        public async Task<GenericContentResult<SocieteAgenceEditDto>> SaveEditDtoAsync(
            SocieteAgenceEditDto societeAgenceEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer l'objet en cours d'édition et on le retourne
            string apiRoute = "SocieteAgence/SaveEditDto";
            string jsonString = SerializationTextJsonHelper.Serialize(societeAgenceEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            // The saved branch is returned by the API and should replace the caller's copy.
            var result = await _httpClientService.PostToGenericContentResultAsync<SocieteAgenceEditDto>(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteAgenceService.DeleteAsync" />
        public async Task<GenericResult> DeleteAsync(Guid societeAgenceUid)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour supprimer l'objet et on retourne le résultat
            string apiRoute = "SocieteAgence/Delete";
            // Deletion sends only the identifier in the query string and returns a status without
            // content.
            apiRoute += "?societeAgenceUid=" + WebUtility.UrlEncode(societeAgenceUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <summary>
        /// Retourne l'objet qui contiendra les données de configuration du listing ainsi que les données à afficher
        /// </summary>
        private static ListingData GetListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On instancie un nouvel objet
            var listingData = new ListingData();

            // On configure les colonnes
            listingData.Columns.Add("Code", null, nameof(SocieteAgenceGetDto.SocieteAgenceCode),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true, null, null, null, null, null);
            // Widths here are 20, 40 and 40, for a total of 100; keep that total when changing
            // one.
            listingData.Columns.Add("Libellé", null, nameof(SocieteAgenceGetDto.SocieteAgenceNom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 40, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Société", null, nameof(SocieteAgenceGetDto.SocieteNomComplet),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 40, true, false, true, null, null, null, null, null);

            // On configure la colonne contenant l'identifiant de ligne
            listingData.RowIdentifierColumnName = nameof(SocieteAgenceGetDto.SocieteAgenceUid);

            // On définit l'action par défaut et les actions possibles
            if (currentUtilisateurSessionDto.IsAdministrateur())
            {
                // Only administrators get the edit default action and delete, which is stricter
                // than the employee listing where managers also get them.
                listingData.DefaultAction = "edit";
                listingData.Actions.Add("delete", "ico-cross-black", "Supprimer");
            }

            // For anyone else the listing has no default action and no actions, so it is
            // read-only.
            return listingData;
        }
    }
}
