/*
 * Drill-down request whose identifier, level and value-column lists start empty and whose three
 * flags default to false. Caller-specific Parameters of type T stay null unless set.
 */
namespace GaldeZa.Dto;

public class DrillDownRequestDto<T>
{
    public DrillDownRowIdentifierListRequestDto ParentRowIdentifiers { get; set; } = new();
    public DrillDownLevelListRequestDto Levels { get; set; } = new();
    public DrillDownValueColumnListRequestDto ValueColumns { get; set; } = new();

    public bool HideHeader { get; set; }
    public bool HideTotal { get; set; }
    public bool AutoRemoveOneEntryTopLevel { get; set; }

    public T? Parameters { get; set; }
}
