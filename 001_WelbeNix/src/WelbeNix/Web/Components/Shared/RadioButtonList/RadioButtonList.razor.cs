/*
 * Shows a list of string items fetched by POSTing to ApiRequestUri and tracks one selected item.
 * Each time parameters arrive, the URI is compared with the one last loaded, and only a change
 * triggers a new fetch. After the first pass, a URI change also clears the selection. Selection
 * changes, from clicks or from clearing, go through one setter that raises SelectedItemChanged
 * only when the item really changes. Public setters let a parent holding a reference switch the
 * error, read-only and disabled state and rerender.
 */
using Microsoft.AspNetCore.Components;
using GaldeZa.Models;
using GaldeZa.Services;

namespace WelbeNix.Web.Components.Shared.RadioButtonList;

public partial class RadioButtonList
{
    #region Fields

    [Inject]
    private IHttpClientService HttpClientService { get; set; } = default!;

    [Parameter]
    public EventCallback<GenericStringItem> SelectedItemChanged { get; set; }

    [Parameter]
    public bool IsInFormGroup { get; set; } = true;

    [Parameter]
    public string FormGroupCssClass { get; set; } = "mb-0";

    [Parameter]
    public string LabelText { get; set; } = string.Empty;

    [Parameter]
    public bool IsRequired { get; set; }

    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public string ApiRequestUri { get; set; } = string.Empty;

    [Parameter]
    public List<GenericStringItem>? Items { get; set; }

    [Parameter]
    public bool HasError { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    [Parameter]
    public bool IsDisabled { get; set; }

    [Parameter]
    public GenericStringItem? SelectedItem { get; set; }

    private string CurrentApiRequestUri { get; set; } = string.Empty;

    private bool HasParametersBeenSet { get; set; }

    #endregion

    protected override async Task OnParametersSetAsync()
    {
        // Both URIs start empty, so an empty ApiRequestUri never fetches and a parent-supplied
        // Items list is kept.
        if (CurrentApiRequestUri != ApiRequestUri)
        {
            await GetItemsAsync();

            // On détermine qu'il n'y a pas de sélection
            if (HasParametersBeenSet)
            {
                // Skipped on the first pass so that a SelectedItem given by the parent at startup
                // survives the initial load.
                await SetSelectedItemAsync(null);
            }
        }

        CurrentApiRequestUri = ApiRequestUri;
        HasParametersBeenSet = true;

        await base.OnParametersSetAsync();
    }

    protected async Task GetItemsAsync()
    {
        var result = await HttpClientService.PostToGenericContentResultAsync<List<GenericStringItem>>(ApiRequestUri);

        // A failed request sets Items to null, replacing any list passed as a parameter.
        Items = (result.IsOk) ? result.Content : null;
    }

    protected async Task ItemClickAsync(GenericStringItem item)
    {
        await SetSelectedItemAsync(item);
    }

    /// <summary>
    /// These setters change the parameter locally and rerender, and the parent's next parameter
    /// pass can overwrite them.
    /// </summary>
    public void SetErrorState(bool hasError)
    {
        HasError = hasError;
        StateHasChanged();
    }

    public void SetReadOnly(bool isReadOnly)
    {
        IsReadOnly = isReadOnly;
        StateHasChanged();
    }

    public void SetDisabled(bool isDisabled)
    {
        IsDisabled = isDisabled;
        StateHasChanged();
    }

    public bool HasSelectedItem()
    {
        // An item whose Id is empty counts as no selection.
        return SelectedItem is not null && !string.IsNullOrEmpty(SelectedItem.Id);
    }

    private async Task SetSelectedItemAsync(GenericStringItem? item)
    {
        // Null on either side always assigns and raises the callback, even from null to null.
        // Otherwise only a different Id does, so clicking the item with Id "A" while "A" is
        // selected does nothing.
        if (SelectedItem == null || item == null || SelectedItem.Id != item.Id)
        {
            SelectedItem = item;
            await SelectedItemChanged.InvokeAsync(SelectedItem);
        }
    }
}
