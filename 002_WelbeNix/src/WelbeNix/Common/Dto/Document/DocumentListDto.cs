/*
 * Groups folder and file DTO lists with a breadcrumb list of GenericStringItem. All three start as
 * empty lists rather than null.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Document;

public class DocumentListDto
{
    public List<DocumentDossierDto> DocumentDossierDtos { get; set; } = new List<DocumentDossierDto>();
    public List<DocumentFichierDto> DocumentFichierDtos { get; set; } = new List<DocumentFichierDto>();
    public List<GenericStringItem> Breadcrumbs { get; set; } = new List<GenericStringItem>();
}
