// Stand-in for the WelbeNix API server: the document library (folder tree, files, consultations).
using GaldeZa.Enums;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Document;
using WelbeNix.Common.Enums.TypeDocumentFichier;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<DocumentDossier> DocumentDossiers { get; } = new();
    public List<DocumentFichier> DocumentFichiers { get; } = new();

    /// <summary>One consultation per file URL asked for (read by the document-consultation report).</summary>
    public List<DocumentFichierHistorique> DocumentFichierHistoriques { get; } = new();

    /// <summary>The folder and its ancestors, root side first (empty for the root).</summary>
    public List<DocumentDossier> DocumentDossierPath(Guid documentDossierUid)
    {
        var path = new List<DocumentDossier>();
        for (var dossier = DocumentDossiers.Find(x => x.DocumentDossierUid == documentDossierUid); dossier != null && !path.Contains(dossier);
             dossier = DocumentDossiers.Find(x => x.DocumentDossierUid == dossier.DocumentDossierParentUid))
            path.Insert(0, dossier);
        return path;
    }

    /// <summary>"A - B": the names of the folder's path.</summary>
    public string DocumentDossierPathText(Guid documentDossierUid) => string.Join(" - ", DocumentDossierPath(documentDossierUid).Select(x => x.DocumentDossierNom));

    /// <summary>Crumb 0 is the root (Guid.Empty), then each folder down to the given one.</summary>
    public List<GenericStringItem> DocumentBreadcrumbs(Guid documentDossierUid) =>
        DocumentDossierPath(documentDossierUid).Select(x => new GenericStringItem(x.DocumentDossierUid.ToString(), x.DocumentDossierNom))
            .Prepend(new GenericStringItem(Guid.Empty.ToString(), "Documents")).ToList();

    /// <summary>Shown on the portal: the folder (Guid.Empty = root) and all its ancestors are visible.</summary>
    public bool DocumentDossierPortailIs(Guid documentDossierUid) =>
        documentDossierUid == Guid.Empty || DocumentDossierPath(documentDossierUid) is { Count: > 0 } path && path.All(x => x.DocumentDossierVisibleIs);

    public bool DocumentFichierPortailIs(DocumentFichier fichier) => fichier.DocumentFichierVisibleIs && DocumentDossierPortailIs(fichier.DocumentDossierParentUid);

    /// <summary>Swaps the item with its neighbour (step -1 up, +1 down) among its siblings; the first stays first.</summary>
    public static void Move<T>(List<T> siblings, T item, int step, Func<T, int> ordre, Action<T, int> setOrdre)
    {
        var ordered = siblings.OrderBy(ordre).ToList();
        for (var i = 0; i < ordered.Count; i++) setOrdre(ordered[i], i + 1);
        var index = ordered.IndexOf(item) + step;
        if (index < 0 || index >= ordered.Count) return;
        setOrdre(ordered[index], index + 1 - step);
        setOrdre(item, index + 1);
    }
}

public class DocumentDossier : DocumentDossierDto
{
    public int DocumentDossierValiditeId { get; set; }
}

public class DocumentFichier : DocumentFichierDto
{
    public int DocumentFichierValiditeId { get; set; }
    public string DocumentFichierUserFileName { get; set; } = string.Empty;

    /// <summary>Path under /files/ of an uploaded document; the stored link for a YouTube video.</summary>
    public string Path => TypeDocumentFichierId == TypeDocumentFichierEnum.Document ? "/files/documents/" + DocumentFichierFichierNom : DocumentFichierFichierNom;

    public bool ImageIs => TypeDocumentFichierId == TypeDocumentFichierEnum.Document && FileFormat.GetExtensions(FileFormatEnum.Photo).Contains(DocumentFichierFichierExtension);
}

/// <summary>One consultation of a file by a user.</summary>
public record DocumentFichierHistorique(Guid DocumentFichierUid, Guid UtilisateurUid, DateTime DocumentFichierHistoriqueDate);
