using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Tests;

/// <summary>The invoice entry form: its per-pattern field rules and the type/pattern/subject choice.</summary>
public class EntryFormTests
{
    /// <summary>
    /// Keyed by the pattern code each table serves; "111" and the "2x" keys sit beside the "1x"
    /// ones, so a lookup by code finds its table directly.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string>> Tables = new()
    {
        ["11"] = InvoicesProperties.InvoiceType11, ["12"] = InvoicesProperties.InvoiceType12,
        ["13"] = InvoicesProperties.InvoiceType13, ["14"] = InvoicesProperties.InvoiceType14,
        ["15"] = InvoicesProperties.InvoiceType15, ["16"] = InvoicesProperties.InvoiceType16,
        ["17"] = InvoicesProperties.InvoiceType17, ["18"] = InvoicesProperties.InvoiceType18,
        ["111"] = InvoicesProperties.InvoiceType111, ["21"] = InvoicesProperties.InvoiceType21,
        ["23"] = InvoicesProperties.InvoiceType23,
    };

    [Fact]
    public void EveryTableUsesOnlyTheFourStatusesAndRequiresTheHeaderCore()
    {
        // Any other status value would reach the form's field rules unhandled, so every entry in
        // every table must be one of these four.
        var known = new[] { "need", "conNeed", "optional", "ignore" };
        foreach (var (name, table) in Tables)
        {
            Assert.All(table, kv => Assert.Contains(kv.Value, known));
            // These header fields are required whatever the pattern; the message names the table
            // and key that broke the rule.
            foreach (var key in new[] { "Taxid", "Indatim_1", "Indatim_2", "InnoDecimal", "InpName", "InsName", "Tins", "Sstid", "Am", "Tsstam" })
                Assert.True(table[key] == "need", $"{name}.{key}");
            // The reference tax id is conditionally needed in every table, because it applies only
            // when an invoice refers to an earlier one.
            Assert.Equal("conNeed", table["Irtaxid"]);
            Assert.True(table.ContainsKey("CapString"), $"{name}: the cash amount is validated under CapString");
        }
    }

    [Fact]
    public void PatternTablesCarryTheirPatternsOwnFields()
    {
        Assert.Equal(("need", "optional"), (Tables["14"]["Crn"], Tables["11"]["Crn"]));       // contract number: pattern 4 only
        Assert.Equal("conNeed", Tables["12"]["Bpn"]);                                          // passport number: currency sale
        Assert.Equal(("need", "need", "ignore"), (Tables["13"]["Consfee"], Tables["23"]["Tcpbs"], Tables["11"]["Consfee"])); // gold
        Assert.Equal(("need", "need"), (Tables["15"]["Billid"], Tables["16"]["Billid"]));     // utility bills, air tickets
        Assert.Equal(("ignore", "need", "ignore"), (Tables["17"]["TobName"], Tables["17"]["Sscv"], Tables["17"]["Prdis"])); // export
        Assert.Equal(("need", "need", "ignore"), (Tables["18"]["Lno"], Tables["18"]["Sgid"], Tables["11"]["Sg"]));        // waybill
        Assert.Equal(("optional", "ignore"), (Tables["21"]["TobName"], Tables["21"]["SetmName"])); // type 2
    }

    [Fact]
    public void ChoosingTypePatternAndSubjectSetsTheCodesTheFormsSwitchOn()
    {
        // Setting only the display names must be enough: the numeric codes are derived from them.
        var invoice = new InvoiceModel { IntyName = UtilityConstant.NoeAvval, InpName = UtilityConstant.Barnameh, InsName = UtilityConstant.Abtalli };
        Assert.Equal((1, 8, 3), (invoice.Inty.Value, invoice.Inp.Value, invoice.Ins.Value));

        // Type 2 offers patterns 1 and 3 only; another pattern name gives no code.
        var second = new InvoiceModel { IntyName = UtilityConstant.NoeDvvom, InpName = UtilityConstant.FroshArzi };
        // Pattern names not offered for type 2 leave the code null rather than falling back to
        // some default.
        Assert.Null(second.Inp);
        second.InpName = UtilityConstant.TalaJavaher;
        Assert.Equal(3, second.Inp);
        // The combo box for type 2 must list exactly the codes that the name lookup above accepts.
        Assert.Equal(new[] { 1, 3 }, UtilityConstant.UpdateInpComboBoxItems(2).Select(x => x.Code));
    }

    [Fact]
    public void EditedItemLoadsItsFractionsBackUnchangedOnACommaCulture()
    {
        var before = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so any culture-dependent parse or format of
        // "12.5" would change the value or the text.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var item = new InvoiceItemModel { Am = 2.5m, Fee = 12.5m, Vra = 9 };
            var dialog = new AddEditInvoiceItemAViewModel(item);
            // Opening the dialog must not rewrite the item's amounts.
            Assert.Equal((2.5m, 12.5m), (item.Am.Value, item.Fee.Value));
            // The string shown in the field keeps a dot whatever the current culture.
            Assert.Equal("12.5", dialog.FeeString);
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void ClearingAnOptionalItemAmountClearsItInTheItem()
    {
        var item = new InvoiceItemModel { Am = 2, Fee = 100, Dis = 5, Vra = 9 };
        // Dis is optional, so an empty string clears it to null instead of raising a validation
        // error.
        var dialog = new AddEditInvoiceItemAViewModel(item) { DisString = "" };
        Assert.Null(item.Dis);
        Assert.False(dialog.HasErrors);
    }
}
