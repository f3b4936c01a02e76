/*
 * Listing filter for companies: the sender and an optional search term that is empty by default.
 */
using System;

namespace WelbeNix.Common.Dto.Societe
{
    public class SocieteListingRequestDto
    {
        public string Sender { get; set; } = String.Empty;
        public string? SearchTerm { get; set; } = String.Empty;
    }
}
