/*
 * Editable form of a company with identifier, code, name and validity id. ToString passes the code
 * and name to the FormatCode helper, the same rendering the branch form uses.
 */
using GaldeZa.Helpers;
using System;

namespace WelbeNix.Common.Dto.Societe
{
    public class SocieteEditDto
    {
        #region Societe
        public Guid SocieteUid { get; set; } = Guid.NewGuid();
        public String SocieteCode { get; set; } = String.Empty;
        public String SocieteNom { get; set; } = String.Empty;
        public Int32 SocieteValiditeId { get; set; }
        #endregion
        #region ValidationsInfos
        public override string ToString()
        {
            return this.SocieteCode.FormatCode(this.SocieteNom);
        } 
        #endregion
    }
}
