using GaldeZa.Enums;
using WelbeNix.Common.Enums.PredefinedColor;

namespace WelbeNix.Common.Dto.Actualite;

public class ActualiteEditDto
{
	/// <summary>
	/// Fresh Guid per instance; replace it when loading a stored item.
	/// </summary>
	public Guid ActualiteUid { get; set; } = Guid.NewGuid();
	public DateTime ActualiteDate { get; set; } = DateTime.Today;
	public string ActualiteNom { get; set; } = string.Empty;
	/// <summary>
	/// The tag text and colour only matter when this flag is set.
	/// </summary>
	public bool ActualiteTagIs { get; set; }
	public string ActualiteTagValeur { get; set; } = string.Empty;
	/// <summary>
	/// No initializer, so it holds the enum's zero value until assigned.
	/// </summary>
	public PredefinedColorEnum ActualiteTagPredefinedColorId { get; set; }
	public string ActualiteIntroduction { get; set; } = string.Empty;
	public string ActualiteContent { get; set; } = string.Empty;
	public string ActualiteDocumentFichierNom { get; set; } = string.Empty;
	public string ActualiteDocumentFichierExtension { get; set; } = string.Empty;
	public string ActualiteIllustrationFichierNom { get; set; } = string.Empty;
	public string ActualiteIllustrationFichierExtension { get; set; } = string.Empty;
	/// <summary>
	/// Visibility and home-page windows each have a start and end flag; a date counts only when its
	/// flag is true, otherwise that bound is open.
	/// </summary>
	public bool ActualiteVisibiliteDebutIs { get; set; }
	public bool ActualiteVisibiliteFinIs { get; set; }
	public bool ActualiteAccueilDebutIs { get; set; }
	public bool ActualiteAccueilFinIs { get; set; }
	public DateTime ActualiteVisibiliteDebutDate { get; set; } = DateTime.Today;
	public DateTime ActualiteVisibiliteFinDate { get; set; } = DateTime.Today;
	public DateTime ActualiteAccueilDebutDate { get; set; } = DateTime.Today;
	public DateTime ActualiteAccueilFinDate { get; set; } = DateTime.Today;
	public int ActualiteOrdre { get; set; }
	public int ActualiteValiditeId { get; set; }

	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public string ActualiteDocumentFichierUserFileName { get; set; } = string.Empty;
	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public FileStateEnum ActualiteDocumentFichierFileState { get; set; } = FileStateEnum.NoFile;
	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public string ActualiteDocumentFichierNewFileName { get; set; } = string.Empty;
	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public string ActualiteIllustrationFichierUserFileName { get; set; } = string.Empty;
	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public FileStateEnum ActualiteIllustrationFichierFileState { get; set; } = FileStateEnum.NoFile;
	/// <summary>Ces propriétés sont nécessaires pour conserver la durée de vie du fichier le temps de la sauvegarde (les extensions n'ont pas la même durée de vie)</summary>
	public string ActualiteIllustrationFichierNewFileName { get; set; } = string.Empty;
}
