/*
 * Reporting shapes for processing delays. The first type is one row per application, with separate
 * production, test and overall delay figures. The second holds a list of those rows next to an
 * average for each figure, and the third is a standalone set of three overall averages. No average
 * is computed here, so callers fill the Moyenne fields themselves.
 */
using GaldeZa.Models;
using System;
using System.Collections.Generic;

namespace WelbeNix.Common.Dto.Reporting
{
    public class ReportingDelaisTraitementDataDto
    {
        public GenericStringItem ThemeApplication { get; set; } = new GenericStringItem();
        public GenericStringItem Application { get; set; } = new GenericStringItem();
        public bool UtilisateurApplicationProdExist { get; set; }
        public bool UtilisateurApplicationTestExist { get; set; }
        public Int32 DelaisTraitementProduction { get; set; }
        public Int32 DelaisTraitementTest { get; set; }
        public Int32 DelaisTraitementGlobal { get; set; }
    }
    public class ReportingDelaisTraitementDto
    {
        /// <summary>
        /// Starts as an empty list, so callers can add rows without a null check.
        /// </summary>
        public List<ReportingDelaisTraitementDataDto> ReportingDelaisTraitementDatas { get; set; } = new List<ReportingDelaisTraitementDataDto>();
        public Int32 DelaisTraitementMoyenneProduction { get; set; }
        public Int32 DelaisTraitementMoyenneTest { get; set; }
        public Int32 DelaisTraitementMoyenneGlobale { get; set; }
    }
    public class ReportingDelaisTraitementMoyenneGlobaleDto
    {        
        public Int32 ReportingDelaisTraitementMoyenneProductionGlobale { get; set; }
        public Int32 ReportingDelaisTraitementMoyenneTestGlobale { get; set; }
        public Int32 ReportingDelaisTraitementMoyenneGlobale { get; set; }
    }
}
