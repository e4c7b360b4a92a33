using System.Data;
using OdsToolkit.IO;
using OdsToolkit.Rpa;
using Xunit;

namespace Program.Tests.OdsToolkitTests;

public class OdsAutomationTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("odstoolkit").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    private static DataTable People()
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Columns.Add("Age", typeof(int));
        table.Rows.Add("Ann", 31);
        table.Rows.Add("Bob", 42);
        return table;
    }

    [Fact]
    public void CreatesWritesSavesReopensAndReadsBack()
    {
        var ods = new OdsAutomation();
        var path = Path.Combine(dir, "book.ods");
        var document = ods.CreateOdsDocument("Data");
        Assert.True(ods.SetOdsCellValue(document, cellName: "A1", value: "Title").Success);
        Assert.True(ods.SetOdsCellValue(document, row: 1, column: 2, value: 12.5).Success);
        Assert.True(ods.SetRangeFromDataTable(document, "A3", People(), writeHeaders: true).Success);
        Assert.True(ods.AddWorksheet(document, "Extra").Success);
        Assert.True(ods.SaveOdsDocument(document, path).Success);

        var reopened = ods.OpenOdsDocument(path);
        Assert.False(ods.IsError, ods.ErrorMessage);
        Assert.Equal(new[] { "Data", "Extra" }, ods.GetWorksheetList(reopened).WorksheetNames);
        Assert.Equal("Title", ods.GetOdsCellValue(reopened, "Data", cellName: "A1").TextValue);
        Assert.Equal(12.5, ods.GetOdsCellValue(reopened, "Data", cellName: "B1").NumberValue);

        var read = ods.GetRangeToDataTable(reopened, "A3:B5", "Data", hasHeaders: true);
        Assert.True(read.Result.Success, read.Result.ErrorText);
        Assert.Equal(new[] { "Name", "Age" }, read.Table!.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(2, read.Table.Rows.Count);
        Assert.Equal("Bob", read.Table.Rows[1]["Name"]);
        Assert.Equal("42", read.Table.Rows[1]["Age"].ToString());

        var found = ods.FindText(reopened, "Bob", "Data");
        Assert.Equal(("A5", 5, 1), (found.Address, found.Row, found.Column));
        Assert.False(ods.FindText(reopened, "Nobody", "Data").Result.Success);
    }

    [Fact]
    public void SavesADataTableToAFileAndAppendsToIt()
    {
        var ods = new OdsAutomation();
        var path = Path.Combine(dir, "table.ods");
        Assert.True(ods.SaveDataTableToOds(People(), path, "People", writeHeaders: true).Success);
        Assert.True(ods.SaveDataTableToOds(People(), path, "People", appendToFile: true).Success);

        var loaded = ods.LoadOdsToDataTable(path, hasHeaders: true, sheetName: "People");
        Assert.True(loaded.Result.Success, loaded.Result.ErrorText);
        Assert.Equal(4, loaded.Table!.Rows.Count);
        Assert.Equal("Ann", loaded.Table.Rows[2]["Name"]);
    }

    [Fact]
    public void AddsRenamesAndDeletesSheets()
    {
        var ods = new OdsAutomation();
        var document = ods.CreateOdsDocument();
        ods.AddWorksheet(document, "Two");
        ods.AddWorksheet(document, "Three");
        Assert.True(ods.RenameWorksheet(document, "Two", "Second").Success);
        // a number names a sheet by its position
        Assert.True(ods.DeleteWorksheet(document, "3").Success);
        Assert.True(ods.DeleteWorksheet(document, "Sheet1").Success);
        Assert.Equal(new[] { "Second" }, ods.GetWorksheetList(document).WorksheetNames);

        Assert.False(ods.DeleteWorksheet(document, "Missing").Success);
        Assert.True(ods.IsError);
    }

    [Fact]
    public void ReadOnlyDocumentRefusesChanges()
    {
        var ods = new OdsAutomation();
        var path = Path.Combine(dir, "ro.ods");
        ods.SaveOdsDocument(ods.CreateOdsDocument(), path);

        var document = ods.OpenOdsDocument(path, isReadOnly: true);
        Assert.False(ods.SetOdsCellValue(document, cellName: "A1", value: "x").Success);
        Assert.False(ods.SaveOdsDocument(document).Success);
        Assert.Equal("Document is read-only.", ods.ErrorMessage);
    }

    [Fact]
    public void ShorthandRangesCoverTheUsedColumns()
    {
        var ods = new OdsAutomation();
        var document = ods.CreateOdsDocument("Data");
        ods.SetRangeFromDataTable(document, "A1", People(), writeHeaders: true);
        foreach (var range in new[] { "", "A1" })
        {
            var read = ods.GetRangeToDataTable(document, range, "Data", hasHeaders: true);
            Assert.True(read.Result.Success, read.Result.ErrorText);
            Assert.Equal(new[] { "Name", "Age" }, read.Table!.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }
    }

    [Fact]
    public void ReadsRepeatedCellsAndParagraphsOfAFile()
    {
        var path = Path.Combine(dir, "office.ods");
        using (var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("content.xml").Open()))
            writer.Write("""
                <office:document-content xmlns:office="urn:oasis:names:tc:opendocument:xmlns:office:1.0" xmlns:table="urn:oasis:names:tc:opendocument:xmlns:table:1.0" xmlns:text="urn:oasis:names:tc:opendocument:xmlns:text:1.0">
                <office:body><office:spreadsheet><table:table table:name="Data"><table:table-row>
                <table:table-cell table:number-columns-repeated="2" office:value-type="float" office:value="5"><text:p>5</text:p></table:table-cell>
                <table:table-cell office:value-type="string"><text:p>one</text:p><text:p>two</text:p></table:table-cell>
                </table:table-row></table:table></office:spreadsheet></office:body></office:document-content>
                """);

        var ods = new OdsAutomation();
        var document = ods.OpenOdsDocument(path);
        Assert.False(ods.IsError, ods.ErrorMessage);
        Assert.Equal(5, ods.GetOdsCellValue(document!, "Data", cellName: "B1").NumberValue);
        Assert.Equal("one\ntwo", ods.GetOdsCellValue(document!, "Data", cellName: "C1").TextValue);
    }

    [Fact]
    public void ReadsRepeatedRowsOfAFile()
    {
        var path = Path.Combine(dir, "rows.ods");
        using (var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("content.xml").Open()))
            writer.Write("""
                <office:document-content xmlns:office="urn:oasis:names:tc:opendocument:xmlns:office:1.0" xmlns:table="urn:oasis:names:tc:opendocument:xmlns:table:1.0" xmlns:text="urn:oasis:names:tc:opendocument:xmlns:text:1.0">
                <office:body><office:spreadsheet><table:table table:name="Data">
                <table:table-row table:number-rows-repeated="2"><table:table-cell office:value-type="string"><text:p>same</text:p></table:table-cell></table:table-row>
                <table:table-row><table:table-cell office:value-type="string"><text:p>last</text:p></table:table-cell></table:table-row>
                <table:table-row table:number-rows-repeated="1048573"><table:table-cell table:number-columns-repeated="1024"/></table:table-row>
                </table:table></office:spreadsheet></office:body></office:document-content>
                """);

        var sheet = OdsReader.Read(path).Sheets.Single();

        Assert.Equal(["same", "same", "last"], sheet.Rows.Take(3).Select(row => row.Cells[0].TextValue));
    }

    [Fact]
    public void WritesThePictureOfACellByteForByte()
    {
        var path = Path.Combine(dir, "picture.ods");
        // the content holds one byte per character
        byte[] picture = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0xC3, 0xFF];
        var row = new OdsRow();
        row.Cells.Add(OdsCell.FromImage(new OdsImageDefinition("Logo", "logo.png", "image/png",
            new string(picture.Select(b => (char)b).ToArray()))));
        var sheet = new OdsSheet("Data");
        sheet.Rows.Add(row);
        var document = new OdsDocument();
        document.Sheets.Add(sheet);

        OdsWriter.Write(path, document);

        using var zip = System.IO.Compression.ZipFile.OpenRead(path);
        using var stored = new MemoryStream();
        using (var entry = zip.GetEntry("Pictures/logo.png")!.Open())
            entry.CopyTo(stored);
        Assert.Equal(picture, stored.ToArray());
    }
}
