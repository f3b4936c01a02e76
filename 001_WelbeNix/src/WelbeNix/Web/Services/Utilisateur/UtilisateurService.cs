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
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Utilisateur
{
    /// <inheritdoc cref="IUtilisateurService" />
    public class UtilisateurService : IUtilisateurService
    {
        private IHttpClientService _httpClientService;
        private IListingService _listingService;
        private IJavascriptService _javascriptService;

        /// <summary>
        /// Constructeur
        /// </summary>
        public UtilisateurService(IHttpClientService httpClientService, IListingService listingService,
            IJavascriptService javascriptService)
        {
            _httpClientService = httpClientService;
            _listingService = listingService;
            _javascriptService = javascriptService;
        }

        /// <inheritdoc cref="IUtilisateurService.GetListingAsync" />
        public async Task<ListingData> GetListingAsync(UtilisateurListingRequestDto utilisateurListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing et sa pagination en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(utilisateurListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "Utilisateur/GetListing";
            // The listing built just above is passed in so the service can fill it with the rows
            // the API returns; the returned object replaces the local one, so read columns and
            // rows from the result, not from the instance passed in.
            listingData = await _listingService.CallListingApiAsync(apiRoute, listingRequestDto, listingData);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le listing
            return listingData;
        }

        /// <inheritdoc cref="IUtilisateurService.DownloadListingToExcelAsync" />
        public async Task<GenericContentResult<string>> DownloadListingToExcelAsync(
            UtilisateurListingRequestDto utilisateurListingRequestDto, ListingPagingRequestDto pagingRequestDto,
            UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing et sa pagination
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(utilisateurListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "Utilisateur/DownloadListingToExcel";
            // The export goes through the same column configuration and paging as the on-screen
            // listing, so a column changed in GetListingData changes the request sent for the
            // Excel file too.
            var result = await _listingService.CallExportExcelApiAsync(apiRoute, listingRequestDto);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            if (result.IsOk) return new GenericContentResult<string>(true, result.Content);
            // On failure the result from the listing service is handed back unchanged, carrying
            // its own status and messages; on success a new result is built holding only the
            // content string.
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.GetAddDtoAsync" />
        public async Task<GenericContentResult<UtilisateurAddDto>> GetAddDtoAsync()
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour récupérer l'objet en cours d'ajout et on le retourne
            string apiRoute = "Utilisateur/GetAddDto";
            // This call sends no body; the API returns the initial object for the add form.
            var result = await _httpClientService.PostToGenericContentResultAsync<UtilisateurAddDto>(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.DownloadCompletToExcelAsync" />
        public async Task<GenericContentResult<string>> DownloadCompletToExcelAsync(
            UtilisateurListingRequestDto utilisateurListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On construit le listing et sa pagination
            var listingData = GetListingData(currentUtilisateurSessionDto);

            // On converti les données du listing en objet à envoyer en API
            var listingRequestDto = listingData.GetRequestDto(utilisateurListingRequestDto, pagingRequestDto);

            // On appelle l'API contenant le listing et on retourne les données
            string apiRoute = "Utilisateur/DownloadCompletToExcel";
            // Unlike the listing export, this result is returned as received, whether or not the
            // call succeeded.
            var result = await _listingService.CallExportExcelApiAsync(apiRoute, listingRequestDto);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.GetEditDtoAsync" />
        public async Task<GenericContentResult<UtilisateurEditDto>> GetEditDtoAsync(Guid utilisateurUid)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour récupérer l'objet en cours d'édition et on le retourne
            string apiRoute = "Utilisateur/GetEditDto";
            // The identifier goes in the query string, URL-encoded, while the request itself is a
            // POST with no body.
            apiRoute += "?utilisateurUid=" + WebUtility.UrlEncode(utilisateurUid.ToString());
            var result = await _httpClientService.PostToGenericContentResultAsync<UtilisateurEditDto>(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.SaveAddDtoAsync" />
        public async Task<GenericContentResult<UtilisateurAddDto>> SaveAddDtoAsync(
            UtilisateurAddDto utilisateurAddDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer l'objet en cours d'édition et on le retourne
            string apiRoute = "Utilisateur/SaveAddDto";
            // The same serialized body shape is used by the check, save, validate and send-mail
            // calls; the StringContent is disposed when the method returns, after the awaited call
            // has completed.
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurAddDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericContentResultAsync<UtilisateurAddDto>(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.SaveEditDtoAsync" />
        public async Task<GenericContentResult<UtilisateurEditDto>> SaveEditDtoAsync(
            UtilisateurEditDto utilisateurEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer l'objet en cours d'édition et on le retourne
            string apiRoute = "Utilisateur/SaveEditDto";
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericContentResultAsync<UtilisateurEditDto>(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.ValidateDeclarationAsync" />
        public async Task<GenericContentResult<UtilisateurEditDto>> ValidateDeclarationAsync(
            UtilisateurEditDto utilisateurEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer l'objet en cours d'édition et on le retourne
            string apiRoute = "Utilisateur/ValidateDeclaration";
            // Validating a declaration sends the full edit object and returns an updated one, so
            // the caller is expected to replace its copy with the result's content.
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericContentResultAsync<UtilisateurEditDto>(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.RejectDeclarationAsync" />
        public async Task<GenericResult> RejectDeclarationAsync(UtilisateurRefusDto utilisateurRefusDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour envoyer le refus et on retourne le résultat
            string apiRoute = "Utilisateur/RejectDeclaration";
            // Rejection returns only a status, with no updated object, unlike validation.
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurRefusDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.CheckAddDtoAsync" />
        public async Task<GenericResult> CheckAddDtoAsync(UtilisateurAddDto utilisateurAddDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API permettant de vérifier l'objet en cours d'édition et on retourne le résultat
            string apiRoute = "Utilisateur/CheckAddDto";
            // Checking only reports whether the object is acceptable; nothing is saved by this
            // call.
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurAddDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.CheckEditDtoAsync" />
        public async Task<GenericResult> CheckEditDtoAsync(UtilisateurEditDto utilisateurEditDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API permettant de vérifier l'objet en cours d'édition et on retourne le résultat
            string apiRoute = "Utilisateur/CheckEditDto";
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurEditDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.DeleteAsync" />
        public async Task<GenericResult> DeleteAsync(Guid utilisateurUid)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API pour supprimer l'objet et on retourne le résultat
            string apiRoute = "Utilisateur/Delete";
            // Deletion takes the identifier alone in the query string and returns only a status.
            apiRoute += "?utilisateurUid=" + WebUtility.UrlEncode(utilisateurUid.ToString());
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute);

            // On tente de cacher le loading si nécessaire
            await _javascriptService.HidePageLoadingAsync();

            // On retourne le résultat
            return result;
        }

        /// <inheritdoc cref="IUtilisateurService.UtilisateurSendMailAsync" />
        public async Task<GenericResult> UtilisateurSendMailAsync(UtilisateurSendMailDto utilisateurSendMailDto)
        {
            // On tente d'afficher le loading si besoin
            await _javascriptService.ShowPageLoadingAsync();

            // On appelle l'API permettant d'envoyer le mail et on retourne le résultat
            string apiRoute = "Utilisateur/UtilisateurSendMail";
            // The mail content is sent as JSON in the request body, and the result carries only a
            // status.
            string jsonString = SerializationTextJsonHelper.Serialize(utilisateurSendMailDto);
            using var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            var result = await _httpClientService.PostToGenericResultAsync(apiRoute,
                stringContent);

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
            listingData.Columns.Add("Matricule", null, nameof(UtilisateurGetDto.UtilisateurMatriculeCode),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 5, true, false, true, null, null, null, null, null);
            // Column widths here are 5, 20, 20, 15, 5, 5, 10, 10 and 10, for a total of 100; keep
            // that total when a width is changed.
            listingData.Columns.Add("Nom", null, nameof(UtilisateurGetDto.UtilisateurNom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Prénom", null, nameof(UtilisateurGetDto.UtilisateurPrenom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("E-mail", null, nameof(UtilisateurGetDto.UtilisateurMail),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 15, true, false, true, null, null, null, null, null);
            // The entry date and exit date columns share the header "Date" and differ only by the
            // second label.
            listingData.Columns.Add("Date", "d'entrée", nameof(UtilisateurGetDto.UtilisateurDebutDate),
                DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 5, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Date", "de sortie", nameof(UtilisateurGetDto.UtilisateurFinDate),
                DataTypeEnum.Date, null, HorizontalAlignmentEnum.Left, 5, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Profil", null, nameof(UtilisateurGetDto.ProfilUtilisateurNom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Manager", null, nameof(UtilisateurGetDto.UtilisateurManagerNomComplet),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true, null, null, null, null, null);
            listingData.Columns.Add("Statut", null, nameof(UtilisateurGetDto.StatutUtilisateurNom),
                DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 10, true, false, true, null, null, null, null, null);

            // On configure la colonne contenant l'identifiant de ligne
            listingData.RowIdentifierColumnName = nameof(UtilisateurGetDto.UtilisateurUid);

            // On définit l'action par défaut
            if (currentUtilisateurSessionDto.IsAdministrateurOrManager()) listingData.DefaultAction = "edit";

            // On crée les actions disponibles
            if (currentUtilisateurSessionDto.IsAdministrateurOrManager())
                listingData.Actions.Add("delete", "ico-cross-black", "Supprimer");

            // Users who are neither administrator nor manager get no default action and no delete
            // action, so the listing is read-only for them.
            return listingData;
        }
    }
}
