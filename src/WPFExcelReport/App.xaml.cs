/*
 * At startup builds the shared parameter dictionary from the configuration, passes it to an
 * AB05AV95N view through SetUp and shows the view in a new window titled with its name.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    /// <summary>
    /// Starts the program: fills the parameters of the view and shows it.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // BaseFunction's dictionary constructor casts OracleDB and proxy to these exact types,
            // so the keys and types must match.
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleDB"].ConnectionString);
            dicParamater["proxy"] = new ObvezoReptServBLClient();
            dicParamater["Company"] = ConfigurationManager.AppSettings["Company"];
            dicParamater["ExcelFile"] = ConfigurationManager.AppSettings["ExcelFile"];

            AB05AV95N view = new AB05AV95N();
            view.SetUp(dicParamater);
            new Window { Title = view.Name, Content = view }.Show();
        }
    }
}
