/*
 * Contract for a colour source that returns System.Drawing.Color values or HTML strings. Only the
 * HTML overload that takes text defaults forceUnique to true.
 */
using System.Drawing;

namespace GaldeZa.Services;

public interface IRandomColorService
{
    Color GetNextColor();
    string GetNextHtmlColor();
    Color GetRandomColor();
    Color GetRandomColor(string text, bool forceUnique);
    string GetRandomHtmlColor();
    string GetRandomHtmlColor(string text, bool forceUnique = true);
    void Initialize(RandomColorService.ModeEnum mode = RandomColorService.ModeEnum.StartAtFirstIndex, int index = -1);
}
