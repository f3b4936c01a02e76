/*
 * Exercises three GaldeZa helpers with no server behind them: the validation service over two
 * InputString components, a compression round trip of a serialized filter, and the request DTO
 * that ListingData builds. RuleTestContext registers the client's services and sets JS interop to
 * loose mode. The validation's notification call is therefore recorded instead of failing.
 */
using Bunit;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.Extensions.DependencyInjection;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Tests.Infrastructure;

namespace WelbeNix.Tests;

/// <summary>
/// The GaldeZa rules the jobs rest on, run through their own code.
/// </summary>
public class GaldeZaRuleTests : RuleTestContext
{
    [Fact]
    public async Task ValidationService_stops_at_the_first_failing_rule_and_flags_its_field()
    {
        var mail = Render<InputString>(p => p.Add(x => x.LabelText, "E-mail").Add(x => x.Value, "pas-un-mail"));
        var password = Render<InputString>(p => p.Add(x => x.LabelText, "Mot de passe").Add(x => x.Value, ""));
        var validationService = Services.GetRequiredService<IValidationService>();

        // Rules registered earlier in the container are cleared, so only the two below count, in
        // this order.
        validationService.Rules.Clear();
        validationService.AddRule(ValidationInputStringRule.TestEnum.Email, mail.Instance);
        validationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, password.Instance);
        // CheckAsync runs on the renderer's dispatcher because it updates components. The mail
        // fails, and the empty password is not flagged, so checking stops at the first failing
        // rule.
        Assert.False(await Renderer.Dispatcher.InvokeAsync(validationService.CheckAsync));
        Assert.True(mail.Instance.HasError);
        Assert.False(password.Instance.HasError);
        Assert.Contains(JSInterop.Invocations, i => i.Identifier == "notifications.show");

        // Once the mail is valid its flag clears, and the next rule in order, the empty password,
        // now fails.
        await mail.InvokeAsync(() => mail.Instance.Value = "jean.dupont@welbenix.fr");
        Assert.False(await Renderer.Dispatcher.InvokeAsync(validationService.CheckAsync));
        Assert.False(mail.Instance.HasError);
        Assert.True(password.Instance.HasError);

        await password.InvokeAsync(() => password.Instance.Value = "secret");
        // With both rules passing, CheckAsync returns true.
        Assert.True(await Renderer.Dispatcher.InvokeAsync(validationService.CheckAsync));
    }

    [Fact]
    public void StringCompressionHelper_round_trips_a_saved_filter()
    {
        // The accented text checks that non-ASCII characters survive compression.
        var json = SerializationTextJsonHelper.Serialize(new { SearchTerm = "Société générale é à ç", Page = 3 });
        var compressed = StringCompressionHelper.Compress(json);
        Assert.NotEqual(json, compressed);
        Assert.Equal(json, StringCompressionHelper.Decompress(compressed));
    }

    [Fact]
    public void ListingData_builds_its_request_from_columns_and_paging()
    {
        var listingData = new ListingData { RowIdentifierColumnName = "SocieteUid" };
        // Columns are added in order: label, a null, column name, data type, then an optional
        // format, alignment and width.
        listingData.Columns.Add("Code", null, "SocieteCode", DataTypeEnum.String, null, HorizontalAlignmentEnum.Left, 20);
        listingData.Columns.Add("Création", null, "SocieteCreationDate", DataTypeEnum.Date, "dd/MM/yyyy");
        var paging = new ListingPagingRequestDto { PageIndex = 2, ResultPerPage = ResultPerPageEnum.Result100, SortColumnName = "SocieteCode", SortDirection = SortDirectionEnum.Descending };

        // The anonymous object becomes the request's Parameters, read back at the end through its
        // SearchTerm.
        var request = listingData.GetRequestDto(new { SearchTerm = "abc" }, paging);

        Assert.Equal("SocieteUid", request.RowIdentifierColumnName);
        // Request columns keep their names in the order they were added.
        Assert.Equal(new[] { "SocieteCode", "SocieteCreationDate" }, request.Columns.Select(c => c.ColumnName));
        Assert.Equal(DataTypeEnum.Date, request.Columns[1].DataType);
        Assert.Equal("dd/MM/yyyy", request.Columns[1].DataFormat);
        // The paging object is passed through as the same instance, not copied.
        Assert.Same(paging, request.Paging);
        Assert.Equal("abc", request.Parameters.SearchTerm);
    }
}
