namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat
{
    /// <summary>
    /// Interaction logic for TotalSumView.xaml
    /// </summary>
    public partial class TotalSumView
    {
        /// <summary>
        /// Code-behind only loads the XAML; totals come from whatever DataContext the parent sets.
        /// </summary>
        public TotalSumView()
        {
            InitializeComponent();
        }
    }
}
