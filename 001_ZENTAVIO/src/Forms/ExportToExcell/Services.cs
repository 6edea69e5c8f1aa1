using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Database;
using ZENTAVIO.Utility;
using Microsoft.Win32;
using System.Reflection;
using System.Windows;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Forms.ExportToExcell
{
    public class Services
    {
        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string when the user
        /// cancels; callers must treat empty as "do not export".
        /// </summary>
        public static string GetSaveFilePath(string filter)
        {
            // Create SaveFileDialog to get file path from user
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = filter,              // Filter files by extension
                DefaultExt = ".csv",          // Default file extension
                AddExtension = true           // Automatically add extension if missing
            };

            // Both branches show the same dialog; only the owner branch sets a starting folder and
            // restores the process current directory afterwards.
            var owner = Application.Current.MainWindow;
            if (owner != null)
            {
                saveFileDialog.InitialDirectory = "C:\\"; // Set a default directory if needed
                saveFileDialog.RestoreDirectory = true;   // Restore the original current directory after closing

                bool? dialogResult = saveFileDialog.ShowDialog();
                return dialogResult == true ? saveFileDialog.FileName : string.Empty;
            }
            else
            {
                // If the owner is null, just show the dialog normally
                bool? dialogResult = saveFileDialog.ShowDialog();
                return dialogResult == true ? saveFileDialog.FileName : string.Empty;
            }
        }

        /// <summary>
        /// fromDate and toDate are compared inclusively against Indatim, so both must use the same
        /// numeric encoding that Indatim is stored in. A null tins exports every seller's invoices.
        /// </summary>
        public static async Task ExportToExcelAsync(long fromDate, long toDate, string filePath, IUnitOfWork unitOfWork, string tins)
        {
            // The whole range is loaded into memory before the workbook is built; an empty range
            // still produces a file with only the header row.
            var invoices = await unitOfWork.Invoices.GetAll().Where(i => i.Indatim >= fromDate && i.Indatim <= toDate && (tins == null || i.Tins == tins)).ToListAsync();

            using (var workbook = new XLWorkbook())
            {
                var worksheet = workbook.Worksheets.Add("Invoices");

                // Use the CSV headers for both header display and property selection
                var headers = new List<string>();
                var properties = new List<PropertyInfo>();

                int columnIndex = 1;
                // Maintain the header order from CSV
                foreach (var propertyName in HeaderOrder.GetInvoiceModelHeaderOrder())
                {
                    // Collection and navigation properties are skipped because they have no single
                    // cell value.
                    if (propertyName == "Sg" || propertyName == "Company" || propertyName == "InvoiceItems")
                        continue;

                    var property = typeof(InvoiceModel).GetProperty(propertyName);
                    // Names in the header order that no longer exist on InvoiceModel are skipped
                    // rather than failing, and the UI-only selection flag is never exported.
                    if (property == null || propertyName == "IsSelected")
                        continue;

                    // Falls back to the property name when no display name is defined, so every
                    // kept property still gets a header.
                    var displayName = ModelsHelper.GetDisplayName(property) ?? propertyName;
                    headers.Add(displayName);
                    // headers and properties stay index-aligned; the data loop relies on
                    // properties being in the same order as the header cells.
                    properties.Add(property);
                    worksheet.Cell(1, columnIndex).Value = displayName;
                    columnIndex++;
                }

                // Style the header row
                var headerRow = worksheet.Row(1);
                headerRow.Style.Font.Bold = true;
                headerRow.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                headerRow.Style.Fill.BackgroundColor = XLColor.LightGray;

                // Write data
                int rowIndex = 2;
                foreach (var invoice in invoices)
                {
                    // Columns restart at 1 per row so each value lands under the header written
                    // for the same property.
                    columnIndex = 1; // Reset column index for each new row
                    foreach (var property in properties)
                    {
                        var value = property.GetValue(invoice);
                        if (value == null)
                        {
                            // Null values become empty cells instead of the text of a null object.
                            worksheet.Cell(rowIndex, columnIndex).Value = string.Empty;
                        }
                        else if (property.PropertyType == typeof(decimal) ||
                                property.PropertyType == typeof(decimal?))
                        {
                            // Keep decimal as number for easier Excel calculations
                            worksheet.Cell(rowIndex, columnIndex).Value = (decimal)value;
                            // Thousands separator with two decimals, e.g. 1234567.5 displays as
                            // 1,234,567.50 while the cell stays numeric.
                            worksheet.Cell(rowIndex, columnIndex).Style.NumberFormat.Format = "#,##0.00";
                        }
                        else
                        {
                            // All non-decimal values, including numbers and dates, are written as
                            // text, so they do not sort or sum as numbers in the sheet.
                            worksheet.Cell(rowIndex, columnIndex).Value = value.ToString();
                        }
                        columnIndex++;
                    }
                    rowIndex++;
                }

                // Auto-adjust columns width
                worksheet.Columns().AdjustToContents();

                // Save the file asynchronously to avoid blocking the UI
                await Task.Run(() => workbook.SaveAs(filePath));

                // Directional embedding marks keep a left-to-right path readable inside the
                // right-to-left message.
                var ltrFilePath = "\u202A" + filePath + "\u202C";
                // Show success message
                string message = $"فایل اکسل با موفقیت ذخیره شد.\nتعداد ردیف\u200Cها: {invoices.Count}, تعداد ستون\u200Cها: {properties.Count}\nمسیر ذخیره: {ltrFilePath}";
                // The message reports the invoice count and the number of exported columns, not
                // counting the header row.
                CustomMessageBox.ShowDialog(message, "موفق", "S",UtilityConstant.ParentWindow);
            }
        }
    }
}
