using GaldeZa.Dto;
using System;

namespace GaldeZa.Models
{
    //Class contenant des paramètres qui sont envoyés à l'exécution de l'action
    public class OnListingActionClickArgs 
    {
        public ListingAction Action { get; set; }
        public string RowIdentifierValue { get; set; }

        /// <summary>
        /// Both properties start non-null, so handlers can read them without a null check.
        /// </summary>
        public OnListingActionClickArgs() 
        {
            this.Action = new ListingAction();
            this.RowIdentifierValue = string.Empty;
        }
    }
}
