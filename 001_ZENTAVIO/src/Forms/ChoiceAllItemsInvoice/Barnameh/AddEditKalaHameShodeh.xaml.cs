/*
 * A modal dialog that collects two text values and returns them as a ShippingGood. The window is
 * its own DataContext, so setting TextofOkButton raises PropertyChanged for anything bound to it.
 * Sgid and Sgt read and write the text boxes directly, which lets a caller prefill them before
 * ShowDialog. NewShippingGood stays null unless OK succeeds.
 */
using System.ComponentModel;
using System.Windows;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh
{
    /// <summary>
    /// گزینه افزودن کالا همه شده به بارنامه
    /// </summary>
    public partial class AddEditKalaHameShodeh : Window, INotifyPropertyChanged
    {
        private string _textofOkButton;

        public ShippingGood NewShippingGood { get; private set; }

        
        public string Sgid { get => Sgid_txb.Text; set => Sgid_txb.Text = value; }
        public string Sgt { get => Sgt_txb.Text; set => Sgt_txb.Text = value; }

        public AddEditKalaHameShodeh()
        {
            InitializeComponent();
            // Bindings on this window resolve against its own properties, such as TextofOkButton.
            DataContext = this;
        }

        public string TextofOkButton
        {
            get => _textofOkButton;
            set
            {
                if (_textofOkButton != value)
                {
                    _textofOkButton = value;
                    OnPropertyChanged(nameof(TextofOkButton));
                }
            }
        }

        private void OkBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // validation
            if (string.IsNullOrEmpty(Sgid_txb.Text) || string.IsNullOrEmpty(Sgt_txb.Text))
            {
                // On an empty field the window stays open and NewShippingGood keeps its previous
                // value, which is null on first use.
                MessageBox.Show("Please fill in both Sgid and Sgt fields.");
                
            }
            else
            {
                // A new object is built even when editing; the caller copies its fields back into
                // the existing item.
                NewShippingGood = new ShippingGood
                {
                    Sgid = Sgid_txb.Text,
                    Sgt = Sgt_txb.Text
                };

                // Setting DialogResult ends the modal loop, so the caller's ShowDialog returns
                // true.
                DialogResult = true;
                Close();
            }
        }

        private void CancelBtn_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
