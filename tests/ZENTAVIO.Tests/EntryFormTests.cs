using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Tests;

/// <summary>The invoice entry form: its per-pattern field rules and the type/pattern/subject choice.</summary>
public class EntryFormTests
{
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
        var known = new[] { "need", "conNeed", "optional", "ignore" };
        foreach (var (name, table) in Tables)
        {
            Assert.All(table, kv => Assert.Contains(kv.Value, known));
            foreach (var key in new[] { "Taxid", "Indatim_1", "Indatim_2", "InnoDecimal", "InpName", "InsName", "Tins", "Sstid", "Am", "Tsstam" })
                Assert.True(table[key] == "need", $"{name}.{key}");
            Assert.Equal("conNeed", table["Irtaxid"]);
        }
    }

    [Theory]
    [InlineData("14", "Crn", "need")]      // contract number: pattern 4 only
    [InlineData("11", "Crn", "optional")]
    [InlineData("12", "Bpn", "conNeed")]   // passport number: currency sale
    [InlineData("13", "Consfee", "need")]  // making fee: gold, both types
    [InlineData("23", "Tcpbs", "need")]
    [InlineData("11", "Consfee", "ignore")]
    [InlineData("15", "Billid", "need")]   // bill id: utility bills and air tickets
    [InlineData("16", "Billid", "need")]
    [InlineData("17", "TobName", "ignore")] // export: no buyer, currency values instead of discounts
    [InlineData("17", "Sscv", "need")]
    [InlineData("17", "Prdis", "ignore")]
    [InlineData("18", "Lno", "need")]      // waybill group
    [InlineData("18", "Sgid", "need")]
    [InlineData("11", "Sg", "ignore")]
    [InlineData("21", "TobName", "optional")] // type 2: buyer and settlement not asked
    [InlineData("21", "SetmName", "ignore")]
    public void PatternTablesCarryTheirPatternsOwnFields(string table, string key, string status)
        => Assert.Equal(status, Tables[table][key]);

    [Fact]
    public void ChoosingTypePatternAndSubjectSetsTheCodesTheFormsSwitchOn()
    {
        var invoice = new InvoiceModel { IntyName = UtilityConstant.NoeAvval, InpName = UtilityConstant.Barnameh, InsName = UtilityConstant.Abtalli };
        Assert.Equal((1, 8, 3), (invoice.Inty.Value, invoice.Inp.Value, invoice.Ins.Value));

        // Type 2 offers patterns 1 and 3 only; another pattern name gives no code.
        var second = new InvoiceModel { IntyName = UtilityConstant.NoeDvvom, InpName = UtilityConstant.FroshArzi };
        Assert.Null(second.Inp);
        second.InpName = UtilityConstant.TalaJavaher;
        Assert.Equal(3, second.Inp);
        Assert.Equal(new[] { 1, 3 }, UtilityConstant.UpdateInpComboBoxItems(2).Select(x => x.Code));
    }
}
