/*
 * A WPF user control that lets the user pair a set of required property names with the column
 * headers passed in. The constructor builds the header list and one MappingModel row per required
 * name found on InvoiceModel or InvoiceItemModel, labelled with that property's display name, and
 * binds the control to itself. SaveChoicesMapping writes the chosen pairs, keyed by display name,
 * as JSON to a file beside the executable. LoadChoicesMapping reads that file back into the rows.
 * Both methods catch every exception and report the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms.InvoiceFromExcel.Model;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.InvoiceFromExcel.View
{
    /// <summary>
    /// Interaction logic for MappingPanelView.xaml
    /// </summary>
    public partial class MappingPanelView : UserControl, INotifyPropertyChanged
    {
        ObservableCollection<string> _headers;
        public ObservableCollection<string> Headers
        {
            get { return _headers; }
            set
            {
                _headers = value;
                OnPropertyChanged(nameof(Headers));
            }
        }
        ObservableCollection<MappingModel> _mappingModels;

        public ObservableCollection<MappingModel> MappingModels
        {
            get { return _mappingModels; }
            set
            {
                _mappingModels = value;
                OnPropertyChanged(nameof(MappingModels));
            }
        }


        /// <summary>
        /// MappingModels must exist before SetFirsColumnToPropertyName runs, because that method
        /// adds to it. DataContext is set to the control itself so XAML bindings resolve against
        /// Headers and MappingModels.
        /// </summary>
        public MappingPanelView(List<string> headers, List<string> needProperties)
        {
            InitializeComponent();
            Headers = new ObservableCollection<string>(headers);
            MappingModels = new ObservableCollection<MappingModel>();
            SetFirsColumnToPropertyName(needProperties);
            this.DataContext = this;
        }
        /// <summary>
        /// InvoiceModel is searched first, so a name present on both types takes the invoice
        /// property's display name. Names found on neither type are skipped, so ["A","B","C"] with
        /// C missing from both gives two rows. Duplicate names give duplicate rows.
        /// </summary>
        public void SetFirsColumnToPropertyName(List<string> NeedProperties)
        {
            var invoiceProps = typeof(InvoiceModel).GetProperties();
            var itemprop = typeof(InvoiceItemModel).GetProperties();
            foreach (var propertyName in NeedProperties)
            {
                var invoiceProp = invoiceProps.FirstOrDefault(p => p.Name == propertyName);
                if (invoiceProp != null)
                {
                    var displayName = GetDisplayName(invoiceProp);
                    MappingModels.Add(new MappingModel() {DisplayName = displayName });
                }
                else
                {
                    var itemProp = itemprop.FirstOrDefault(p => p.Name == propertyName);
                    if (itemProp != null)
                    {
                        var displayName = GetDisplayName(itemProp);
                        MappingModels.Add(new MappingModel() { DisplayName = displayName });
                    }
                }
            }
        }
        private string GetDisplayName(System.Reflection.PropertyInfo property)
        {
            return ModelsHelper.GetDisplayName(property);
        }
        private string GetDisplayName<T>(string propertyName)
        {
            return ModelsHelper.GetDisplayName<T>(propertyName);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Returns false and raises no notification when the new value equals the current one under
        /// the default comparer.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T member, T value,
            [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(member, value)) return false;

            member = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        /// <summary>
        /// Resolved against the application base directory, so every instance of this control reads
        /// and writes the same file.
        /// </summary>
        private string MappingFilePath => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mapping_config.json");
        public void SaveChoicesMapping()
        {
            // Rows with a blank or whitespace SelectedHeader are left out. ToDictionary throws if
            // two rows share a DisplayName, and the catch below reports that as a save error.
            try
            {
                // تبدیل لیست به دیکشنری ساده
                var dictionary = MappingModels
                    .Where(m => !string.IsNullOrWhiteSpace(m.SelectedHeader))
                    .Select(m => new KeyValuePair<string, string>(m.DisplayName, m.SelectedHeader))
                    .ToDictionary(k => k.Key, v => v.Value);

                // تبدیل به رشته JSON فرمت شده
                string json = JsonSerializer.Serialize(dictionary, new JsonSerializerOptions
                {
                    WriteIndented = true,
                });

                File.WriteAllText(MappingFilePath, json);
                var mesage = $"انتخاب ها با موفقیت ذخیره شد";
                CustomMessageBox.ShowDialog(mesage, "", "", UtilityConstant.ParentWindow);
            }
            catch (Exception ex)
            {
                // Reached for a duplicate key, a serialization failure or a file write failure;
                // the file may then be unchanged.
                var mesage = $"خطا در ذخیره‌سازی: {ex.Message}";
                CustomMessageBox.ShowDialog(mesage, "خطا", "E", UtilityConstant.ParentWindow);

            }
        }
        public void LoadChoicesMapping()
        {
            try
            {
                // A missing file only warns and returns, so the current selections stay as they
                // are.
                if (!File.Exists(MappingFilePath))
                {
                    var mesage1 = "فایلی برای بازیابی وجود ندارد، لطفا بطور دستی انتخاب کنید و برای دفعات بعدی روی ذخیره انتخابها بزنید.";
                    CustomMessageBox.ShowDialog(mesage1, "هشدار", "W", UtilityConstant.ParentWindow);
                    return;
                }

                string json = File.ReadAllText(MappingFilePath);
                // Malformed JSON throws here and is reported by the catch, with the rows left
                // unchanged.
                var dictionary = JsonSerializer.Deserialize<Dictionary<string, string>>(json);

                // Matching is by display name, so a saved choice is lost if a property's display
                // name changes. Rows with no key in the file are cleared rather than kept, so a
                // load replaces the current choices instead of merging with them. Keys in the file
                // with no matching row are ignored.
                foreach (var model in MappingModels)
                {
                    if (dictionary.TryGetValue(model.DisplayName, out string selectedHeader))
                    {
                        model.SelectedHeader = selectedHeader;
                    }
                    else
                    {
                        model.SelectedHeader = null;
                    }
                }
                var mesage = $"انتخابها با موفقیت بارگذاری شد.";
                CustomMessageBox.ShowDialog(mesage, "", "", UtilityConstant.ParentWindow);
            }
            catch (Exception ex)
            {
                var mesage = $"خطا در بارگذاری: {ex.Message}";
                CustomMessageBox.ShowDialog(mesage, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }

    }
}
