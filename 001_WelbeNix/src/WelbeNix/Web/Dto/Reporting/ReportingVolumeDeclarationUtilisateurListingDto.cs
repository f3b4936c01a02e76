/*
 * Pairs the request filter for a user declaration-volume report listing with its listing data,
 * creating both up front so readers and binders find non-null objects until a caller replaces
 * them.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Web.Dto.Reporting
{
    public class ReportingVolumeDeclarationUtilisateurListingDto
    {
        /// <summary>
        /// Request filter object
        /// </summary>
        public ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationUtilisateurListingRequestDto { get; set; } = new ReportingVolumeDeclarationUtilisateurListingRequestDto();

        /// <summary>
        /// Listing data object
        /// </summary>
        public ListingData ReportingVolumeDeclarationUtilisateurListingData { get; set; } = new ListingData();
    }
}
