/*
 * Tests drive FLT2INTEX the way a calling program does. Each test builds a DataSet of INTEX-named
 * tables from rows written as pipe-joined text, passes it through ReSet and Execute with the
 * SQLite-backed client on a temporary file, then reads that file back and compares sorted row
 * dumps. xUnit makes a new instance of the class for each fact, so each test writes to its own
 * file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WPFExcelReport;
using Xunit;

/// <summary>
/// Calls FLT2INTEX as a calling program does, with the report service stand-in on a new
/// database file, and reads the result back from that file.
/// </summary>
public class FLT2INTEXTests
{
    /// <summary>
    /// GetTempFileName creates an empty file, which SQLite opens as an empty database; the client's
    /// constructor then creates the tables.
    /// </summary>
    string file = Path.GetTempFileName();

    FLT2INTEX Execute(DataSet setData)
    {
        // With a null connection, BaseFunction.Connect sends every command through the client.
        FLT2INTEX flt2intex = new FLT2INTEX(null, new IntexReptServBLClient(file));
        flt2intex.ReSet(setData, new DataSet());
        flt2intex.Execute();
        return flt2intex;
    }

    // Adds a table of the named columns, each row given as its values joined by "|".
    static DataSet Add(DataSet set, string name, string columns, params string[] rows)
    {
        DataTable table = set.Tables.Add(name);
        foreach (string column in columns.Split(','))
        {
            table.Columns.Add(column);
        }
        foreach (string row in rows)
        {
            // The string array from Split is passed as Rows.Add's object array, so each piece
            // fills the column at its position.
            table.Rows.Add(row.Split('|'));
        }
        return set;
    }

    // The rows of a table as read from the file, sorted, each as its values joined by "|".
    string Rows(string table)
    {
        // Opening a second client on the same file is harmless, because its CREATE TABLE IF NOT
        // EXISTS statements leave existing rows alone.
        DataSet set = new IntexReptServBLClient(file).Run("SELECT * FROM " + table, new Dictionary<string, object>());
        List<string> rows = new List<string>();
        foreach (DataRow row in set.Tables[0].Rows)
        {
            rows.Add(string.Join("|", row.ItemArray));
        }
        // Sorting makes the result independent of the order SQLite returns rows: "0|A|R|Red" and
        // "0|A|B|Blue" compare as "0|A|B|Blue 0|A|R|Red".
        rows.Sort();
        // An empty table gives "", which the GSCOLOR check in ExecuteAgainReplaces relies on.
        return string.Join(" ", rows);
    }

    [Fact]
    public void ExecuteWritesSharedYarnData()
    {
        DataSet set = new DataSet();
        Add(set, "GSCOLOR", "GSCMANDANT,GSCART,GSCFARBE,GSCBEZ", "0|A|R|Red", "0|A|B|Blue");
        Add(set, "GASTGA", "GAMANDANT,GAGART,GABEZ", "0|A|Yarn");
        Add(set, "GZKON", "GZKMANDANT,GZKART,GZKBEZ", "0|A|Thread");
        Add(set, "VAFARBEN", "VAFMANDANT,VAFART,VAFFARBE,VAFBEZ", "0|A|R|Red");
        Execute(set);
        Assert.Equal("0|A|B|Blue 0|A|R|Red", Rows("GSCOLOR"));
        Assert.Equal("0|A|Yarn", Rows("GASTGA"));
        Assert.Equal("0|A|Thread", Rows("GZKON"));
        Assert.Equal("0|A|R|Red", Rows("VAFARBEN"));
    }

    [Fact]
    public void ExecuteWritesAnOrder()
    {
        DataSet set = new DataSet();
        Add(set, "ABKOPF", "ABKMANDANT,ABKAUFKRS,ABKAUFLFD,ABKKUNDNR", "0|C|1|K");
        Add(set, "ABPOS", "ABPMANDANT,ABPAUFKRS,ABPAUFLFD,ABPAUFPOS,ABPART,ABPFARBE", "0|C|1|1|A|R");
        Add(set, "ABPR", "ARMANDANT,ARAUFKRS,ARAUFLFD,ARAUFPOS,ARPREIS", "0|C|1|1|12.5");
        Add(set, "ABAUFM", "ABAMANDANT,ABAAUFKRS,ABAAUFLFD,ABAAUFPOS,ABAMENGE", "0|C|1|1|500");
        Add(set, "GAAUF", "GAMANDANT,GAAUFKRS,GAAUFLFD,GAAUFPOS,GAART,GAMENGE", "0|C|1|1|A|520");
        // Both rows share one order position and differ only in step, and the test expects both to
        // be stored.
        Add(set, "ABFOLGE", "ABFMANDANT,ABFAUFKRS,ABFAUFLFD,ABFAUFPOS,ABFAFOLGE,ABFARBG", "0|C|1|1|10|DYE", "0|C|1|1|20|WIND");
        Execute(set);
        Assert.Equal("0|C|1|K", Rows("ABKOPF"));
        Assert.Equal("0|C|1|1|A|R", Rows("ABPOS"));
        Assert.Equal("0|C|1|1|12.5", Rows("ABPR"));
        Assert.Equal("0|C|1|1|500", Rows("ABAUFM"));
        Assert.Equal("0|C|1|1|A|520", Rows("GAAUF"));
        Assert.Equal("0|C|1|1|10|DYE 0|C|1|1|20|WIND", Rows("ABFOLGE"));
    }

    [Fact]
    public void ExecuteAgainReplaces()
    {
        string pos = "ABPMANDANT,ABPAUFKRS,ABPAUFLFD,ABPAUFPOS,ABPART,ABPFARBE";
        string folge = "ABFMANDANT,ABFAUFKRS,ABFAUFLFD,ABFAUFPOS,ABFAFOLGE,ABFARBG";
        DataSet set = new DataSet();
        Add(set, "GZKON", "GZKMANDANT,GZKART,GZKBEZ", "0|A|Old", "0|B|Other");
        Add(set, "ABPOS", pos, "0|C|1|1|A|R", "0|C|1|2|A|R");
        Add(set, "ABFOLGE", folge, "0|C|1|1|10|DYE", "0|C|1|1|20|WIND", "0|C|1|2|10|DYE");
        // The first run writes two rows per table, so the second run can show which rows are
        // replaced and which are kept.
        Execute(set);
        set = new DataSet();
        Add(set, "GZKON", "GZKMANDANT,GZKART,GZKBEZ", "0|A|New");
        Add(set, "ABPOS", pos, "0|C|1|1|A|B");
        Add(set, "ABFOLGE", folge, "0|C|1|1|30|PACK");
        Add(set, "GSCOLOR", "GSCMANDANT,GSCART,GSCFARBE,GSCBEZ");
        // The expected result is that GZKON key 0|A and ABPOS position 1 are replaced, while 0|B
        // and position 2 stay. Both old ABFOLGE steps of position 1 give way to PACK, and a
        // GSCOLOR table with no rows writes nothing.
        Execute(set);
        Assert.Equal("0|A|New 0|B|Other", Rows("GZKON"));
        Assert.Equal("0|C|1|1|A|B 0|C|1|2|A|R", Rows("ABPOS"));
        Assert.Equal("0|C|1|1|30|PACK 0|C|1|2|10|DYE", Rows("ABFOLGE"));
        Assert.Equal("", Rows("GSCOLOR"));
    }

    [Fact]
    public void ReSetTakesIntexmap()
    {
        string columns = "ITXMANDANT,ITXVKKRS,ITXVKLFD,ITXUSER,ITXDATE,ITXDBVERSION";
        // The expected values show ITXDATE taken from today rather than from the row, and UserID
        // set to "INTEX   ".
        FLT2INTEX flt2intex = Execute(Add(new DataSet(), "INTEXMAP", columns, "01|D1|200001|ME      |20200101|60.00"));
        Assert.Equal(new[] { "01", "D1", "200001", "ME      ", "60.00", "INTEX   " },
            new[] { flt2intex.ITXMANDANT, flt2intex.ITXVKKRS, flt2intex.ITXVKLFD, flt2intex.ITXUSER, flt2intex.ITXDBVERSION, flt2intex.UserID });
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), flt2intex.ITXDATE);

        // With no INTEXMAP table, the expected defaults are "00" and "50.24".
        flt2intex = Execute(new DataSet());
        Assert.Equal(new[] { "00", "50.24" }, new[] { flt2intex.ITXMANDANT, flt2intex.ITXDBVERSION });

        // A map that gives only ITXMANDANT still expects ITXVKKRS to default to "C0".
        flt2intex = Execute(Add(new DataSet(), "INTEXMAP", "ITXMANDANT", "02"));
        Assert.Equal(new[] { "02", "C0" }, new[] { flt2intex.ITXMANDANT, flt2intex.ITXVKKRS });
    }

    [Fact]
    public void TextHelpersAndApplicationPath()
    {
        // Both arguments are null, because these helpers need no database.
        FLT2INTEX flt2intex = new FLT2INTEX(null, null);
        // Right keeps a shorter string whole ("5") and otherwise takes the last characters ("07").
        // Left pads "AB" to four characters but returns "AB" unchanged for 100.
        Assert.Equal(new[] { "5", "07", "AB  ", "AB" },
            new[] { flt2intex.Right("5", 3), flt2intex.Right("007", 2), flt2intex.Left("AB", 4), flt2intex.Left("AB", 100) });
        Assert.True(Directory.Exists(flt2intex.ApplicationPath));
    }
}
