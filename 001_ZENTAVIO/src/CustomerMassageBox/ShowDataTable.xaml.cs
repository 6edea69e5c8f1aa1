/*
 * Shows a DataTable in a grid and offers inspection buttons for it. These report the row and
 * column counts, list each column's type, step through cell values one box at a time, and dump the
 * whole table as tab-separated text. The table passed to the constructor is kept so that every
 * button works on the same data.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;

namespace ZENTAVIO.CustomerMassageBox {
    /// <summary>
    /// ShowDataTable.xaml
    /// </summary>
    public partial class ShowDataTable : Window {
        private DataTable dataTable;
        /// <summary>
        /// A null table throws NullReferenceException here when DefaultView is read.
        /// </summary>
        public ShowDataTable(DataTable _dataTable) {
            InitializeComponent();
            dataTable = _dataTable;
            dataGrid.ItemsSource = _dataTable.DefaultView;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        public static void ShowDialog(DataTable _dataTable) {
            ShowDataTable messageBox = new ShowDataTable(_dataTable);
            messageBox.ShowDialog();
        }

        private void RowColumnCount_Click(object sender, RoutedEventArgs e) {
            MessageBox.Show($"Columns: {dataTable.Columns.Count}, Rows: {dataTable.Rows.Count}");
        }

        /// <summary>
        /// Shows one Yes/No box per cell, row by row. Choosing No breaks the inner loop and sets
        /// the flag that breaks the outer one. A 2-by-3 table shows up to 6 boxes.
        /// </summary>
        private void ShowDataCellByCell_Click(object sender, RoutedEventArgs e) {
            bool decidedToStop = false;
            foreach (DataRow row in dataTable.Rows) {
                foreach (var item in row.ItemArray) {
                    string massage = item.ToString() + Environment.NewLine + Environment.NewLine + Environment.NewLine + "می خواهید ادامه دهید؟";
                    var result = MessageBox.Show(massage, "", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (result == MessageBoxResult.No) {
                        decidedToStop = true;
                        break;
                    }
                }

                if (decidedToStop)
                    break;
            }
        }

        /// <summary>
        /// Builds one line per column, ending each with "\n", such as "Column: Id, Type:
        /// System.Int32".
        /// </summary>
        private void TypeOfColumn_Click(object sender, RoutedEventArgs e) {
            string columnInfo = "";
            foreach (DataColumn column in dataTable.Columns) {
                columnInfo += $"Column: {column.ColumnName}, Type: {column.DataType} \n";
            }
            MessageBox.Show(columnInfo);
        }

        /// <summary>
        /// Null and empty tables get a notice instead. Otherwise the text is a header of column
        /// names, then one line per row, with every value followed by a tab; null values add an
        /// empty string.
        /// </summary>
        public void ShowDataTableInMessageBox(DataTable _dataTable) {
            if (_dataTable == null || _dataTable.Rows.Count == 0) {
                MessageBox.Show("DataTable is empty or null.");
                return;
            }

            StringBuilder sb = new StringBuilder();
            foreach (DataColumn column in _dataTable.Columns) {
                sb.Append(column.ColumnName + "\t");
            }
            sb.AppendLine();

            foreach (DataRow row in _dataTable.Rows) {
                foreach (var item in row.ItemArray) {
                    sb.Append(item?.ToString() + "\t");
                }
                sb.AppendLine();
            }

            MessageBox.Show(sb.ToString(), "DataTable Contents");
        }

        private void ShowInMessageBox_Click(object sender, RoutedEventArgs e) {
            ShowDataTableInMessageBox(dataTable);

        }
    }
}
