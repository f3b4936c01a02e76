/*
 * Editable form of a company branch with its identifier, parent company reference, code, name and
 * validity id; ToString passes the code and name to the FormatCode helper.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;
using System;

namespace WelbeNix.Common.Dto.Societe
{
    public class SocieteAgenceEditDto
    {
        #region SocieteAgence
        /// <summary>
        /// Each new instance gets a fresh Guid unless a caller or deserializer assigns one.
        /// </summary>
        public Guid SocieteAgenceUid { get; set; } = Guid.NewGuid();
        public GenericStringItem Societe { get; set; } = new GenericStringItem();
        public String SocieteAgenceCode { get; set; } = String.Empty;
        public String SocieteAgenceNom { get; set; } = String.Empty;
        public Int32 SocieteAgenceValiditeId { get; set; }
        #endregion
        #region ValidationsInfos
        public override string ToString()
        {
            return this.SocieteAgenceCode.FormatCode(this.SocieteAgenceNom);
        }
        #endregion
    }
}
