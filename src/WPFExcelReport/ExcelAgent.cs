using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace WPFExcelReport
{
    /// <summary>
    /// Fills a copy of a template sheet of an Excel (.xls) template workbook and writes it as a new file.
    /// </summary>
    public class ExcelAgent
    {
        public string Company = "";
        public string strExcelFile = "";
        private string templateFile;
        private string outputFile;
        private HSSFWorkbook workbook;
        private ISheet sheet;

        public void Open(string fileName)
        {
            templateFile = fileName;
            // The stream closes once the workbook is read. Save writes to outputFile, so the
            // template file is never overwritten.
            using (FileStream stream = File.OpenRead(fileName))
            {
                workbook = new HSSFWorkbook(stream);
            }
        }

        /// <summary>
        /// Copies templateSheet as newSheetName, the sheet that SetCellValue fills; Save writes the workbook
        /// as fileName below the template's folder. The last two arguments are not used.
        /// </summary>
        public void CreateNewSheet(string fileName, string templateSheet, string newSheetName, string option1, string option2)
        {
            // A relative fileName resolves against the template's folder. An absolute one is kept
            // as is.
            outputFile = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(templateFile), fileName));
            // The count is read before cloning because the clone is appended at the end. With a
            // one-sheet template, the copy's index is 1.
            int index = workbook.NumberOfSheets;
            // An unknown templateSheet gives index -1, and the clone fails.
            sheet = workbook.CloneSheet(workbook.GetSheetIndex(templateSheet));
            workbook.SetSheetName(index, newSheetName);
            workbook.SetActiveSheet(index);
        }

        /// <summary>
        /// Sets the cell at row and column, both from 1. flag is not used.
        /// </summary>
        public void SetCellValue(int row, int column, string value, bool flag)
        {
            // Converts 1-based to NPOI's 0-based indexes: row 3, column 1 is row 2, cell 0.
            // Existing rows and cells are reused, so their template formatting stays.
            IRow sheetRow = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            ICell cell = sheetRow.GetCell(column - 1) ?? sheetRow.CreateCell(column - 1);
            // Every value is written as text, numbers included.
            cell.SetCellValue(value);
        }

        public void Save()
        {
            // Creates any missing folders first.
            Directory.CreateDirectory(Path.GetDirectoryName(outputFile));
            // An existing file of that name is overwritten.
            using (FileStream stream = File.Create(outputFile))
            {
                workbook.Write(stream);
            }
        }
    }
}
