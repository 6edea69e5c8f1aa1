/*
 * Dialog for choosing which invoice-item columns are visible, for one of two invoice types.
 * "InvoiceType11" uses the FroshPymankari settings; any other value uses TalaJavaher. Rows are
 * built from a static dictionary in UtilityConstant, with labels taken from InvoiceItemModel
 * properties. Save writes the edited flags back to that dictionary and then to a file through
 * tableOfVisibility. The window then closes with DialogResult true, while Cancel closes with
 * false.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CommonViews;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.FillInvoice.ChoiceAllItemsInvoice.CommonView;

public partial class ColumnSettingsOfInvoiceItemWindow : Window
{
    private readonly AppDbContext _context;
    /// <summary>
    /// Fixed at construction; it decides both the row type loaded and the save path taken, and the
    /// two must agree for the cast in the save methods to succeed.
    /// </summary>
    private string invoiceType;

    public ColumnSettingsOfInvoiceItemWindow(IUnitOfWork unitOfWork, string _invoiceType)
    {
        InitializeComponent();
        _context = unitOfWork.Context;
        invoiceType = _invoiceType;
        LoadColumnVisibility();
    }


    private void LoadColumnVisibility()
    {
        if (invoiceType == "InvoiceType11")
        {
            var items = Enumerable.Select(UtilityConstant.InvoiceItemFroshPymankariColumnVisibility, kv => new FroshPymankariColumnVisibility
            {
                ColumnName = kv.Key,
                IsVisible = kv.Value,
                DisplayName = ModelsHelper.GetDisplayName(typeof(InvoiceItemModel).GetProperty(kv.Key))
            }).ToList();
            ColumnsListView.ItemsSource = new ObservableRangeCollection<FroshPymankariColumnVisibility>(items);
        }
        else
        {
            var items = Enumerable.Select(UtilityConstant.InvoiceItemTalaJavaherColumnVisibility, kv => new TalaJavaherColumnVisibility
            {
                ColumnName = kv.Key,
                IsVisible = kv.Value,
                DisplayName = ModelsHelper.GetDisplayName(typeof(InvoiceItemModel).GetProperty(kv.Key))
            }).ToList();
            ColumnsListView.ItemsSource = new ObservableRangeCollection<TalaJavaherColumnVisibility>(items);
        }
    }



    private void SaveSettingsInvoiceType13()
    {
        try
        {
            // Reads back the same row objects created in LoadColumnVisibility, whose type matches
            // because both methods branch on invoiceType.
            var columns = Enumerable.Cast<TalaJavaherColumnVisibility>(ColumnsListView.Items).ToList();


            // Keys came from a dictionary, so they are unique and ToDictionary cannot hit a
            // duplicate. The in-memory settings change before the file is written, so a failed
            // write still leaves them updated for this session.
            UtilityConstant.InvoiceItemTalaJavaherColumnVisibility = columns.ToDictionary(
                item => item.ColumnName,
                item => item.IsVisible
            );


            tableOfVisibility.SaveTalaJavaherFile(columns);
        }
        catch (Exception ex)
        {
            MessageBox.Show($"خطا در ذخیره تنظیمات: {ex.Message}");
        }
    }


    private void SaveSettingsInvoiceType11()
    {
        try
        {
            var columns = Enumerable.Cast<FroshPymankariColumnVisibility>(ColumnsListView.Items).ToList();

            UtilityConstant.InvoiceItemFroshPymankariColumnVisibility = columns.ToDictionary(
                item => item.ColumnName,
                item => item.IsVisible
            );


            tableOfVisibility.SaveFroshPymankariFile(columns);

        }
        catch (Exception ex)
        {
            // A failure here is shown twice: first in a standard message box, then in the custom
            // one.
            MessageBox.Show($"خطا در ذخیره تنظیمات: {ex.Message}");
            var msg = $"خطا در خواندن فایل FroshPymankari: {ex.Message}";
            CustomMessageBox.ShowDialog(msg, "خطا", "E", UtilityConstant.ParentWindow);
        }
    }






    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        if (invoiceType == "InvoiceType11")
        {
            SaveSettingsInvoiceType11();
        }
        else
        {
            SaveSettingsInvoiceType13();
        }
        // Set regardless of whether saving failed, since both save methods catch their exceptions.
        DialogResult = true;
        Close();
    }


    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
