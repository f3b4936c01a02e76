/*
 * Unit tests of the validation rules behind the user forms. Each test renders one input component
 * with a label. For every case it re-renders or changes the component's value, then builds a new
 * rule object over the component instance and reads IsSuccess and ErrorMessage from Check. The
 * rule reads the instance's current state, so it must be built after the value is set.
 */
using Bunit;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.InputDatePicker;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Tests.Infrastructure;

namespace WelbeNix.Tests;

/// <summary>
/// The field rules the user forms rest on: the e-mail, the entry date and the autocompletes (manager, copies).
/// </summary>
public class UtilisateurRuleTests : RuleTestContext
{
    [Fact]
    public void Email_rule_wants_an_at_sign_a_dot_and_no_space()
    {
        var mail = Render<InputString>(p => p.Add(x => x.LabelText, "E-mail"));
        // Re-renders with the value, then checks it; the error message names the field through its
        // LabelText.
        ValidationCheckResult Check(string value)
        {
            mail.Render(p => p.Add(x => x.Value, value));
            return new ValidationInputStringRule(ValidationInputStringRule.TestEnum.Email, mail.Instance).Check();
        }
        Assert.True(Check("julie.durand@welbenix.fr").IsSuccess);
        // A missing '@', an inner space and the empty string all fail with the same message.
        foreach (var value in new[] { "julie.durand-welbenix.fr", "julie durand@welbenix.fr", "" })
            Assert.Equal((false, "Le champ 'E-mail' doit être sous la forme 'abc@exemple.com'."), (Check(value).IsSuccess, Check(value).ErrorMessage));
    }

    [Fact]
    public void DatesIs_rule_refuses_a_date_that_does_not_exist()
    {
        var date = Render<InputDatePicker>(p => p.Add(x => x.LabelText, "Date d'entrée").Add(x => x.Value, DateTime.Today));
        Assert.True(new ValidationInputDatePickerRule(ValidationInputDatePickerRule.TestEnum.DatesIs, date.Instance).Check().IsSuccess);
        // The typed day does not exist in February, so the date rule rejects it as not a date.
        date.Find("input").Change("31/02/2026");
        var result = new ValidationInputDatePickerRule(ValidationInputDatePickerRule.TestEnum.DatesIs, date.Instance).Check();
        Assert.Equal((false, "Le champ 'Date d'entrée' doit être une date."), (result.IsSuccess, result.ErrorMessage));
    }

    [Fact]
    public void Autocomplete_rule_refuses_no_choice_and_the_empty_items()
    {
        var manager = Render<AutoComplete>(p => p.Add(x => x.LabelText, "Manager associé"));
        // HasSeletedItemAndNotEmpty fails on a null item and on an item whose id is Guid.Empty or
        // "0". Only an item with a real uid passes.
        bool Chosen(GenericStringItem? item)
        {
            manager.Render(p => p.Add(x => x.SelectedItem, item));
            return new ValidationAutoCompleteRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty, manager.Instance).Check().IsSuccess;
        }
        Assert.False(Chosen(null));
        Assert.False(Chosen(new GenericStringItem(Guid.Empty.ToString(), string.Empty)));
        Assert.False(Chosen(new GenericStringItem("0", "Vide")));
        Assert.True(Chosen(new GenericStringItem(Guid.NewGuid().ToString(), "MARTIN Paul")));
    }
}
