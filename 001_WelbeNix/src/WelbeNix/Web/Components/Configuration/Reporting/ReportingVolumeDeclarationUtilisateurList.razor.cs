/*
 * Shows, in a popup, a paged listing of the users declared for a selected month and year in a
 * declaration-volume report, and lets the user export it to Excel. Sort, page and page-size events
 * from the listing each call the reporting service with the popup's stored request and a paging
 * request built from the current listing's paging. The returned data then replaces the listing,
 * and the view re-renders. The export uses the same request with a fixed default paging. It names
 * the file after the selected month and year, or shows an error notification if the service call
 * fails. Closing clears the popup content and informs the parent through the two-way binding
 * callback and the after-close callback.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Dto.Reporting;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Reporting;

namespace WelbeNix.Web.Components.Configuration.Reporting;

public class ReportingVolumeDeclarationUtilisateurList : ComponentBase
{
	#region Variables/Constructeurs

	[Parameter]
	public EventCallback OnAfterClose { get; set; }

	[Parameter]
	public EventCallback<ReportingVolumeDeclarationUtilisateurListingDto> OnAfterSubmit { get; set; }

	/// <summary>
	/// Paired with PopupContent for two-way binding; Close raises it with null so the parent drops
	/// its copy of the popup state.
	/// </summary>
	[Parameter]
	public EventCallback<PopupContent<ReportingVolumeDeclarationUtilisateurListingDto>> PopupContentChanged { get; set; }

	#endregion

	#region Injections

	[Inject]
	private IJavascriptService JavascriptService { get; set; }

	[Inject]
	private IReportingVolumeDeclarationService ReportingVolumeDeclarationService { get; set; }

	#endregion

	#region Propriétés

	/// <summary>
	/// Passed to every service call; while it is null the popup body renders nothing.
	/// </summary>
	[CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
	protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

	[Parameter]
	public PopupContent<ReportingVolumeDeclarationUtilisateurListingDto> PopupContent { get; set; }

	#endregion

	#region Actions/méthodes

	/// <summary>
	/// Paging used only for the export: sorted by last name, first name, then matricule code,
	/// whatever sort is currently chosen in the listing.
	/// </summary>
	private static ListingPagingRequestDto GetReportingVolumeDeclarationUtilisateurDefaultListingPagingRequestDto()
	{
		return new ListingPagingRequestDto
		{
			SortColumnName = "UtilisateurNom, UtilisateurPrenom, UtilisateurMatriculeCode",
		};
	}

	#endregion

	#region Gestion des évènements

	protected async Task SortReportingVolumeDeclarationUtilisateurListingAsync(OnListingSortClickArgs args)
	{
		// The result is written to the Content object read here, before the await, so assigning it
		// does not dereference PopupContent again if Close nulls it during the call.
		var content = PopupContent.Content;
		// Reads ListingData.Paging without a null check; this handler is only reachable from the
		// listing component, which is rendered only once ListingData is set.
		var result = await ReportingVolumeDeclarationService.GetReportingVolumeDeclarationUtilisateurListingAsync(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingVolumeDeclarationUtilisateurListingData = result;
	}

	protected async Task GotoReportingVolumeDeclarationUtilisateurPageListingAsync(OnListingGotoPageClickArgs args)
	{
		var content = PopupContent.Content;
		// Same flow as sorting; only the kind of event args converted into the paging request
		// differs.
		var result = await ReportingVolumeDeclarationService.GetReportingVolumeDeclarationUtilisateurListingAsync(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingVolumeDeclarationUtilisateurListingData = result;
	}

	protected async Task SetReportingVolumeDeclarationUtilisateurResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
	{
		var content = PopupContent.Content;
		var result = await ReportingVolumeDeclarationService.GetReportingVolumeDeclarationUtilisateurListingAsync(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingVolumeDeclarationUtilisateurListingData = result;
	}

	protected async Task DownloadListingToExcelAsync()
	{
		// Without a stored request there is nothing to export, so the click does nothing.
		if (PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto != null)
		{
			var result = await ReportingVolumeDeclarationService.DownloadReportingVolumeDeclarationUtilisateurListingToExcelAsync(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto, GetReportingVolumeDeclarationUtilisateurDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
			// Builds the first day of the selected month and year only to obtain the month name.
			// The DateTime constructor throws for a month outside 1 to 12, and this runs before
			// the IsOk check, so such a value also prevents the error notification.
			DateTime periode = new DateTime(PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto.AnneeSelectedItem.Id.ToInt32(true), PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto.MoisSelectedItem.Id.ToInt32(true), 1);

			if (result.IsOk)
			{
				// The month name comes from the current culture's "MMMM" format and is
				// capitalized. For month id 3 under a French culture this gives "Mars", so the
				// name passed to FileHelper.Format is "Liste des utilisateurs déclarés - Mars ",
				// then the year item's text and ".xlsx".
				await JavascriptService.DownloadFileAsync(result.Content, GaldeZa.Helpers.FileHelper.Format(string.Concat("Liste des utilisateurs déclarés - ", GaldeZa.Helpers.StringHelper.Capitalize(periode.ToString("MMMM")), " ", PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto.AnneeSelectedItem.Text, ".xlsx"), "_"));
			}
			else
			{
				await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", GaldeZa.Enums.NotificationIconEnum.Error, GaldeZa.Enums.NotificationColorEnum.OrangeLight);
			}
		}
	}

	/// <summary>
	/// The tasks returned by both callbacks are not awaited, so Close returns before the parent has
	/// finished handling them.
	/// </summary>
	protected void Close()
	{
		PopupContent = null;
		PopupContentChanged.InvokeAsync(PopupContent);
		OnAfterClose.InvokeAsync();
	}

	#endregion

	#region Affichage

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Renders nothing, not even the popup frame, until both the popup state and its content
		// exist; this is how nulling PopupContent in Close removes the popup.
		if (PopupContent != null && PopupContent.Content != null)
		{
			// Sequence numbers are fixed literals so the renderer can match elements between
			// renders; each must stay unique within this method.
			builder.OpenComponent<WelbeNix.Web.Components.Shared.Popup.Popup>(0);
			builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
			builder.AddComponentParameter(2, "Title", PopupContent.Title);
			builder.AddComponentParameter(3, "Size", PopupContent.Size);
			builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
			builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
			builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
			{
				// Inner content stays empty until the session user and the report request are both
				// available.
				if (CurrentUtilisateurSessionDto != null && PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingRequestDto != null)
				{
					childBuilder.OpenElement(7, "section");
					childBuilder.AddAttribute(8, "class", "row margin-none justify-right");

					// Null listing data means the query has not returned yet, so a loading
					// indicator replaces the export button and listing.
					if (PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingData != null)
					{
						childBuilder.OpenElement(9, "a");
						childBuilder.AddAttribute(10, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
						childBuilder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadListingToExcelAsync));
						childBuilder.AddContent(12, "Exporter vers Excel");
						childBuilder.CloseElement();

						childBuilder.OpenElement(13, "article");
						childBuilder.AddAttribute(14, "class", "col-12");
						childBuilder.OpenComponent<WelbeNix.Web.Components.Shared.Listing.Listing>(15);
						childBuilder.AddComponentParameter(16, "ListingData", PopupContent.Content.ReportingVolumeDeclarationUtilisateurListingData);
						// After the new page is assigned, StateHasChanged re-renders so the
						// listing receives the replaced data as its ListingData parameter.
						childBuilder.AddComponentParameter(17, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
						{
							await SortReportingVolumeDeclarationUtilisateurListingAsync(args);
							StateHasChanged();
						}));
						childBuilder.AddComponentParameter(18, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
						{
							await GotoReportingVolumeDeclarationUtilisateurPageListingAsync(args);
							StateHasChanged();
						}));
						childBuilder.AddComponentParameter(19, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
						{
							await SetReportingVolumeDeclarationUtilisateurResultPerPageListingAsync(args);
							StateHasChanged();
						}));
						childBuilder.CloseComponent();
						childBuilder.CloseElement();
					}
					else
					{
						childBuilder.OpenComponent<WelbeNix.Web.Components.Shared.ContentLoading.ContentLoading>(20);
						childBuilder.AddComponentParameter(21, "CssClass", "grey");
						childBuilder.CloseComponent();
					}

					childBuilder.CloseElement();
				}
			}));
			builder.CloseComponent();
		}
	}

	#endregion
}
