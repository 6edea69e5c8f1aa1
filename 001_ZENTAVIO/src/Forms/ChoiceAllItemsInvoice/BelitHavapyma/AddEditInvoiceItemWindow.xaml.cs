/*
 * Dialog code-behind that closes itself when its AddEditInvoiceItemAViewModel raises RequestClose,
 * handing the requested result back through DialogResult to the code that opened it. The view
 * model is hooked up in DataContextChanged, so this close path works only after a matching
 * DataContext is assigned. Expander events keep the window inside the screen's work area as its
 * content grows or shrinks. A help button shows a numbered message through CustomMessageBox.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma
{
    /// <summary>
    /// Interaction logic for AddEditInvoiceItemWindow.xaml
    /// </summary>
    public partial class AddEditInvoiceItemWindow : Window
    {
        public AddEditInvoiceItemWindow()
        {
            InitializeComponent();
            // Subscribing to the change event, rather than reading DataContext once, means a view
            // model assigned after construction still gets its RequestClose wired.
            DataContextChanged += ChildWindow_DataContextChanged;
        }

        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is AddEditInvoiceItemAViewModel viewModel)
            {
                viewModel.RequestClose += ViewModel_RequestClose;
            }
            else
            {
                // This branch also runs when DataContext is set to null or to any other type, and
                // no RequestClose handler is attached for it.
                MessageBox.Show("the viewmodel not correctly loaded");
            }
        }
        private void ViewModel_RequestClose(bool? result)
        {
            // Setting DialogResult to true or false already closes a window shown with ShowDialog,
            // and ShowDialog returns that value; the Close call also covers a null result.
            DialogResult = result;
            Close();
        }
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustWindowPositionAndSize();
        }
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Using Dispatcher to delay the execution until after Expander's animation completes
            Dispatcher.BeginInvoke(new Action(() =>
            {
                AdjustWindowPositionAndSize();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Height is clamped first so that the Top correction can fit the whole window. For
        /// example, with a work area 1040 high starting at 0, a window 1200 tall at Top 100 becomes
        /// 1040 tall at Top 0. Only the vertical axis is adjusted.
        /// </summary>
        private void AdjustWindowPositionAndSize()
        {
            // Get the work area (the screen size minus the taskbar and other system UI elements)
            var workArea = SystemParameters.WorkArea;

            // Adjust the height if it exceeds the work area height
            if (Height > workArea.Height)
            {
                Height = workArea.Height;
            }

            // Adjust the top position if the window bottom goes below the work area
            if (Top + Height > workArea.Bottom)
            {
                Top = workArea.Bottom - Height;
            }
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            string[] arrayHelpMessage = new string[]
            {
                    $" در صورتحسابهای الکترونیکی با الگوی بلیط هواپیما، مقدار مجاز  فیلد تعداد/مقدار به ازای هر ردیف شناسه کالا/خدمت1(یک) است."

            };
            // The single message here has no bullet character, so this replacement leaves it
            // unchanged.
            for (int i = 0; i < arrayHelpMessage.Length; i++)
            {
                if (arrayHelpMessage[i].Contains(@"•"))
                {
                    arrayHelpMessage[i] = arrayHelpMessage[i].Replace(@"•", "\r\n\t•");
                }
            }

            var helpMessage = new StringBuilder();
            for (int i = 0; i < arrayHelpMessage.Length; i++)
            {
                helpMessage.AppendLine($"{i + 1}- {arrayHelpMessage[i]}");
            }
            string messageHelp = helpMessage.ToString().TrimEnd('\r', '\n');
            string title = "راهنمایی از RC_IITP.IS _V7.3";
            string status = " ";

            CustomMessageBox.ShowDialog(messageHelp, title, status, UtilityConstant.ParentWindow);
        }
    }
}
