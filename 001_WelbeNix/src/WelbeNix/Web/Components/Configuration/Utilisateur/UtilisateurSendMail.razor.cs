/*
 * Code-behind for a Blazor popup form that validates and sends a mail about a user. ValidateAsync
 * runs SubmitAsync, which checks the inputs through the shared ValidationService, then posts the
 * content through the user service, and closes the popup only when both succeed. Closing clears
 * PopupContent and tells the parent through PopupContentChanged and OnAfterClose. Recipient copies
 * live in the content's list, and each one is paired with its AutoComplete component through a
 * dictionary that the checks read.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Components.Configuration.Utilisateur;

public partial class UtilisateurSendMail : ComponentBase
{
	[Parameter] public EventCallback OnAfterClose { get; set; }
	[Parameter] public EventCallback<UtilisateurSendMailDto> OnAfterSubmit { get; set; }
	[Parameter] public EventCallback<PopupContent<UtilisateurSendMailDto>> PopupContentChanged { get; set; }

	[Inject] private IJavascriptService JavascriptService { get; set; }
	[Inject] private IValidationService ValidationService { get; set; }
	[Inject] private IUtilisateurService UtilisateurService { get; set; }

	[CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

	[Parameter] public PopupContent<UtilisateurSendMailDto>? PopupContent { get; set; }

	protected Shared.InputString.InputString UtilisateurSendMailObjetInputString { get; set; }
	protected Shared.CkEditor.CkEditor UtilisateurSendMailMessageCkEditor { get; set; }
	protected Shared.InputMultiline.InputMultiline UtilisateurSendMailSecretInputMultiline { get; set; }

	/// <summary>
	/// CheckAsync indexes this for every recipient in the content's list, so a recipient with no
	/// entry here makes the indexer throw KeyNotFoundException.
	/// </summary>
	private Dictionary<UtilisateurSendMailRecipientCopyDto, AutoComplete> UtilisateurSendMailRecipientCopysAutoComplete = new();

	protected async Task ValidateAsync()
	{
		if (!await SubmitAsync())
		{
			return;
		}

		Close();
	}

	protected async Task<bool> SubmitAsync()
	{
		if (!await CheckAsync())
		{
			return false;
		}

		if (!await SaveAsync())
		{
			return false;
		}

		return true;
	}

	private async Task<bool> CheckAsync()
	{
		// Rules from an earlier attempt are cleared so they do not pile up on each submit.
		ValidationService.Rules.Clear();

		if (PopupContent is null || PopupContent.Content is null)
		{
			// When there is no content, only this message rule is checked and the field rules are
			// skipped.
			ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
			return await ValidationService.CheckAsync();
		}

		foreach (var utilisateurSendMailRecipient in PopupContent.Content.UtilisateurSendMailRecipientCopyDtos)
		{
			ValidationService.AddRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty, UtilisateurSendMailRecipientCopysAutoComplete[utilisateurSendMailRecipient]);
		}

		ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurSendMailObjetInputString);

		// The message is tested on the DTO value rather than through a component rule, and the
		// editor's label is reused in the text.
		if (string.IsNullOrEmpty(PopupContent.Content.UtilisateurSendMailMessage))
		{
			ValidationService.AddRule("Veuillez renseigner le champ '" + UtilisateurSendMailMessageCkEditor.LabelText + "'.");
		}

		// The secret field is required only when the secret choice's Id converts to true through
		// ToIntBoolean.
		if (PopupContent.Content.UtilisateurSendMailSecretIs.Id.ToIntBoolean())
		{
			ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, UtilisateurSendMailSecretInputMultiline);
		}

		return await ValidationService.CheckAsync();
	}

	private async Task<bool> SaveAsync()
	{
		if (PopupContent is null || PopupContent.Content is null)
		{
			return false;
		}

		var result = await UtilisateurService.UtilisateurSendMailAsync(PopupContent.Content);

		// On failure the error is shown and false is returned, so ValidateAsync leaves the popup
		// open.
		if (!result.IsOk)
		{
			await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

			return false;
		}

		// The parent is told of the sent content before Close runs.
		await OnAfterSubmit.InvokeAsync(PopupContent.Content);

		return true;
	}

	protected void Close()
	{
		PopupContent = null;
		// None of these calls are awaited, so they are started in order without waiting for each
		// to finish.
		PopupContentChanged.InvokeAsync(PopupContent);
		ValidationService.RemoveAllErrorAsync();
		OnAfterClose.InvokeAsync();
	}

	protected void AddRecipient()
	{
		if (PopupContent is null || PopupContent.Content is null)
		{
			return;
		}

		// The new row still needs its AutoComplete entry in the dictionary before CheckAsync runs.
		PopupContent.Content.UtilisateurSendMailRecipientCopyDtos.Add(new UtilisateurSendMailRecipientCopyDto()
		{
			UtilisateurSendMailRecipientCopy = new(Guid.Empty.ToString())
		});
	}

	protected void RemoveRecipient(UtilisateurSendMailRecipientCopyDto utilisateurSendMailRecipientCopyDto)
	{
		if (PopupContent is null || PopupContent.Content is null)
		{
			return;
		}

		// Removes the given entry from the content's list and does nothing when content is
		// missing.
		PopupContent.Content.UtilisateurSendMailRecipientCopyDtos.Remove(utilisateurSendMailRecipientCopyDto);
	}
}
