using GaldeZa.Helpers;
using GaldeZa.Models;

using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.DrillDown
{
    public partial class DrillDown
    {
        // Paramètres

        /// <summary>
        /// Tableau à 3 dimensions pour le drill-down.
        /// </summary>
        [Parameter]
        public DrillDownData DrillDownData { get; set; }

        /// <summary>
        /// Événement qui se déclenche lors du changement du paramètre DrillDownData.
        /// </summary> 
        [Parameter]
        public EventCallback<DrillDownData> DrillDownDataChanged { get; set; }

        /// <summary>
        /// Événement qui se déclenche lors de lorsqu'une ligne est dépliée.
        /// </summary> 
        [Parameter]
        public EventCallback<DrillDownRow> Expanded { get; set; }

        /// <summary>
        /// Événement qui se déclenche lors de lorsqu'une ligne est repliée.
        /// </summary> 
        [Parameter]
        public EventCallback<DrillDownRow> Collapsed { get; set; }

        /// <summary>
        /// Événement qui se déclenche le clic du texte d'une ligne.
        /// </summary> 
        [Parameter]
        public EventCallback<DrillDownRow> Clicked { get; set; }

        /// <summary>
        /// Événement qui se déclenche lors du chargement des sous-lignes de la ligne passée en paramètre.
        /// </summary>
        [Parameter]
        public EventCallback<DrillDownRow> GetSubRows { get; set; }

        // Variables

        // Attributes        

        [Parameter]
        public string CssClass { get; set; } = string.Empty;

        // Attributes

        // Variables

        // Méthodes

        private async Task ExpandedAsync(DrillDownRow row)
        {
            // The shared data is pushed back to the parent before the row event, so the parent's
            // binding holds the current selection and open state when its handler runs.
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await Expanded.InvokeAsync(row);
        }

        /// <summary>
        /// Collapse follows the same order as expand: the data is synced first, then the row event
        /// is raised.
        /// </summary>
        private async Task CollapsedAsync(DrillDownRow row)
        {
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await Collapsed.InvokeAsync(row);
        }

        private async Task ClickedAsync(DrillDownRow row)
        {
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await Clicked.InvokeAsync(row);
        }
        /// <summary>
        /// This relays a nested request to load sub-rows up to the page, which fills row.SubRows on
        /// the shared data.
        /// </summary>
        private async Task GetSubRowsAsync(DrillDownRow row)
        {
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await GetSubRows.InvokeAsync(row);
        }

        // Méthodes
    }
}
