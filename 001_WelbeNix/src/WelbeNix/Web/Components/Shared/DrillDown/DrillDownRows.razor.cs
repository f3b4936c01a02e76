using GaldeZa.Models;

using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.DrillDown
{
    public partial class DrillDownRows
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
        /// Rangée de lignes
        /// </summary>
        [Parameter]
        public DrillDownRowList Rows { get; set; }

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
        /// Événement qui se déclenche lors du clic du texte d'une ligne.
        /// </summary> 
        [Parameter]
        public EventCallback<DrillDownRow> Clicked { get; set; }

        /// <summary>
        /// Événement qui se déclenche lors du chargement des sous-lignes de la ligne passée en paramètre.
        /// </summary>
        [Parameter]
        public EventCallback<DrillDownRow> GetSubRows { get; set; }

        /// <summary>
        /// Indent step in pixels per level. A non-terminal row at level 1 gets (1 + 1) * 20 = 40
        /// px, a last-level row at level 2 gets 2 * 20 = 40 px, so leaf text lines up after the
        /// toggle button of its parent level.
        /// </summary>
        const int MarginLeftIndent = 20;

        // Paramètres

        // Méthodes

        protected async Task ToggleClickAsync(DrillDownRow row)
        {
            // Ouverture ou fermeture de la ligne
            row.IsChildrenOpen = row.IsChildrenOpen.Reverse();

            // Si les sous-lignes ne sont pas encore chargées, il faut les alimenter
            if (row.SubRows == null)
            {
                // A null SubRows means the sub-rows were never loaded, while an empty list means
                // they were loaded and there are none. Only null triggers a load, so each row is
                // fetched at most once.
                await GetSubRows.InvokeAsync(row);
            }

            // Si on veut ouvrir la ligne, tout se passe bien
            if (row.IsChildrenOpen)
            {
                // The open state has already been flipped above, so this branch reflects the new
                // state, not the old one.
                await Expanded.InvokeAsync(row);
            }
            // Sinon on referme la ligne
            else
            {
                await Collapsed.InvokeAsync(row);
            }
        }

        protected async Task TextClickAsync(DrillDownRow row)
        {
            // Selection is cleared across the whole tree, which needs the root rows. Without them
            // the click does nothing.
            if (DrillDownData == null)
            {
                return;
            }

            // This checks the root row list, not the clicked row's own list.
            if (DrillDownData.Rows == null) { return; }

            // Get previous selection
            bool wasSelected = row.IsSelected;

            // Deselect all rows
            DrillDownRowList.UnSelectAllRows(DrillDownData.Rows);

            // Set the multidimensional matrix
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            // Toggle row selection
            row.IsSelected = wasSelected.Reverse();

            // Si ouverture de ligne
            if (row.IsSelected)
            {
                // Si la ligne n'est pas "terminale" et les sous-lignes pas présentes en mémoire        
                if (row.LevelIndex < DrillDownData.Levels.Count - 1 && row.SubRows == null)
                {
                    // Last-level rows have no sub-rows, so loading is only requested above the
                    // last level and only when nothing is loaded yet.
                    await GetSubRows.InvokeAsync(row);
                }

                // On ouvre la ligne
                row.IsChildrenOpen = true;

                await Expanded.InvokeAsync(row);
            }
            // Si fermeture de ligne
            else
            {
                // Clicking an already selected row deselects it and closes its children.
                row.IsChildrenOpen = false;

                await Collapsed.InvokeAsync(row);
            }

            // On avertit le parent
            await Clicked.InvokeAsync(row);
        }

        /// <summary>
        /// Events from nested levels pass through here, syncing the data at each level on the way
        /// up to the root.
        /// </summary>
        private async Task ExpandedAsync(DrillDownRow row)
        {
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await Expanded.InvokeAsync(row);
        }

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
        private async Task GetSubRowsAsync(DrillDownRow row)
        {
            await DrillDownDataChanged.InvokeAsync(DrillDownData);

            await GetSubRows.InvokeAsync(row);
        }

        // Méthodes
    }
}
