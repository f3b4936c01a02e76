/*
 * Filter criteria for listing branches: the sender, an optional selected company, and a search
 * term that starts empty.
 */
using GaldeZa.Models;
using System;

namespace WelbeNix.Common.Dto.Societe
{
    public class SocieteAgenceListingRequestDto
    {
        public string Sender { get; set; } = String.Empty;
        public GenericStringItem? SocieteSelectedItem { get; set; }
        public string? SearchTerm { get; set; } = String.Empty;
    }
}
