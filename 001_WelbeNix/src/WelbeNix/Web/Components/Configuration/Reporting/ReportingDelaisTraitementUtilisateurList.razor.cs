/*
 * Shows, in a popup, a paged listing of users for a processing-time report, and lets the user
 * export it to Excel. Sort, page and page-size events from the listing each call the reporting
 * service with the popup's stored request and a paging request built from the current listing's
 * paging. Each call then replaces the listing data, and the view is re-rendered. The export sends
 * the same request with a fixed default paging. It then either downloads the returned file through
 * the JavaScript service or shows an error notification. Closing clears the popup content, tells
 * the parent through the two-way binding callback, and then raises the after-close callback.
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

public class ReportingDelaisTraitementUtilisateurList : ComponentBase
{
	#region Variables/Constructeurs

	[Parameter]
	public EventCallback OnAfterClose { get; set; }

	[Parameter]
	public EventCallback<ReportingDelaisTraitementUtilisateurListingDto> OnAfterSubmit { get; set; }

	/// <summary>
	/// Paired with PopupContent for two-way binding; Close raises it with null so the parent drops
	/// its copy of the popup state.
	/// </summary>
	[Parameter]
	public EventCallback<PopupContent<ReportingDelaisTraitementUtilisateurListingDto>> PopupContentChanged { get; set; }

	#endregion

	#region Injections

	[Inject]
	private IJavascriptService JavascriptService { get; set; }

	[Inject]
	private IReportingDelaisTraitementService ReportingDelaisTraitementService { get; set; }

	#endregion

	#region Propriétés

	/// <summary>
	/// Passed to every service call; while it is null the popup body renders nothing.
	/// </summary>
	[CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
	protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

	[Parameter]
	public PopupContent<ReportingDelaisTraitementUtilisateurListingDto> PopupContent { get; set; }

	#endregion

	#region Actions/méthodes

	/// <summary>
	/// Paging used only for the export: sorted by last name, first name, then matricule code,
	/// whatever sort is currently chosen in the listing.
	/// </summary>
	private static ListingPagingRequestDto GetReportingDelaisTraitementUtilisateurDefaultListingPagingRequestDto()
	{
		return new ListingPagingRequestDto
		{
			SortColumnName = "UtilisateurNom, UtilisateurPrenom, UtilisateurMatriculeCode",
		};
	}

	#endregion

	#region Gestion des évènements

	protected async Task SortReportingDelaisTraitementUtilisateurListingAsync(OnListingSortClickArgs args)
	{
		// The result is written to the Content object read here, before the await, so assigning it
		// does not dereference PopupContent again if Close nulls it during the call.
		var content = PopupContent.Content;
		// Reads ListingData.Paging without a null check; this handler is only reachable from the
		// listing component, which is rendered only once ListingData is set.
		var result = await ReportingDelaisTraitementService.GetReportingDelaisTraitementUtilisateurListingAsync(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingDelaisTraitementUtilisateurListingData = result;
	}

	protected async Task GotoReportingDelaisTraitementUtilisateurPageListingAsync(OnListingGotoPageClickArgs args)
	{
		var content = PopupContent.Content;
		// Same flow as sorting; only the kind of event args converted into the paging request
		// differs.
		var result = await ReportingDelaisTraitementService.GetReportingDelaisTraitementUtilisateurListingAsync(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingDelaisTraitementUtilisateurListingData = result;
	}

	protected async Task SetReportingDelaisTraitementUtilisateurResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
	{
		var content = PopupContent.Content;
		var result = await ReportingDelaisTraitementService.GetReportingDelaisTraitementUtilisateurListingAsync(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto, args.ToListingPagingRequestDto(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingData.Paging), CurrentUtilisateurSessionDto);

		content.ReportingDelaisTraitementUtilisateurListingData = result;
	}

	protected async Task DownloadListingToExcelAsync()
	{
		// Without a stored request there is nothing to export, so the click does nothing.
		if (PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto != null)
		{
			var result = await ReportingDelaisTraitementService.DownloadReportingDelaisTraitementUtilisateurListingToExcelAsync(PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto, GetReportingDelaisTraitementUtilisateurDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);

			if (result.IsOk)
			{
				// For an application item whose text is "Paie", the name passed to
				// FileHelper.Format with "_" is "Liste des utilisateurs - Paie.xlsx".
				await JavascriptService.DownloadFileAsync(result.Content, GaldeZa.Helpers.FileHelper.Format(string.Concat("Liste des utilisateurs - ", PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto.ApplicationSelectedItem.Text, ".xlsx"), "_"));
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
				if (CurrentUtilisateurSessionDto != null && PopupContent.Content.ReportingDelaisTraitementUtilisateurListingRequestDto != null)
				{
					childBuilder.OpenElement(7, "section");
					childBuilder.AddAttribute(8, "class", "row margin-none justify-right");

					// Null listing data means the query has not returned yet, so a loading
					// indicator replaces the export button and listing.
					if (PopupContent.Content.ReportingDelaisTraitementUtilisateurListingData != null)
					{
						childBuilder.OpenElement(9, "a");
						childBuilder.AddAttribute(10, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
						childBuilder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadListingToExcelAsync));
						childBuilder.AddContent(12, "Exporter vers Excel");
						childBuilder.CloseElement();

						childBuilder.OpenElement(13, "article");
						childBuilder.AddAttribute(14, "class", "col-12");
						childBuilder.OpenComponent<WelbeNix.Web.Components.Shared.Listing.Listing>(15);
						childBuilder.AddComponentParameter(16, "ListingData", PopupContent.Content.ReportingDelaisTraitementUtilisateurListingData);
						// After the new page is assigned, StateHasChanged re-renders so the
						// listing receives the replaced data as its ListingData parameter.
						childBuilder.AddComponentParameter(17, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
						{
							await SortReportingDelaisTraitementUtilisateurListingAsync(args);
							StateHasChanged();
						}));
						childBuilder.AddComponentParameter(18, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
						{
							await GotoReportingDelaisTraitementUtilisateurPageListingAsync(args);
							StateHasChanged();
						}));
						childBuilder.AddComponentParameter(19, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
						{
							await SetReportingDelaisTraitementUtilisateurResultPerPageListingAsync(args);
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
