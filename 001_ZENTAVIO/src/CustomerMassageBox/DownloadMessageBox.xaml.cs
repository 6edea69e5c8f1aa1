/*
 * Shows a modal progress dialog for an asynchronous download that starts from the constructor.
 * Progress values update a bar and a percentage label. When the task completes, the window sets
 * DialogResult to true and closes itself. The Cancel button signals the shared
 * CancellationTokenSource, sets DialogResult to false and closes. An exception leaves the window
 * open with the error text in place of the message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Utility;

namespace ZENTAVIO.CustomerMassageBox
{
    /// <summary>
    /// Interaction logic for DownloadMessageBox.xaml
    /// </summary>
    public partial class DownloadMessageBox : Window
    {
        private bool _isCancelled = false;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        /// <summary>
        /// Receives an IProgress that reports a percentage from 0 to 100 to the progress bar, and
        /// the token that Cancel sets to stop the download.
        /// </summary>
        private Func<IProgress<double>, CancellationToken, Task> _downloadAction;

        /// <summary>
        /// The parameterless constructor starts no download, because _downloadAction stays null.
        /// </summary>
        public DownloadMessageBox()
        {
            InitializeComponent();
        }
        public DownloadMessageBox(string title, string message, Func<IProgress<double>, CancellationToken, Task> downloadAction)
        {
            InitializeComponent();
            MessageTitle.Text = title;
            MessageTextBlock.Text = message;
            _downloadAction = downloadAction;

            // Started without being awaited. The code up to the action's first await runs here,
            // inside the constructor, and its exceptions are caught within StartDownloadAsync.
            StartDownloadAsync();
        }

        private async Task StartDownloadAsync()
        {
            // A Progress created on the UI thread raises its callback there, so the controls can
            // be set directly. For example, 42.6 sets the bar to 42.6 and the label to "43%".
            var progress = new Progress<double>(percent =>
            {
                DownloadProgressBar.Value = percent;
                ProgressPercentText.Text = $"{percent:0}%";
            });

            try
            {
                // If the action throws after Cancel, for instance an OperationCanceledException,
                // the catch below handles it instead of the success path.
                await _downloadAction(progress, _cancellation.Token);
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // The window stays open, so the user closes it, and ShowDialog then yields a
                // non-true result.
                MessageTextBlock.Text = "خطا در دانلود: " + ex.Message;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _isCancelled = true;
            // Cancel only signals the token; the action has to observe it to stop.
            _cancellation.Cancel();
            this.DialogResult = false;
            this.Close();
        }
    }

}
