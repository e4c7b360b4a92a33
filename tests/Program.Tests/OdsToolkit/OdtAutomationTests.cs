using System.Data;
using OdsToolkit.Odt.Rpa;
using Xunit;

namespace Program.Tests.OdsToolkitTests;

public class OdtAutomationTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("odttoolkit").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    private string WriteLetter(OdtAutomation odt)
    {
        var document = odt.CreateOdtDocument();
        Assert.True(odt.AddParagraphOdtDocument(document, "Dear NAME,").Success);
        Assert.True(odt.AddParagraphOdtDocument(document, "your order is ready.", fontStyle: "bold").Success);
        var table = new DataTable();
        table.Columns.Add("Item");
        table.Columns.Add("Qty");
        table.Rows.Add("Pen", "2");
        table.Rows.Add("Ink", "1");
        Assert.True(odt.InsertOdtDataTable(document, table, 1).Success);
        Assert.True(odt.ReplaceTextOdtDocument(document, "NAME", "Ann").Success);
        var path = Path.Combine(dir, "letter.odt");
        Assert.True(odt.SaveOdtDocument(document, path).Success, odt.ErrorMessage);
        return path;
    }

    [Fact]
    public void CreatesAddsParagraphsAndTableReplacesSavesAndReadsBack()
    {
        var odt = new OdtAutomation();
        var document = odt.OpenOdtDocument(WriteLetter(odt));

        Assert.False(odt.IsError, odt.ErrorMessage);
        Assert.Equal("Dear Ann," + Environment.NewLine + "your order is ready.", odt.GetTextOdtDocument(document).Text);
        var table = odt.GetOneTableOdtDocument(document, 1);
        Assert.True(table.Result.Success, table.Result.ErrorText);
        Assert.Equal(2, table.Table!.Rows.Count);
        Assert.Equal("Ink", table.Table.Rows[1][0]);
        Assert.False(odt.GetOneTableOdtDocument(document, 2).Result.Success);
    }

    [Fact]
    public void ReplacesTextInAFileAndTheSavedDocumentKeepsIt()
    {
        var odt = new OdtAutomation();
        var source = WriteLetter(odt);
        var output = Path.Combine(dir, "out.odt");

        var replaced = odt.FullReplaceTextInOdtFile(source, output, new Dictionary<string, string> { ["Ann"] = "Bob", ["ready"] = "sent" });

        Assert.Equal(2, replaced.ReplacementsCount);
        Assert.Equal("Dear Bob," + Environment.NewLine + "your order is sent.", odt.GetTextOdtDocument(odt.OpenOdtDocument(output)).Text);
    }

    [Fact]
    public void ReadOnlyDocumentRefusesChanges()
    {
        var odt = new OdtAutomation();
        var document = odt.OpenOdtDocument(WriteLetter(odt), readOnly: true);

        Assert.False(odt.AddParagraphOdtDocument(document, "more").Success);
        Assert.True(odt.IsError);
        Assert.Null(odt.OpenOdtDocument(Path.Combine(dir, "missing.odt")));
        Assert.True(odt.IsError);
    }
}
