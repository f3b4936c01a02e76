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
    /// <inheritdoc cref="ISocieteService" />
    public class SocieteService : ISocieteService
    {
        private IHttpClientService _httpClientService;
        private IListingService _listingService;
        private IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public SocieteService(IHttpClientService httpClientService, IListingService listingService,
            IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <inheritdoc cref="ISocieteService.GetListingAsync" />
        public async Task<ListingData> GetListingAsync(SocieteListingRequestDto societeListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing et sa pagination en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(societeListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "Societe/GetListing";
            listingData = await _listingService.CallListingApiAsync(apiRoute, listingRequestDto, listingData);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le listing
            return listingData;
        }

        /// <inheritdoc cref="ISocieteService.DownloadListingToExcelAsync" />
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(
            SocieteListingRequestDto societeListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing et sa pagination
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(societeListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "Societe/DownloadListingToExcel";
            // On failure the listing service's result is passed back as it is; on success only its
            // content string is rewrapped.
            var result = await _listingService.CallExportExcelApiAsync(apiRoute, listingRequestDto);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            if (result.IsOk) return new GenericContentResult<string>(true, result.Content);
            return result;
        }

        /// <inheritdoc cref="ISocieteService.GetEditDtoAsync" />
        public async Task<GenericContentResult<SocieteEditDto>> GetEditDtoAsync(Guid societeUid)
        {            
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour récupérer l'objet en cours d'édition et on le retourne
            string apiRoute = "Societe/GetEditDto";
            // The company identifier goes URL-encoded in the query string, and the POST carries no
            // body.
            apiRoute += "?societeUid=" + WebUtility.UrlEncode(societeUid.ToString());
            var result = await _httpClientService.PostToGenericContentResultAsync<SocieteEditDto>(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteService.CheckEditDtoAsync" />
        public async Task<GenericResult> CheckEditDtoAsync(SocieteEditDto societeEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API permettant de vérifier l'objet en cours d'édition et on retourne le résultat
            string apiRoute = "Societe/CheckEditDto";
            // Checking only validates the company on the API side and saves nothing.
            string jsonString = SerializationTextJsonHelper.Serialize(societeEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteService.SaveEditDtoAsync" />
        public async Task<GenericContentResult<SocieteEditDto>> SaveEditDtoAsync(SocieteEditDto societeEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer l'objet en cours d'édition et on le retourne
            string apiRoute = "Societe/SaveEditDto";
            string jsonString = SerializationTextJsonHelper.Serialize(societeEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            // The saved company is returned by the API and should replace the caller's copy.
            var result = await _httpClientService.PostToGenericContentResultAsync<SocieteEditDto>(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="ISocieteService.DeleteAsync" />
        public async Task<GenericResult> DeleteAsync(Guid societeUid)
        {            
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour supprimer l'objet et on retourne le résultat
            string apiRoute = "Societe/Delete";
            // Deletion sends only the identifier and returns a status without content.
            apiRoute += "?societeUid=" + WebUtility.UrlEncode(societeUid.ToString());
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
            listingData.Columns.Add("Code", null, nameof(SocieteGetDto.SocieteCode),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true, null, null, null, null, null);
            // Widths here are 20 and 80, for a total of 100; keep that total when changing one.
            listingData.Columns.Add("Libellé", null, nameof(SocieteGetDto.SocieteNom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 80, true, false, true, null, null, null, null, null);

            // On configure la colonne contenant l'identifiant de ligne
            listingData.RowIdentifierColumnName = nameof(SocieteGetDto.SocieteUid);

            // On définit l'action par défaut et les actions possibles
            if (currentUtilisateurSessionDto.IsAdministrateur())
            {
                // Only administrators get the edit default action and delete; for everyone else
                // the company listing stays read-only.
                listingData.DefaultAction = "edit";
                listingData.Actions.Add("delete", "ico-cross-black", "Supprimer");
            }

            return listingData;
        }
    }
}
