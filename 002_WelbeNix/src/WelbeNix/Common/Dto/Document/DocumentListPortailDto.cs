/*
 * The portal counterpart of DocumentListDto, built from the portal folder and file shapes plus
 * breadcrumbs. All three lists start empty rather than null.
 */
using GaldeZa.Models;

namespace WelbeNix.Common.Dto.Document;

public class DocumentListPortailDto
{
    public List<DocumentDossierPortailDto> DocumentDossierPortailDtos { get; set; } = new List<DocumentDossierPortailDto>();
    public List<DocumentFichierPortailDto> DocumentFichierPortailDtos { get; set; } = new List<DocumentFichierPortailDto>();
    public List<GenericStringItem> Breadcrumbs { get; set; } = new List<GenericStringItem>();
}
