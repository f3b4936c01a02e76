/*
 * Pairs the request filter for a user processing-delay report listing with its listing data,
 * creating both up front so readers and binders find non-null objects until a caller replaces
 * them.
 */
using GaldeZa.Models;
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Web.Dto.Reporting
{
    public class ReportingDelaisTraitementUtilisateurListingDto
    {
        /// <summary>
        /// Request filter object
        /// </summary>
        public ReportingDelaisTraitementUtilisateurListingRequestDto ReportingDelaisTraitementUtilisateurListingRequestDto { get; set; } = new ReportingDelaisTraitementUtilisateurListingRequestDto();

        /// <summary>
        /// Listing data object
        /// </summary>
        public ListingData ReportingDelaisTraitementUtilisateurListingData { get; set; } = new ListingData();
    }
}
