/*
 * Checks that AB05AV95NData.GetABPOS, given a criteria row laid out like the view's, returns an
 * ABPOS table that holds the report service's rows with their status and Chinese texts.
 */
using System.Data;
using System.Data.OracleClient;
using WPFExcelReport;
using Xunit;

public class QueryTests
{
    [Fact]
    public void GetABPOSShowsTheServiceRowsWithStatusAndChineseText()
    {
        // m_Data and the criteria row as AB05AV95N's SetUp and btnQuery_Click make them
        AB05AV95NData data = new AB05AV95NData();
        data.OracleDB = new OracleConnection("Data Source=localhost/ORCL");
        data.proxy = new ObvezoReptServBLClient();
        DataTable tableUI = new DataTable("UIData");
        foreach (string column in new[] { "ABPERLKZ", "ABPAUFKRS", "ABPAUFLFD", "ABPAUFPOS", "ARTICLE", "STARTDATE", "ENDDATE", "TP" })
        {
            tableUI.Columns.Add(column, typeof(string));
        }
        DataRow dwUIABPOS = tableUI.NewRow();
        dwUIABPOS["ABPERLKZ"] = "J";
        dwUIABPOS["TP"] = "J";
        dwUIABPOS["ABPAUFKRS"] = "";
        // Right keeps the last six characters: "000000123" has nine, so Substring(3) gives
        // "000123", the zero-padded value checked after the query.
        dwUIABPOS["ABPAUFLFD"] = data.Right("000000" + "123", 6);
        dwUIABPOS["ABPAUFPOS"] = "";
        dwUIABPOS["ARTICLE"] = "";
        dwUIABPOS["STARTDATE"] = "0";
        dwUIABPOS["ENDDATE"] = "29990101";

        DataTable abpos = data.GetABPOS(dwUIABPOS).Tables["ABPOS"];

        Assert.Equal("000123", dwUIABPOS["ABPAUFLFD"]);
        Assert.NotNull(abpos);
        // GetData ignores the SQL and its parameters and reads ObvezoReptServBL.xml beside the
        // program, so the count and the values come from that file, not from the criteria.
        Assert.Equal(3, abpos.Rows.Count);
        Assert.Equal("完成", abpos.Rows[0]["STATUS"]);
        Assert.Equal(" ", abpos.Rows[1]["STATUS"]);
        Assert.Equal("经编二号机", abpos.Rows[1]["ICCABSFACTORY"]);
        Assert.Equal("磨毛柔软", abpos.Rows[1]["FINISHING"]);
    }
}
