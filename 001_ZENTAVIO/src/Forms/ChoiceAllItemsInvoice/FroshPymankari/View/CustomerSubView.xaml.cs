namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View
{
    /// <summary>
    /// Interaction logic for CustomerSubView.xaml
    /// </summary>
    public partial class CustomerSubView
    {
        /// <summary>
        /// No logic beyond loading XAML; which copy is shown is decided by CustomerView.
        /// </summary>
        public CustomerSubView()
        {
            InitializeComponent();
        }
    }
}
