/*
 * Turns rows of a DataTable into invoices with their items, then checks them.
 * MapDataTableToInvoices resolves each header field to a source column through the MappingModel
 * list. It groups rows whose header cells are equal into one invoice and fills one item per row by
 * reflection on TgDisplayName attributes. Validation then fills the code names and sets IsValid
 * from the Inty/Inp/Ins rules, each item's own check and a whole-invoice check from a view model
 * taken from App.ServiceProvider. GetPropertiesWantToShowInListView lists the property names for
 * the list view, with extra names chosen by createForm.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Forms.InvoiceFromExcel.Model;
using ZENTAVIO.Helper;
using ZENTAVIO.Utility;
using ZENTAVIO.BaseModels;
using System.Collections.ObjectModel;

namespace ZENTAVIO.Forms.InvoiceFromExcel.Helper
{
    public class Helper
    {
        /// <summary>
        /// Maps DataTable data to a collection of ExtendedInvoiceModel based on mapping configuration.
        /// </summary>
        /// <param name="dataTable">The input data table containing invoice information.</param>
        /// <param name="mappingModels">List of MappingModel defining header mappings.</param>
        /// <param name="selectedCompany">The currently selected company to set default invoice data.</param>
        /// <param name="createForm">Optional form identifier, used to set CreateForm property.</param>
        /// <returns>List of ExtendedInvoiceModel mapped from the DataTable.</returns>
        public static List<ExtendedInvoiceModel> MapDataTableToInvoices(DataTable dataTable, List<MappingModel> mappingModels, CompanyModel selectedCompany, int? createForm)
        {

            var invoices = new List<ExtendedInvoiceModel>();


            var invoiceItemModels = new List<InvoiceItemModel>();

            // Each header field is found by comparing MappingModel.DisplayName with the display
            // name of the matching ExtendedInvoiceModel property. The first match wins, and with
            // no match the mapping is null.
            MappingModel IntyMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Inty)));
            MappingModel Indatim_1Mapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Indatim_1)));
            MappingModel Indatim_2Mapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Indatim_2)));
            MappingModel InnoDecimalMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.InnoDecimal)));
            MappingModel InpMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Inp)));
            MappingModel InsMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Ins)));
            MappingModel TobMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Tob)));
            MappingModel BidMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Bid)));
            MappingModel TinbMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Tinb)));
            MappingModel BpcMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Bpc)));
            MappingModel BbcMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Bbc)));
            MappingModel SetmMapping = mappingModels.FirstOrDefault(m => m.DisplayName == GetDisplayName<ExtendedInvoiceModel>(nameof(ExtendedInvoiceModel.Setm)));

            // IndexOf gives -1 both for a null mapping (null header) and for a chosen header that
            // is not a column of the table. A -1 makes that field read as null for every row.
            int IntyColumnIndex = dataTable.Columns.IndexOf(IntyMapping?.SelectedHeader);
            int Indatim_1ColumnIndex = dataTable.Columns.IndexOf(Indatim_1Mapping?.SelectedHeader);
            int Indatim_2ColumnIndex = dataTable.Columns.IndexOf(Indatim_2Mapping?.SelectedHeader);
            int InnoDecimalColumnIndex = dataTable.Columns.IndexOf(InnoDecimalMapping?.SelectedHeader);
            int InpColumnIndex = dataTable.Columns.IndexOf(InpMapping?.SelectedHeader);
            int InsColumnIndex = dataTable.Columns.IndexOf(InsMapping?.SelectedHeader);
            int TobColumnIndex = dataTable.Columns.IndexOf(TobMapping?.SelectedHeader);
            int BidColumnIndex = dataTable.Columns.IndexOf(BidMapping?.SelectedHeader);
            int TinbColumnIndex = dataTable.Columns.IndexOf(TinbMapping?.SelectedHeader);
            int BpcColumnIndex = dataTable.Columns.IndexOf(BpcMapping?.SelectedHeader);
            int BbcColumnIndex = dataTable.Columns.IndexOf(BbcMapping?.SelectedHeader);
            int SetmColumnIndex = dataTable.Columns.IndexOf(SetmMapping?.SelectedHeader);

            // Rows are grouped on an anonymous object of the twelve header cells, and these
            // compare field by field as strings. Two rows with the same text in every mapped
            // header column become one invoice with two items. A difference in any one cell, even
            // a trailing space, starts a new invoice. Cells are read with Field<string>, so mapped
            // header columns must hold string values, and empty cells read as null.
            var rowsByGroup = dataTable.AsEnumerable().GroupBy(row =>
            new
            {
                Inty = IntyColumnIndex != -1 ? row.Field<string>(IntyColumnIndex) : null,
                Indatim_1 = Indatim_1ColumnIndex != -1 ? row.Field<string>(Indatim_1ColumnIndex) : null,
                Indatim_2 = Indatim_2ColumnIndex != -1 ? row.Field<string>(Indatim_2ColumnIndex) : null,
                InnoDecimal = InnoDecimalColumnIndex != -1 ? row.Field<string>(InnoDecimalColumnIndex) : null,
                Inp = InpColumnIndex != -1 ? row.Field<string>(InpColumnIndex) : null,
                Ins = InsColumnIndex != -1 ? row.Field<string>(InsColumnIndex) : null,
                Tob = TobColumnIndex != -1 ? row.Field<string>(TobColumnIndex) : null,
                Bid = BidColumnIndex != -1 ? row.Field<string>(BidColumnIndex) : null,
                Tinb = TinbColumnIndex != -1 ? row.Field<string>(TinbColumnIndex) : null,
                Bpc = BpcColumnIndex != -1 ? row.Field<string>(BpcColumnIndex) : null,
                Bbc = BbcColumnIndex != -1 ? row.Field<string>(BbcColumnIndex) : null,
                Setm = SetmColumnIndex != -1 ? row.Field<string>(SetmColumnIndex) : null,

            });

            // InvoiceId counts groups, not rows: 1, 2, 3… in the order each group's first row
            // appears in the table, which GroupBy keeps.
            int rowcount = 1;
            foreach (var group in rowsByGroup)
            {
                // Numeric header fields are set only when TryParse succeeds; an empty cell, an
                // unmapped column or text like "12a" gives null instead of an error. Bid, Tinb,
                // Bpc and Bbc are copied as raw text. CompanyId is -1 when no company is given,
                // and IsValid stays null until Validation runs.
                var invoice = new ExtendedInvoiceModel
                {



                    Inty = int.TryParse(group.Key.Inty, out int InytT) ? InytT : null,
                    Indatim_1 = GetDate(group.Key.Indatim_1),
                    Indatim_2 = GetTime(group.Key.Indatim_2),
                    InnoDecimal = long.TryParse(group.Key.InnoDecimal, out long InnoDecimalT) ? InnoDecimalT : null,
                    Inp = int.TryParse(group.Key.Inp, out int InpT) ? InpT : null,
                    Ins = int.TryParse(group.Key.Ins, out int InsT) ? InsT : null,
                    Tob = int.TryParse(group.Key.Tob, out int TobT) ? TobT : null,
                    Bid = group.Key.Bid,
                    Tinb = group.Key.Tinb,
                    Bpc = group.Key.Bpc,
                    Bbc = group.Key.Bbc,
                    Setm = int.TryParse(group.Key.Setm, out int SetmT) ? SetmT : null,
                    InvoiceItems = new List<InvoiceItemModel>()


                    , Tins = selectedCompany?.Tins
                    , CLIENT_ID = selectedCompany?.CLIENT_ID
                    , CompanyId = selectedCompany?.CompanyId ?? -1
                    , CreateForm = createForm
                    , InvoiceId = rowcount
                    ,
                    IsValid = null

                };

                // Every row of the group becomes one item, so an invoice has as many items as rows
                // sharing its header cells.
                foreach (var row in group)
                {
                    var invoiceItem = new InvoiceItemModel();

                    string propertyInfo = " ";

                    // All mappings, header ones included, are tried on the item. Only those whose
                    // DisplayName equals a TgDisplayName attribute on InvoiceItemModel set a
                    // value; the rest have no effect.
                    foreach (var mapping in mappingModels)
                    {
                        // A field with no header chosen is skipped.
                        if (mapping.SelectedHeader == null) continue;

                        var displayName = mapping.DisplayName;
                        var selectedHeader = mapping.SelectedHeader;
                        // A chosen header that is not a column of the table is skipped rather than
                        // throwing on the row indexer.
                        if (row.Table.Columns.Contains(selectedHeader))
                        {


                            object value = row[selectedHeader];
                            // The property is looked up by reflection again for every mapping of
                            // every row. If two properties carry the same TgDisplayName, only the
                            // first one returned is filled.
                            PropertyInfo itemProperty = typeof(InvoiceItemModel).GetProperties()
                                .FirstOrDefault(p => p.GetCustomAttribute<TgDisplayName>()?.tgDisplayName == mapping.DisplayName);


                            if (itemProperty != null)
                            {

                                propertyInfo = $"displayName= {displayName}" +
                                     $",  Value= {value}" +
                                     $",  itemProperty= {itemProperty}" + Environment.NewLine;

                                // A failed conversion is caught below and only appended to the
                                // local propertyInfo text. The property keeps its default and the
                                // loop goes on with the next mapping, so one bad cell does not
                                // stop the import.
                                try
                                {
                                    // An empty cell arrives as DBNull.Value, whose ToString is
                                    // empty, so a nullable property gets null instead of failing
                                    // conversion. Otherwise the value is converted to the
                                    // underlying type with Convert.ChangeType, which parses with
                                    // the current culture: a cell "2.5" for a decimal? property
                                    // becomes 2.5 where the culture uses a dot.
                                    if (itemProperty.PropertyType.IsGenericType && itemProperty.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                                    {
                                        // Handle Nullable<T> properties
                                        var targetType = Nullable.GetUnderlyingType(itemProperty.PropertyType);

                                        if (value == null || string.IsNullOrEmpty(value.ToString()))
                                        {
                                            itemProperty.SetValue(invoiceItem, null);
                                        }
                                        else
                                        {
                                            var safeValue = Convert.ChangeType(value, targetType);
                                            itemProperty.SetValue(invoiceItem, safeValue);
                                        }
                                    }
                                    else
                                    {
                                        // For non-nullable types
                                        var safeValue = Convert.ChangeType(value, itemProperty.PropertyType);
                                        // For a non-nullable value type, an empty cell (DBNull)
                                        // cannot be converted, so it lands in the catch blocks and
                                        // the property keeps its default. A string property gets
                                        // an empty string instead.
                                        itemProperty.SetValue(invoiceItem, safeValue);
                                    }
                                }
                                catch (InvalidCastException ex)
                                {
                                    // Handle the case where the cast fails
                                    propertyInfo += Environment.NewLine + "Invalid cast: " + ex.Message;
                                }
                                catch (FormatException ex)
                                {
                                    // Handle the case where the string is not in the correct format
                                    propertyInfo += Environment.NewLine + "Format error: " + ex.Message;
                                }
                                catch (Exception ex)
                                {
                                    // Handle any other exceptions
                                    propertyInfo += Environment.NewLine + "Error: " + ex.Message;
                                }
                            }
                        }
                    }

                    // The item is added even when some or all of its conversions failed;
                    // Validation judges such items later.
                    invoice.InvoiceItems.Add(invoiceItem);
                }

                invoices.Add(invoice);
                rowcount++;
            }

            return invoices;
        }



        /// <summary>
        /// Gets the list of property names to be displayed in the UI based on the form context.
        /// </summary>
        /// <param name="createForm">Optional parameter to determine which properties to include.</param>
        /// <returns>List of property names to display.</returns>
        public static List<string> GetPropertiesWantToShowInListView(int? createForm)
        {
            // The base list holds 18 names: the twelve header fields, then six item fields.
            var propertyDisplayNames = new List<string>
    {
        nameof(ExtendedInvoiceModel.Inty),
        nameof(ExtendedInvoiceModel.Indatim_1),
        nameof(ExtendedInvoiceModel.Indatim_2),
        nameof(ExtendedInvoiceModel.InnoDecimal),
        nameof(ExtendedInvoiceModel.Inp),
        nameof(ExtendedInvoiceModel.Ins),
        nameof(ExtendedInvoiceModel.Tob),
        nameof(ExtendedInvoiceModel.Bid),
        nameof(ExtendedInvoiceModel.Tinb),
        nameof(ExtendedInvoiceModel.Bpc),
        nameof(ExtendedInvoiceModel.Bbc),
        nameof(ExtendedInvoiceModel.Setm),
        nameof(InvoiceItemModel.Sstid),
        nameof(InvoiceItemModel.Sstt),
        nameof(InvoiceItemModel.Am),
        nameof(InvoiceItemModel.Fee),
         nameof(InvoiceItemModel.Dis),
        nameof(InvoiceItemModel.Vra)
    };
            // createForm 32 adds three item fields (21 names) and 33 adds two (20 names). Null or
            // any other value keeps the base 18.
            if (createForm == 32)
            {
                propertyDisplayNames.Add(nameof(InvoiceItemModel.Consfee));
                propertyDisplayNames.Add(nameof(InvoiceItemModel.Spro));
                propertyDisplayNames.Add(nameof(InvoiceItemModel.Bros));
            }
            else if (createForm == 33)
            {
                propertyDisplayNames.Add(nameof(InvoiceItemModel.Odr));
                propertyDisplayNames.Add(nameof(InvoiceItemModel.Odam));

            }
            return propertyDisplayNames;
        }

        /// <summary>
        /// Each invoice is changed in place, and the same collection passed in is returned.
        /// </summary>
        public static ObservableCollection<ExtendedInvoiceModel> Validation(ObservableCollection<ExtendedInvoiceModel> invoices)
        {
            foreach (var invoice in invoices)
            {



                // Names come from the UtilityConstant code lists, and a null code or one missing
                // from its list leaves the name null. The Inp list is requested for the invoice's
                // own Inty.
                invoice.IntyName = UtilityConstant.GetInty().FirstOrDefault(x => x.Code == invoice.Inty)?.Name;
                invoice.InpName = UtilityConstant.UpdateInpComboBoxItems(invoice.Inty).FirstOrDefault(x => x.Code == invoice.Inp)?.Name;
                invoice.InsName = UtilityConstant.GetIns().FirstOrDefault(x => x.Code == invoice.Ins)?.Name;
                invoice.TobName = UtilityConstant.GetTob().FirstOrDefault(x => x.Code == invoice.Tob)?.Name;
                invoice.SetmName = UtilityConstant.GetSetm().FirstOrDefault(x => x.Code == invoice.Setm)?.Name;

                // This sets IsValid to "Yes" or "No" for every invoice, replacing the null from
                // MapDataTableToInvoices or any earlier result.
                validateIntyInpIns(invoice);

             

                // When Inty is neither of the two known types, validateIntyInpIns marks the
                // invoice "No" and it is skipped here.
                if (invoice.IsValid == "Yes")
                {
                    // Each item's IsTotalValid result overwrites IsValid, and the loop stops at
                    // the first item that is not "Yes", so later items go unchecked. An invoice
                    // with no items keeps the "Yes" from the rule check.
                    foreach (var invoiceItem in invoice.InvoiceItems)
                    {
                        var itemViewModel = new AddEditInvoiceItemAViewModel(invoiceItem);
                         
                        invoice.IsValid = itemViewModel.IsTotalValid();
                        if (invoice.IsValid != "Yes")
                            break;
                    }
                    if (invoice.IsValid == "Yes")
                    {
                        // The factory is resolved from App.ServiceProvider for each invoice that
                        // is still valid and is passed the invoice as an InvoiceModel.
                        // GetRequiredService throws if the factory is not registered. A null from
                        // ChechTotalValidation means the totals pass; any other value gives "No".
                        var getChoiceAllItemsInvoice = App.ServiceProvider.GetRequiredService<Func<InvoiceModel, ChoiceAllItemsInvoiceViewModel>>();
                        var choiceAllItemsInvoice = getChoiceAllItemsInvoice(invoice);
                        if (choiceAllItemsInvoice.ChechTotalValidation() == null)
                            invoice.IsValid = "Yes";
                        else
                            invoice.IsValid = "No";

                    }


                }

            }

            return invoices;
        }


        // Helper method to get display name
        private static string GetDisplayName<T>(string propertyName)
        {
            return ModelsHelper.GetDisplayName<T>(propertyName);
        }

        /// <summary>
        /// Extracts a date (YYYY/MM/DD format) from a message-number string.
        /// </summary>
        /// <param name="str">String like "1403/06/18-1400"</param>
        /// <returns>Date part if found, otherwise null</returns>
        private static string GetDate(string str)
        {
            // Returns the first run of four digits, slash, two digits, slash, two digits found
            // anywhere in the string, ignoring the text around it. Dashes or single-digit parts
            // give null. In .NET, \d also matches non-ASCII decimal digits, and they are returned
            // as they are.
            string pattern = @"(\d{4}/\d{2}/\d{2})";
            // A null cell (unmapped or empty column) returns null here because Regex.Match throws
            // on null input.
            if (str == null) return null;

            Match match = Regex.Match(str, pattern);
            if (match.Success)
            {
                return match.Groups[1].Value; // Return just YYYY/MM/DD
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Extracts a time (HH:mm format) from a message time-number string.
        /// Default is "10:21" if format is invalid.
        /// </summary>
        /// <param name="str">String like "10:21-1200"</param>
        /// <returns>Time part if found, otherwise "10:21"</returns>
        private static string GetTime(string str)
        {
            // Takes the first two-digit, colon, two-digit run anywhere in the string, with no
            // range check. "123:45" yields "23:45" and "99:99" is accepted, while "9:05" has no
            // match and falls back to the default.
            string pattern = @"(\d{2}:\d{2})"; // HH:mm format
            string defaultTimeValue = "10:21"; // Default value
            // Unlike GetDate this never returns null, so every mapped invoice gets a time.
            if (str == null) return defaultTimeValue;
            Match match = Regex.Match(str, pattern);
            if (match.Success)
            {
                return match.Groups[1].Value; // Return HH:mm
            }
            else
            {
                return defaultTimeValue; // Return default
            }
        }

 /// <summary>
 /// For Inty1 only Inp 1 to 8 and 11 are allowed, and for Inty2 only Inp 1 and 3. Any other Inty,
 /// or none, gives "No". The Ins check that follows can only turn the result into "No".
 /// </summary>
 private static void validateIntyInpIns(ExtendedInvoiceModel invoice)
        {
            // Inty and Inp are int? values compared with enum values cast to int. A null Inty
            // takes the final else, and a null Inp takes the default branch; both give "No".
            if (invoice.Inty == (int)TypeInty.Inty1)
            {
                switch (invoice.Inp)
                {
                    case (int)TypeInpInty1.Inp1:
                    case (int)TypeInpInty1.Inp2:
                    case (int)TypeInpInty1.Inp3:
                    case (int)TypeInpInty1.Inp4:
                    case (int)TypeInpInty1.Inp5:
                    case (int)TypeInpInty1.Inp6:
                    case (int)TypeInpInty1.Inp7:
                    case (int)TypeInpInty1.Inp8:
                    case (int)TypeInpInty1.Inp11:
                        {
                            invoice.IsValid = "Yes";
                            break;
                        }
                    default:
                        {
                            invoice.IsValid = "No";
                            break;
                        }

                }
            }
            else if (invoice.Inty == (int)TypeInty.Inty2)
            {
                switch(invoice.Inp)
                {
                    case (int)TypeInpInty2.Inp1:
                    case (int)TypeInpInty2.Inp3:
                        {
                            invoice.IsValid = "Yes";
                            break;
                        }
                    default:
                        {
                            invoice.IsValid = "No";
                            break;
                        }
                }

                    }
            else
                invoice.IsValid = "No";


            // This check runs after either Inty branch. A null Ins takes the default branch and
            // gives "No", while a listed Ins leaves the earlier result as it was.
            switch (invoice.Ins)
            {
                case (int)InvoiceIns.Ins1:
                case (int)InvoiceIns.Ins2:
                case (int)InvoiceIns.Ins3:
                case (int)InvoiceIns.Ins4:
                    break;
                default:
                    invoice.IsValid = "No";
                    break;
            }




        }

    }
}
