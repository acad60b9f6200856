/*
 * Runs AB05AV95NReport against a copy of the template workbook in a fresh temporary working
 * folder, then reopens the written .xls with NPOI to check it. WriteReport checks the parts every
 * output shares, and each test checks the rows under the header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

// On Linux the report's paths (C:\obvezo.w\Report\...) are plain file names in the working folder.
public class ReportTests : IDisposable
{
    private readonly string previousFolder = Environment.CurrentDirectory;
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly Dictionary<string, object> dicParamater = new Dictionary<string, object>
    {
        { "OracleDB", new OracleConnection("Data Source=localhost/ORCL") },
        { "proxy", new ObvezoReptServBLClient() },
        { "Company", "ZENVAREL" },
        { "ExcelFile", @"ZENVAREL\ZENVARELPlanningReport.xls" },
    };

    public ReportTests()
    {
        Directory.CreateDirectory(folder);
        // This must come before the copy, so that the relative target below resolves inside this
        // folder.
        Environment.CurrentDirectory = folder;
        // Copies the template from Report/ZENVAREL beside the test assembly into the working
        // folder.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report", "ZENVAREL", "ZENVARELPlanningReport.xls"),
            @"C:\obvezo.w\Report\ZENVAREL\ZENVARELPlanningReport.xls");
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = previousFolder;
        Directory.Delete(folder, true);
    }

    // As btnReport_Click writes the report of setUI; returns the sheet of the written file.
    private ISheet WriteReport(DataSet setUI)
    {
        AB05AV95NReport wdReporting = new AB05AV95NReport(dicParamater);
        wdReporting.dsSource = setUI;
        wdReporting.PrintType = "JustExcel";
        // The agent comes from a data object's constructor, which creates a new ExcelAgent for it.
        wdReporting.exAgent = new AB05AV95NData(dicParamater).exAgent;
        wdReporting.WriteExcelReport("EXCEL");

        // Single fails unless exactly one .xls whose name contains this text was written.
        string written = Directory.GetFiles(folder, "*后整理订单状态*.xls").Single();
        using (FileStream stream = File.OpenRead(written))
        {
            HSSFWorkbook workbook = new HSSFWorkbook(stream);
            // There are two sheets: the template sheet and the copy that CreateNewSheet appends.
            // The template keeps its two header rows, so its LastRowNum, counted from 0, is 1.
            Assert.Equal(2, workbook.NumberOfSheets);
            Assert.Equal(1, workbook.GetSheet("AB05AV95N").LastRowNum);
            ISheet sheet = workbook.GetSheetAt(1);
            Assert.Equal("后整理订单状态", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("比率", sheet.GetRow(1).GetCell(12).StringCellValue);
            return sheet;
        }
    }

    [Fact]
    public void ReportWritesTheABPOSRowsFromRow3InTheOrderOfColumns()
    {
        DataSet setUI = new DataSet();
        DataTable abpos = setUI.Tables.Add("ABPOS");
        ArrayList columns = new AB05AV95NReport(dicParamater).columns;
        foreach (string column in columns)
        {
            abpos.Columns.Add(column);
        }
        // EXTRA is not in columns, so it must not appear: LastCellNum, one past the last cell
        // index, has to equal columns.Count.
        abpos.Columns.Add("EXTRA");
        for (int i = 0; i < 2; i++)
        {
            DataRow row = abpos.NewRow();
            foreach (DataColumn column in abpos.Columns)
            {
                row[column] = column.ColumnName + i;
            }
            abpos.Rows.Add(row);
        }

        ISheet sheet = WriteReport(setUI);

        // Rows 0 and 1 are the header and the two data rows are rows 2 and 3, so the last row
        // index is 3.
        Assert.Equal(3, sheet.LastRowNum);
        for (int i = 0; i < 2; i++)
        {
            IRow row = sheet.GetRow(2 + i);
            Assert.Equal(columns.Count, row.LastCellNum);
            for (int j = 0; j < columns.Count; j++)
            {
                Assert.Equal((string)columns[j] + i, row.GetCell(j).StringCellValue);
            }
        }
    }

    [Fact]
    public void ReportBeforeAnyQueryWritesTheHeaderOnly()
    {
        ISheet sheet = WriteReport(new DataSet());

        // With no ABPOS table, nothing is written below the header.
        Assert.Equal(1, sheet.LastRowNum);
    }
}
