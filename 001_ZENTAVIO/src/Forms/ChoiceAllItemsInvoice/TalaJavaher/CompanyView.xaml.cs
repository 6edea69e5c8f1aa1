using System.Windows.Controls;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher;

/// <summary>
/// Interaction logic for CompanyView.xaml
/// </summary>
public partial class CompanyView : UserControl
{
    /// <summary>
    /// Seller panel for gold and jewellery invoices.
    /// </summary>
    public CompanyView()
    {
        InitializeComponent();
    }
}
