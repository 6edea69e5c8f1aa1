/*
 * Shows the result of an invoice inquiry through bound properties, with a button that displays and
 * copies the raw response data. The file also holds plain classes for an API response made of a
 * success flag and lists of error and warning code/message pairs.
 */
using System.Collections.Generic;
using System.Windows;

namespace ZENTAVIO.CustomerMassageBox {
    /// <summary>
    /// ShowInquiryMessageBox.xaml
    /// </summary>
    public partial class ShowInquiryMessageBox : Window {

        public ShowInquiryMessageBox() {
            InitializeComponent();
            // The window binds to itself, and none of its properties raise change notifications.
            DataContext = this;
            IconColor = "Black";

        }

        public string ReferenceNumber { get; set; }
        public string InvoiceUid { get; set; }
        public string MoaddyanData { get; set; }
        public string ErrorData { get; set; }
        public string Status { get; set; }
        public string FiscalId { get; set; }
        public string IconColor { get; set; }
        public string DescribeStatus { get; set; }
        /// <summary>
        /// This check is an ordinal, case-sensitive comparison with "Red", so the default "Black"
        /// or a value like "red" collapses the error element.
        /// </summary>
        public Visibility ErrorVocVisibility => IconColor == "Red" ? Visibility.Visible : Visibility.Collapsed;

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Clipboard.SetText throws ArgumentNullException when MoaddyanData is null.
        /// </summary>
        private void OnShowMoaddyanData_Click(object sender, RoutedEventArgs e) {
            MessageBox.Show(MoaddyanData);
            Clipboard.SetText(MoaddyanData);
        }
    }

    public class ErrorDetail {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    public class WarningDetail {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Both lists start empty, so they are null only when a null is assigned to them.
    /// </summary>
    public class ApiResponse {
        public bool Success { get; set; }
        public List<ErrorDetail> Error { get; set; } = new List<ErrorDetail>();
        public List<WarningDetail> Warning { get; set; } = new List<WarningDetail>();
    }
}
