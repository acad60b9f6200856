/*
 * Runs the finishing production status report. The view gathers order, article, date and two
 * checkbox filters into one criteria row. AB05AV95NData turns that row into a parameterised Oracle
 * query sent through the proxy, and AB05AV95NReport writes the resulting rows into an Excel sheet.
 * SetUp must run first because it supplies the connection and proxy and builds the criteria table;
 * Window_Loaded then creates the single criteria row that every query reuses. Each query empties
 * setUI and merges in a table named ABPOS, and the report button reads that same DataSet, so an
 * export shows whatever the last query returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Events;
using System.Windows;
using System.Text;

namespace WPFExcelReport
{
    /// <summary>
    /// View for the finishing production status report.
    /// </summary>
    public partial class AB05AV95N : DocumentBase
    {
        public OracleConnection OracleDB;
        public ObvezoReptServBLClient proxy;

        private int ThreadCount = 0;

        //Oracle Com 
        public OracleCommand orlReadCommand = new OracleCommand();
        Dictionary<string, object> dicParamater;
        
        /// <summary>
        /// Query helper for this view, built in SetUp; besides GetABPOS it also provides the Right
        /// and GetDate helpers used by the handlers.
        /// </summary>
        private AB05AV95NData m_Data;
        private AB05AV95NData m_DataX;
        /// <summary>
        /// Holds the rows shown in ABPOSDataGrid and handed to the report; it is cleared and
        /// refilled on every query.
        /// </summary>
        public DataSet setUI = new DataSet();
        public DataSet setUI1 = new DataSet();
        public DataSet setResult;
        /// <summary>
        /// Schema for the criteria row; its column names are the keys GetABPOS reads back out of
        /// dwUIABPOS.
        /// </summary>
        DataTable tableUI;
        /// <summary>
        /// The one detached criteria row, created in Window_Loaded and overwritten field by field
        /// on each query.
        /// </summary>
        DataRow dwUIABPOS;
        private int finishedcount = 0;
        private int totalrecord = 0;

        public AB05AV95N()
        {
            InitializeComponent();
            //设置窗体名称
            Name = "后整理生产状态报表";

        }

        /// <summary>
        /// Sets up the view with the specified parameters.
        /// </summary>
        /// <param name="dicParamater">The parameters.</param>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            // Expects the dictionary to hold "OracleDB" and "proxy" entries; the casts throw if
            // either is missing or of another type.
            base.SetUp(dicParamater);
            InitializeComponent();
            this.dicParamater = dicParamater;
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            proxy = (ObvezoReptServBLClient)dicParamater["proxy"];
        
            orlReadCommand = OracleDB.CreateCommand();
            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = ("");

           

            m_Data = new AB05AV95NData();
            m_Data.OracleDB = OracleDB;
            m_Data.proxy = proxy;

            tableUI = new DataTable("UIData");
            tableUI.Columns.Add("ABPERLKZ", typeof(string));
            tableUI.Columns.Add("ABPAUFKRS", typeof(string));
            tableUI.Columns.Add("ABPAUFLFD", typeof(string));
            tableUI.Columns.Add("ABPAUFPOS", typeof(string));
            tableUI.Columns.Add("ARTICLE", typeof(string));
            tableUI.Columns.Add("STARTDATE", typeof(string));
            tableUI.Columns.Add("ENDDATE", typeof(string));
            tableUI.Columns.Add("TP", typeof(string));

           
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing and accepting changes first keeps the Merge below from piling this
                // query's rows onto the previous query's rows.
                finishedcount = 0;
                this.setUI.Clear();
                zoneQueryCond.IsExpanded = false;
                setUI.AcceptChanges();
                dwUIABPOS.Delete();
                dwUIABPOS["ABPERLKZ"] = " ";
                dwUIABPOS["TP"] = " ";
                string ABPAUFKRS = txtKRS.Text.Trim();
                string ABPAUFLFD = txtLFD.Text.Trim();
                string ABPAUFPOS = txtPOS.Text.Trim();

                // Checked maps to a blank and unchecked to "J". In the SQL, "J" satisfies the OR
                // :ABPERLKZ = 'J' branch, so unchecked applies no status filter, while a blank
                // keeps only rows whose ICCABSERLKZ is blank.
                string ABPERLKZ = txtERLKZ.IsChecked.Value.ToString();
                if (ABPERLKZ == "True")
                {
                    dwUIABPOS["ABPERLKZ"] = " ";
                }
                else
                {
                    dwUIABPOS["ABPERLKZ"] = "J";
                }
                // Only matters when the status filter is on. A blank adds the condition that
                // planned pieces exceed finished pieces (ICCABSIPCNUM - ICCABSRPCNUM > 0), and "J"
                // drops that condition.
                string TP = txtTP.IsChecked.Value.ToString();
                if (TP == "True")
                {
                    dwUIABPOS["TP"] = " ";
                }
                else
                {
                    dwUIABPOS["TP"] = "J";
                }

                dwUIABPOS["ABPAUFKRS"] = ABPAUFKRS;
                dwUIABPOS["ABPAUFLFD"] = "";
                // An empty field stays "", so the SQL pattern becomes '%%' and matches any
                // non-null value. Otherwise zeros are prepended ("42" becomes "00000042") and
                // Right is asked for 6 characters.
                if (ABPAUFLFD.Trim().Length > 0)
                {
                    dwUIABPOS["ABPAUFLFD"] = m_Data.Right("000000" + ABPAUFLFD, 6);
                }
                dwUIABPOS["ABPAUFPOS"] = "";
                if (ABPAUFPOS.Trim().Length > 0)
                {
                    // Same treatment as the running number, but with three zeros and a length of
                    // 3.
                    dwUIABPOS["ABPAUFPOS"] = m_Data.Right("000" + ABPAUFPOS, 3);
                }
                dwUIABPOS["ARTICLE"] = txtArticle.Text.Trim(); 
                    
                string startdate = this.gsendstartdate.Text.Trim();
                string enddate = this.gsendenddate.Text.Trim();
                // Empty date fields get defaults ("0" and "29990101") so the range comparison in
                // the query leaves that side open for eight-digit date values.
                if(startdate =="")
                    startdate = "0";
                if(enddate =="")
                    enddate = "29990101";

                dwUIABPOS["STARTDATE"] = startdate;
                dwUIABPOS["ENDDATE"] = enddate;

                using (new ReflectionStudio.Core.Helpers.LongOperation(this, "读取符合条件的记录"))
                { 
                    // GetABPOS returns an empty DataSet when the query fails, so the grid is then
                    // bound to an empty set instead of an exception escaping here.
                    setResult = m_Data.GetABPOS(dwUIABPOS);
                    setUI.Merge(setResult);

                    ABPOSDataGrid.DataContext = setUI;


                   

                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                txtKRS.Text = "";
                // Creates the criteria row that btnQuery_Click fills. The row is never added to
                // tableUI, so it stays detached and is reused for every query.
                dwUIABPOS = tableUI.NewRow();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }


        }

        private void gsendstartDateChooser_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.gsendstartdate.Text = m_Data.GetDate(sender);
        }

        private void gsendendDateChooser_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.gsendenddate.Text = m_Data.GetDate(sender);
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A fresh data object built from the global parameters supplies the Excel agent
                // the report writes through.
                m_DataX = new AB05AV95NData(dicParamater);
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;


                AB05AV95NReport wdReporting = new AB05AV95NReport(dicParamater);


                // If no query has run, setUI has no ABPOS table. FillInExcelData then gets null
                // for that table and logs the resulting exception.
                wdReporting.dsSource = setUI;
                wdReporting.PrintType = "JustExcel";
                wdReporting.exAgent = m_DataX.exAgent;
                wdReporting.WriteExcelReport("EXCEL");


            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }



        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView dataRow = null;

            try
            {
                ItemsControl block = sender as ItemsControl;
                System.ComponentModel.ICollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(block.ItemsSource);

                if (e.AddedItems.Count > 0)
                {
                    // Only the first newly selected item is taken, and the as-cast yields null
                    // when that item is not a DataRowView.
                    dataRow = (e.AddedItems[0] as DataRowView);

                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }


    }
}

namespace WPFExcelReport
{
    #region Data 实现类部分
    /// <summary>
    /// 以下是实现类 负责读数据库获取Schema 以及 Object等
    /// </summary>
    public class AB05AV95NData : BaseFunction
    {
        public int ThreadCount;
        public AB05AV95NData() { }

        public AB05AV95NData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara) { }

        public AB05AV95NData(OracleConnection _OracleDB, ObvezoReptServBLClient _proxy)
            : base(_OracleDB, _proxy, "        ") { }

        #region GetABPOS
        /// <summary>
        /// Reads the filter values from the criteria row, binds them as NVarChar parameters, and
        /// runs the query through Connect2Proxy. It renames the first returned table to ABPOS,
        /// which the report looks up by that name, then cleans up two text columns and the status
        /// of each row. On any exception it logs the error and returns whatever childResult holds,
        /// which is an empty DataSet if the failure came before the merge.
        /// </summary>
        public DataSet GetABPOS(DataRow dwABPOS)
        {
            DataSet childResult = new DataSet();
            DataSet result = new DataSet();
            DataTable dt = null;

            try
            {
                OracleCommand orlcom = OracleDB.CreateCommand();


                String ABPAUFKRS = dwABPOS["ABPAUFKRS"].ToString();
                String ABPAUFLFD = dwABPOS["ABPAUFLFD"].ToString();
                String ABPAUFPOS = dwABPOS["ABPAUFPOS"].ToString();
                String ARTICLE = dwABPOS["ARTICLE"].ToString();


                String STARTDATE = dwABPOS["STARTDATE"].ToString();
                String ENDDATE = dwABPOS["ENDDATE"].ToString();


                // Only rows with ICCABSTYPE = 'F' are returned. Subquery E takes SDDAT rows whose
                // key starts with '00' and whose SDSA is '9998', using the key from position 3 as
                // a color code. The (+) outer join keeps rows without a match, and NVL then falls
                // back to the raw ICCABSBESCHICH. Planned quantity is scaled by 0.001 and also
                // divided by 0.9144 only when ICCABSIWAKZ is 'F'; the actual quantity is always
                // divided. RATE uses the raw columns, for example (1000 - 900) / 1000 = 0.1, and
                // is forced to 0 when the planned quantity is 0 to avoid dividing by zero.
                orlcom.CommandText = @"SELECT A.ICCABSERLKZ AS STATUS,A.ICCABSFACTORY,A.ICCABSAUFKRS||'-'||TO_NUMBER(A.ICCABSAUFLFD)  ||'-'||TO_NUMBER(A.ICCABSAUFPOS)||'-'||TO_NUMBER(A.ICCABSITP) AS FORDERNO,A.ICCABSIDAT,  TRIM(A.ICCABSART)||'-'||TRIM(A.ICCABSFARBE)||'-'||TRIM(A.ICCABSVAR) AS ARTICLE,  NVL(E.COLORDES,A.ICCABSBESCHICH) AS FINISHING,A.ICCABSDPART,A.ICCABSIPCNUM,  DECODE(A.ICCABSIWAKZ,'F',ROUND(A.ICCABSIQTY/0.9144*0.001,2),A.ICCABSIQTY*0.001) AS ICCABSIQTY,  A.ICCABSRDAT,A.ICCABSRPCNUM,ROUND(A.ICCABSRQTY/0.9144*0.001,2) AS ICCABSRQTY,  (case when A.ICCABSIQTY = 0 then 0 else ROUND((A.ICCABSIQTY-A.ICCABSRQTY)/A.ICCABSIQTY,3) end) AS RATE  FROM ICC_ABPOS_STATUS A,(SELECT DISTINCT SUBSTR(SDKEY,3,10) as COLOR,  SUBSTR(SDDATEN,2,30) AS COLORDES FROM SDDAT  WHERE SUBSTR(SDKEY,1,2)='00' AND SDSA = '9998') E  WHERE A.ICCABSBESCHICH = E.COLOR(+)  AND A.ICCABSTYPE = 'F'  AND ((A.ICCABSERLKZ = :ABPERLKZ         AND ((:TP = ' ' AND A.ICCABSIPCNUM - A.ICCABSRPCNUM >0) OR :TP ='J') )      OR :ABPERLKZ = 'J' )  AND A.ICCABSIDAT >= :STARTDATE  AND A.ICCABSIDAT <= :ENDDATE  AND A.ICCABSAUFKRS LIKE '%'||:ABPAUFKRS||'%' AND A.ICCABSAUFLFD LIKE '%'||:ABPAUFLFD||'%' AND A.ICCABSAUFPOS LIKE '%'||:ABPAUFPOS||'%'  AND TRIM(A.ICCABSART)||'-'||TRIM(A.ICCABSFARBE)||'-'||TRIM(A.ICCABSVAR) LIKE '%'||:ARTICLE||'%' ";


                orlcom.Parameters.Add("ABPERLKZ", OracleType.NVarChar).Value = dwABPOS["ABPERLKZ"].ToString();
                orlcom.Parameters.Add("TP", OracleType.NVarChar).Value = dwABPOS["TP"].ToString();
                orlcom.Parameters.Add("STARTDATE", OracleType.NVarChar).Value = STARTDATE;
                orlcom.Parameters.Add("ENDDATE", OracleType.NVarChar).Value = ENDDATE;
                orlcom.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = ABPAUFKRS;
                orlcom.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = ABPAUFLFD;
                orlcom.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = ABPAUFPOS;
                orlcom.Parameters.Add("ARTICLE", OracleType.NVarChar).Value = ARTICLE;

                result = Connect2Proxy(orlcom);

            
                if (result.Tables.Count > 0)
                {
                    dt = result.Tables[0];
                    dt.TableName = "ABPOS";

                    String strfield = "";
                    String strResult = "";
                    String status = "";

                    foreach (DataRow dr in dt.Rows)
                    {
                        // A status of "J" is replaced by the completed label for display; any
                        // other status is left as stored.
                        status = dr["STATUS"].ToString().Trim();
                        if (status == "J")
                        {
                            dr["STATUS"] = "完成";
                        }
                        strfield = "ICCABSFACTORY";
                        // Treats each character as one ISO-8859-1 byte and decodes the byte
                        // sequence as GB2312, so text that arrives with each byte as one character
                        // comes back as Chinese characters.
                        byte[] bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[strfield].ToString().Trim());
                        strResult = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes);
                        dr[strfield] = strResult;


                        strfield = "FINISHING";
                        bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[strfield].ToString().Trim());
                        strResult = System.Text.Encoding.GetEncoding("gb2312").GetString(bytes);
                        dr[strfield] = strResult;


                    }
                    //查询结果
                    childResult.Merge(result);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            return childResult;
        }
        #endregion
       

    }

    #endregion

    #region Build 实现类部分

    public class AB05AV95NReport : BaseReport
    {
        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";
        public AB05AV95NReport() { }
        public string StandardType = "";
        public AB05AV95NReport(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {

            // The order of this list fixes the Excel column order, since FillInExcelData writes
            // one cell per entry from left to right. The parameterless constructor adds none of
            // these columns.
            columns.Add("STATUS");          //状态
            columns.Add("ICCABSFACTORY");    //经编机
            columns.Add("FORDERNO");        //订单号
            columns.Add("ICCABSIDAT");      //生产计划日期            
            columns.Add("ARTICLE");         //产品布号
            columns.Add("FINISHING");       //整理要求
            columns.Add("ICCABSDPART");     //分配车间
            columns.Add("ICCABSIPCNUM");    //计划匹数           
            columns.Add("ICCABSIQTY");     //计划数量           
            columns.Add("ICCABSRDAT");      //实际开始时间
            columns.Add("ICCABSRPCNUM");    //实际完成匹数
            columns.Add("ICCABSRQTY");      //实际完成数量
            columns.Add("RATE");      //比率

            // The dictionary must contain "Company" and "ExcelFile"; a missing key throws here.
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
        }


        /// <summary>
        /// Writes one record per step of the first coordinate and one column entry per step of the
        /// second. With xStart 3 and yStart 1, the first record goes to 3,1 through 3,13 for the 13
        /// columns and the next record to 4,1. Values are written as strings, and DBNull becomes
        /// "".
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {
                int xEnd, yEnd;
                xEnd = xStart;
                yEnd = yStart;

                DataTable dt = setSource.Tables["ABPOS"];
                foreach (DataRow dr in dt.Rows)
                {
                    yEnd = yStart;
                    foreach (string col in columns)
                    {
                        exAgent.SetCellValue(xEnd, yEnd, dr[col].ToString(), false);
                        yEnd = yEnd + 1;
                    }
                    yEnd = yStart;
                    xEnd = xEnd + 1;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
          
        }
        /// <summary>
        /// Writes the finishing order status report.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        public void WriteExcelReport(string fileType)
        {
            string reportFile = "";
            string sheetName = "";
            string templateType = "AB05AV95N";

            // The template path set in the constructor is replaced here by a fixed path under the
            // report folder.
            strExcelFile = "ZENVAREL\\ZENVARELPlanningReport.xls";

            string fileName = @"C:\obvezo.w\Report\" + strExcelFile;
            exAgent.Open(fileName);
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;
            string sysDate = DateTime.Now.ToString("yyyyMMdd");

            reportFile = @"Planning\后整理\后整理订单状态" + sysDate + ".xls";
            // The sheet is named after the current time with colons removed, so 14:05 gives
            // "1405"; the report file name carries the date in yyyyMMdd form.
            sheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            // The new sheet must exist before FillInExcelData writes cells, and the template must
            // be open before the sheet is created.
            exAgent.CreateNewSheet(reportFile, templateType, sheetName, "", "");

            //输出到Excel中
            FillInExcelData(columns, dsSource,3,1);



            // Called after the data is filled in, so the base class works on the completed sheet.
            base.WriteExcelReport(fileType);
        }

     

    }
    #endregion
}
