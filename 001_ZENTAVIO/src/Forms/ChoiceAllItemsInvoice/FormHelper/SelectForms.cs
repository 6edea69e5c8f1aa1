/*
 * Maps an invoice's Inp value to the add/edit invoice-item window for that pattern. Each window is
 * created as an owned child of UtilityConstant.ParentWindow and centered on it. The window is
 * returned as a plain Window without a DataContext, so the caller must assign one before showing
 * it. For the BelitHavapyma window, that assignment is what wires its RequestClose handling.
 */
using System.Windows;
using System.Windows.Controls;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper
{
    public class SelectForms
    {
        /// <summary>
        /// Inp may be null. Every call builds a new window instance, and a null or unlisted Inp
        /// such as 11 takes the default branch.
        /// </summary>
        public static Window SelectFormInvoiceItem(int? inp)
        {
            Window addEditWindow;
            switch (inp)
            {
                case 2:
                    // Setting Owner keeps the item window above its parent, and CenterOwner
                    // positions it over UtilityConstant.ParentWindow.
                    addEditWindow = new Arz.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                // Inp 1 and 4 share the FroshPymankari window, which the default branch also uses.
                case 1:
                case 4:
                    addEditWindow = new FroshPymankari.View.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;

                case 3:
                    addEditWindow = new TalaJavaher.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                case 5:
                    addEditWindow = new GhobozKadamati.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                case 6:
                    // Inp 6 opens the BelitHavapyma window, which closes itself when its view
                    // model raises RequestClose.
                    addEditWindow = new BelitHavapyma.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                case 7:
                    addEditWindow = new Saderat.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                case 8:
                    addEditWindow = new Barnameh.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
                default:
                    // Any Inp not matched above, including null, gets the same window as cases 1
                    // and 4 instead of an error.
                    addEditWindow = new FroshPymankari.View.AddEditInvoiceItemWindow()
                    {
                        Owner = UtilityConstant.ParentWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    break;
            }
            return addEditWindow;
        }
    }
}
