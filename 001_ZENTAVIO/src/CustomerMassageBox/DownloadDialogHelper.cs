/*
 * Runs a caller-supplied download inside a modal DownloadMessageBox and returns true only when the
 * dialog ends with DialogResult true. A null result, such as a plain close, counts as false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZENTAVIO.CustomerMassageBox
{
    public static class DownloadDialogHelper
    {
        public static bool ShowDownloadDialog(string title, string message, Func<IProgress<double>, CancellationToken, Task> downloadAction)
        {
            var dialog = new DownloadMessageBox(title, message, downloadAction);
            return dialog.ShowDialog().GetValueOrDefault();
        }
    }
}
