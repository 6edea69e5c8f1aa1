namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for AllItemsInvoiceView.xaml
    /// </summary>
    public partial class AllItemsInvoiceView
    {
        /// <summary>
        /// Code-behind only loads the XAML; content comes from the inherited DataContext.
        /// </summary>
        public AllItemsInvoiceView()
        {
            InitializeComponent();
        }
    }
}
