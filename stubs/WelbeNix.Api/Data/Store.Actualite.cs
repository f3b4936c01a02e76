// Stand-in for the WelbeNix API server: news items (actualités) with the paths of their files, and the
// visibility and order rules that news, alerts and popups share.
using WelbeNix.Common.Dto.Actualite;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<Actualite> Actualites { get; } = new();

    /// <summary>True when the day falls inside the window; a bound applies only when its flag is set.</summary>
    public static bool IsInWindow(bool debutIs, DateTime debut, bool finIs, DateTime fin, DateTime day) =>
        (!debutIs || debut.Date <= day) && (!finIs || fin.Date >= day);

    /// <summary>Listing filter on one date of an item: the ticked Du/Au bounds apply; an item without that date (flag off) is kept.</summary>
    public static bool IsInRange(bool dateIs, DateTime date, bool duIs, DateTime du, bool auIs, DateTime au) =>
        !dateIs || ((!duIs || date.Date >= du.Date) && (!auIs || date.Date <= au.Date));

    /// <summary>Order of an item added at the end.</summary>
    public static int NextOrdre<T>(IEnumerable<T> items, Func<T, int> ordre) => items.Select(ordre).DefaultIfEmpty().Max() + 1;

    /// <summary>Swaps the order of the item with its neighbour of next higher (or next lower) order; false when the item is unknown.</summary>
    public static bool SwapOrdre<T>(List<T> items, Predicate<T> isItem, Func<T, int> ordre, Action<T, int> setOrdre, bool higher) where T : class
    {
        var item = items.Find(isItem);
        if (item == null) return false;
        var neighbour = higher ? items.Where(x => ordre(x) > ordre(item)).MinBy(ordre) : items.Where(x => ordre(x) < ordre(item)).MaxBy(ordre);
        if (neighbour != null)
        {
            var itemOrdre = ordre(item);
            setOrdre(item, ordre(neighbour));
            setOrdre(neighbour, itemOrdre);
        }
        return true;
    }
}

/// <summary>A stored news item: its edit data plus the paths of its files under /files/.</summary>
public class Actualite : ActualiteEditDto
{
    public string ActualiteDocumentFichierPath { get; set; } = string.Empty;
    public string ActualiteIllustrationFichierPath { get; set; } = string.Empty;

    public bool IsVisible(DateTime day) => Store.IsInWindow(ActualiteVisibiliteDebutIs, ActualiteVisibiliteDebutDate, ActualiteVisibiliteFinIs, ActualiteVisibiliteFinDate, day);

    /// <summary>On the home page ("A LA UNE") when at least one home bound is ticked and the day is inside them.</summary>
    public bool IsAccueil(DateTime day) =>
        (ActualiteAccueilDebutIs || ActualiteAccueilFinIs) && Store.IsInWindow(ActualiteAccueilDebutIs, ActualiteAccueilDebutDate, ActualiteAccueilFinIs, ActualiteAccueilFinDate, day);

    public ActualitePortailPreviewDto ToPreviewDto(DateTime day) => new()
    {
        ActualiteUid = ActualiteUid,
        ActualiteDate = ActualiteDate,
        ActualiteNom = ActualiteNom,
        ActualiteTagIs = ActualiteTagIs,
        ActualiteTagValeur = ActualiteTagValeur,
        ActualiteTagPredefinedColorId = ActualiteTagPredefinedColorId,
        ActualiteIntroduction = ActualiteIntroduction,
        ActualiteAccueilIs = IsAccueil(day),
    };
}
