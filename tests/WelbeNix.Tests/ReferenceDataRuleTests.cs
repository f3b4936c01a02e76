using Bunit;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputDecimal;
using WelbeNix.Web.Components.Shared.InputInt32;
using WelbeNix.Tests.Infrastructure;

namespace WelbeNix.Tests;

/// <summary>
/// The listing arguments and the field rules the reference-data pages rest on.
/// </summary>
public class ReferenceDataRuleTests : RuleTestContext
{
    [Fact]
    public void Listing_arguments_build_the_next_request_from_the_current_paging()
    {
        // Page 3 of 5 at 50 per page, 230 results in all.
        var current = new ListingPagingResponseDto { PageIndex = 3, PageCount = 5, ResultCount = 230, ResultPerPage = ResultPerPageEnum.Result50, SortColumnName = "SocieteCode, SocieteNom ", SortDirection = SortDirectionEnum.Ascending };

        // A sort keeps the page index and the page size, and replaces the column and the
        // direction.
        var sort = new OnListingSortClickArgs { ColumnName = "SocieteNom", SortDirection = SortDirectionEnum.Descending }.ToListingPagingRequestDto(current);
        Assert.Equal((3, ResultPerPageEnum.Result50, "SocieteNom", SortDirectionEnum.Descending), (sort.PageIndex, sort.ResultPerPage, sort.SortColumnName, sort.SortDirection));

        // Going to a page keeps the page size and the sort.
        var page = new OnListingGotoPageClickArgs { PageIndex = 4 }.ToListingPagingRequestDto(current);
        Assert.Equal((4, ResultPerPageEnum.Result50, "SocieteCode, SocieteNom ", SortDirectionEnum.Ascending), (page.PageIndex, page.ResultPerPage, page.SortColumnName, page.SortDirection));

        // Changing the page size resets the page index to 0 and keeps the sort.
        var size = new OnListingSetResultPerPageClickArgs { ResultPerPage = ResultPerPageEnum.ResultAll }.ToListingPagingRequestDto(current);
        Assert.Equal((0, ResultPerPageEnum.ResultAll, "SocieteCode, SocieteNom ", SortDirectionEnum.Ascending), (size.PageIndex, size.ResultPerPage, size.SortColumnName, size.SortDirection));
    }

    [Fact]
    public void Field_rules_refuse_a_blank_integer_a_negative_decimal_and_an_empty_or_placeholder_choice()
    {
        var integer = Render<InputInt32>(p => p.Add(x => x.LabelText, "Valeur"));
        Assert.True(new ValidationInputInt32Rule(ValidationInputInt32Rule.TestEnum.IsInt32, integer.Instance).Check().IsSuccess);
        // An empty input holds no integer and is refused.
        integer.Find("input").Change("");
        var blank = new ValidationInputInt32Rule(ValidationInputInt32Rule.TestEnum.IsInt32, integer.Instance).Check();
        Assert.Equal((false, "Le champ 'Valeur' doit être un nombre entier."), (blank.IsSuccess, blank.ErrorMessage));

        // -0.01 is refused while 0 passes, so zero counts as positive.
        var dec = Render<InputDecimal>(p => p.Add(x => x.LabelText, "Valeur").Add(x => x.Value, -0.01m));
        var negative = new ValidationInputDecimalRule(ValidationInputDecimalRule.TestEnum.NotNegativeValue, dec.Instance).Check();
        Assert.Equal((false, "Le champ 'Valeur' doit être un nombre positif."), (negative.IsSuccess, negative.ErrorMessage));
        dec.Render(p => p.Add(x => x.Value, 0m));
        Assert.True(new ValidationInputDecimalRule(ValidationInputDecimalRule.TestEnum.NotNegativeValue, dec.Instance).Check().IsSuccess);

        var list = Render<DropDownList>(p => p.Add(x => x.LabelText, "Société"));
        bool Chosen(GenericStringItem? item)
        {
            list.Render(p => p.Add(x => x.SelectedItem, item));
            return new ValidationDropDownListRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, list.Instance).Check().IsSuccess;
        }
        Assert.False(Chosen(null));
        // "0" and the empty Guid count as no choice, just like null.
        Assert.False(Chosen(new GenericStringItem("0", "Vide")));
        Assert.False(Chosen(new GenericStringItem(Guid.Empty.ToString(), "Vide")));
        Assert.True(Chosen(new GenericStringItem(Guid.NewGuid().ToString(), "SOC1 - Société Alpha")));
    }
}
