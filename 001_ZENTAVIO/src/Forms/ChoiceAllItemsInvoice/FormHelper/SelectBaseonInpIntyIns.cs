/*
 * Chooses the invoice screen and calculation rules for a selected invoice type (_selectedInty),
 * pattern (_selectedInp) and subject (_selectedIns), and holds those calculations. SeletMethods
 * returns a five-part tuple: a loader that fills the view model's name fields and CreateForm code
 * and builds the matching view, a per-item recalculator, an invoice-level summer, an optional Insp
 * calculator, and a property dictionary from InvoicesProperties. The caller builds the screen with
 * the loader and then reruns the item and sum delegates on the same
 * ChoiceAllItemsInvoiceViewModel. Any tuple part may be null, so each must be checked before it is
 * invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FroshPymankari.View;
using ZENTAVIO.Forms.FillInvoice;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper
{
    public static class SelectBaseonInpIntyIns
    {
        /// <summary>
        /// The tuple order is fixed: loader, item recalculator, invoice summer, Insp calculator,
        /// property dictionary. Only two type names are recognised: NoeAvval with eight patterns
        /// and NoeDvvom with two. Any other combination falls through to an all-null tuple.
        /// </summary>
        public static (Func<string, MyCombo, string, ChoiceAllItemsInvoiceViewModel, object>,
                Func<InvoiceItemModel, InvoiceItemModel>, 
                Action<ChoiceAllItemsInvoiceViewModel>, 
                Func<InvoiceModel, decimal?>, 
                Dictionary<string, string>) 
            SeletMethods(
                string _selectedIns,
                MyCombo _selectedInty,
                string _selectedInp)
        {
            // If any of the three selections is missing, nothing can be chosen, so every tuple
            // part comes back null.
            if (_selectedIns == null || _selectedInp == null || _selectedInty == null)
                return
                ( null, 
                       null, 
                       null, 
                       null, 
                       null);
            // The Abtalli subject only shows a modal guidance dialog over
            // UtilityConstant.ParentWindow. It does not return here, so selection goes on by type
            // and pattern as for any other subject.
            if (_selectedIns == UtilityConstant.Abtalli && _selectedInp != null && _selectedInty != null)
            {
                var msg = $"برای صورتحساب ابطالی نکات زیر را رعایت بفرمایید:{Environment.NewLine}" +
                          $"1-  نوع و الگوی صورتحساب را مطابق با صورتحساب اصلی انتخاب کنید.{Environment.NewLine}" +
                          $"2-  موضوع را ابطالی قرار دهید.{Environment.NewLine}" +
                          $"3-  تاریخ و زمان باید بعد از فاکتور اصلی باشد{Environment.NewLine}" +
                          $"4- شماره مالیاتی صورتحسابی که می خواهید ابطال کنید از کارپوشه کپی کنید و در قسمت شماره مالیاتی صورتحساب مرجع قرار دهید{Environment.NewLine}" +
                          $"5- سریال صورتحساب داخلی حافظه مالیاتی باید جدید باشد، از اعدادی که قبلا استفاد شده نمی توانید استفاده کنید{Environment.NewLine}" +
                          "6- بقیه ایتم ها لازم نیست پر شود.";
                CustomMessageBox.ShowDialog(msg, "آموزش","", UtilityConstant.ParentWindow);
            }
            // Within NoeAvval each pattern maps to one tuple. GobozKadamati and Saderat leave the
            // Insp calculator null, and Saderat alone uses CalculateInvoiceSum7, which totals Ssrv
            // and Sscv instead of the discount fields.
            if (_selectedInty?.Name == UtilityConstant.NoeAvval)
            {
                if (_selectedInp == UtilityConstant.OlgoFrosh)
                {
                    return
                        (LoadFroshPymankari,
                            CalculateOtherInvoiceItem_1_4_5_7_8,
                            CalculateInvoiceSum_1To6,
                            CalculateInsp,
                            InvoicesProperties.InvoiceType11);
                }
                if (_selectedInp == UtilityConstant.FroshArzi)
                {
                    return
                    (
                        LoadArz,
                        CalculateOtherInvoiceItem_2,
                        CalculateInvoiceSum_1To6,
                        CalculateInsp,
                        InvoicesProperties.InvoiceType12);
                }
                if (_selectedInp == UtilityConstant.TalaJavaher)
                {
                    return
                    (
                        LoadTalaJavaher,
                        CalculateOtherInvoiceItem_3,
                        CalculateInvoiceSum_1To6,
                        CalculateInsp,
                        InvoicesProperties.InvoiceType13);
                }
                if (_selectedInp == UtilityConstant.GhrardadPimankari)
                {
                    return
                    (
                        LoadFroshPymankari,
                        CalculateOtherInvoiceItem_1_4_5_7_8,
                        CalculateInvoiceSum_1To6,
                        CalculateInsp,
                        InvoicesProperties.InvoiceType14);
                }
                if (_selectedInp == UtilityConstant.GobozKadamati)
                {
                    return
                    (
                        LoadGhobozKadamati, 
                        CalculateOtherInvoiceItem_1_4_5_7_8, 
                        CalculateInvoiceSum_1To6, 
                        null, 
                        InvoicesProperties.InvoiceType15);
                }
                if (_selectedInp == UtilityConstant.BelitHavapima)
                {
                    return
                    (
                        LoadBelitHavapyma,
                        CalculateOtherInvoiceItem_6,
                        CalculateInvoiceSum_1To6,
                        CalculateInsp,
                        InvoicesProperties.InvoiceType16);
                }
                if (_selectedInp == UtilityConstant.Saderat)
                {
                    return
                    (
                        LoadSaderat,
                        CalculateOtherInvoiceItem_7,
                        CalculateInvoiceSum7, 
                        null, 
                        InvoicesProperties.InvoiceType17);
                }
                if (_selectedInp == UtilityConstant.Barnameh)
                {
                    return
                    (
                        LoadBarnameh,
                        CalculateOtherInvoiceItem_1_4_5_7_8,
                        CalculateInvoiceSum8,
                        CalculateInsp,
                        InvoicesProperties.InvoiceType18);
                }
            }

            else if (_selectedInty?.Name == UtilityConstant.NoeDvvom)
            {
                // Every NoeDvvom combination returns a null Insp calculator, so callers must not
                // assume it exists for this type.
                if (_selectedInp == UtilityConstant.OlgoFrosh)
                {
                    return
                    (
                        LoadFroshPymankari,
                        CalculateOtherInvoiceItem_1_4_5_7_8,
                        CalculateInvoiceSum_1To6, 
                        null, 
                        InvoicesProperties.InvoiceType21);
                }
                if (_selectedInp == UtilityConstant.TalaJavaher)
                {
                    return
                    (
                        LoadTalaJavaher,
                        CalculateOtherInvoiceItem_3,
                        CalculateInvoiceSum_1To6,
                        null,
                        InvoicesProperties.InvoiceType23);
                }
            }
            // Reached when the type name is neither NoeAvval nor NoeDvvom, or the pattern has no
            // branch under that type.
            return
                (null,
                    null,
                    null,
                    null,
                    null);
        }

        /// <summary>
        /// Derives Insp from totals that an invoice summer has already written, so it must run
        /// after that summer.
        /// </summary>
        private static decimal? CalculateInsp(InvoiceModel invoice)
        {
            // Nullable decimal arithmetic makes the result null if any operand is null. For
            // example, Tbill 4905, Todam 0, Tvam 405 and Cap 1000 give 3500.
            var result = invoice.Tbill - invoice.Todam - invoice.Tvam - invoice.Cap;
            // Math.Truncate drops the fraction toward zero, so 3500.9 becomes 3500 and -3.7
            // becomes -3.
            return result == null ? null : Math.Truncate((decimal)result);

        }
        /// <summary>
        /// Totals Vop across the items, but unlike the LINQ sums elsewhere it returns null rather
        /// than 0 when no item has a Vop value, including when the list is empty.
        /// </summary>
        private static decimal? CalculateTvop(ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var result = 0m;
            var hasValue = false;
            foreach (var item in viewModel.InvoiceItems)
            {
                // Items without a Vop value are skipped, so one item with Vop 200 and one without
                // give 200, not null.
                if (!item.Vop.HasValue) continue;
                result += item.Vop.Value;
                hasValue = true;
            }
            if (hasValue)
                return result;
            return null;
        }

        /// <summary>
        /// Enumerable.Sum over nullable decimals ignores null entries and yields 0 when none have a
        /// value. These totals therefore become 0, not null, when every item lacks the field.
        /// </summary>
        private static void CalculateInvoiceSum_1To6(ChoiceAllItemsInvoiceViewModel viewModel)
        {
            viewModel.Invoice.Tprdis = viewModel.InvoiceItems.Sum(x => x.Prdis);
            viewModel.Invoice.Tdis = viewModel.InvoiceItems.Sum(x => x.Dis);
            viewModel.Invoice.Tadis = viewModel.InvoiceItems.Sum(x => x.Adis);
            viewModel.Invoice.Tvam = viewModel.InvoiceItems.Sum(x => x.Vam);
            viewModel.Invoice.Todam = viewModel.InvoiceItems.Sum(x => x.Odam);
            viewModel.Invoice.Tbill = viewModel.InvoiceItems.Sum(x => x.Tsstam);
            // Tvop goes through CalculateTvop so an invoice with no Vop data keeps a null total
            // instead of 0.
            viewModel.Invoice.Tvop = CalculateTvop(viewModel);
        }

        /// <summary>
        /// Used only for the Saderat pattern. Discount totals and Tvop are not touched here, so
        /// they keep whatever values the invoice already held.
        /// </summary>
        private static void CalculateInvoiceSum7(ChoiceAllItemsInvoiceViewModel viewModel)
        {
            viewModel.Invoice.Tvam = viewModel.InvoiceItems.Sum(x => x.Vam);
            viewModel.Invoice.Todam = viewModel.InvoiceItems.Sum(x => x.Odam);
            viewModel.Invoice.Tbill = viewModel.InvoiceItems.Sum(x => x.Tsstam);
            // Torv and Tocv total the per-item Ssrv and Sscv fields.
            viewModel.Invoice.Torv = viewModel.InvoiceItems.Sum(x => x.Ssrv);
            viewModel.Invoice.Torv = viewModel.InvoiceItems.Sum(x => x.Ssrv);
            viewModel.Invoice.Tocv = viewModel.InvoiceItems.Sum(x => x.Sscv);
        }

        /// <summary>
        /// Used for the Barnameh pattern, whose Insp calculator reads the Tbill, Todam and Tvam
        /// values set here.
        /// </summary>
        private static void CalculateInvoiceSum8(ChoiceAllItemsInvoiceViewModel viewModel)
        {
            viewModel.Invoice.Tprdis = viewModel.InvoiceItems.Sum(x => x.Prdis);
            viewModel.Invoice.Tdis = viewModel.InvoiceItems.Sum(x => x.Dis);
            viewModel.Invoice.Tadis = viewModel.InvoiceItems.Sum(x => x.Adis);
            viewModel.Invoice.Tvam = viewModel.InvoiceItems.Sum(x => x.Vam);
            viewModel.Invoice.Todam = viewModel.InvoiceItems.Sum(x => x.Odam);
            viewModel.Invoice.Tbill = viewModel.InvoiceItems.Sum(x => x.Tsstam);
            viewModel.Invoice.Tvop = CalculateTvop(viewModel);
        }
        /// <summary>
        /// Tsstam is Adis + Vam plus the truncated Olam and Odam. It is null only when Adis or Vam
        /// is null, while a missing Odam or Olam counts as 0.
        /// </summary>
        private static decimal? CalculateTsstam(InvoiceItemModel x)
        {
            // Odam and Olam are truncated here, but Adis and Vam are used as given, because the
            // calling recalculators have already truncated them.
            var o = x.Odam == null ? 0 : Math.Truncate((decimal)x.Odam);
            var p = x.Olam == null ? 0 : Math.Truncate((decimal)x.Olam);
            if (x.Adis == null || x.Vam == null)
            {
                return null;
            }
            // For example, Adis 4500, Vam 405, Olam null and Odam 12.8 give 4500 + 405 + 0 + 12 =
            // 4917.
            return ((decimal)x.Adis + (decimal)x.Vam + p) + o;
        }

        /// <summary>
        /// Same as CalculateTsstam, but it starts from Ssrv instead of Adis, for items whose Adis
        /// is not calculated.
        /// </summary>
        private static decimal? CalculateTsstam7(InvoiceItemModel x)
        {
            var o = x.Odam == null ? 0 : Math.Truncate((decimal)x.Odam);
            var p = x.Olam == null ? 0 : Math.Truncate((decimal)x.Olam);
            // A missing Ssrv or Vam makes Tsstam null, while missing Odam or Olam counts as 0.
            if (x.Ssrv == null || x.Vam == null)
            {
                return null;
            }
            return ((decimal)x.Ssrv + (decimal)x.Vam + p) + o;
        }
        /// <summary>
        /// Recomputes the item in dependency order Prdis, Adis, Vam, Tsstam, each step truncated. A
        /// null input makes that step and every later one null, except Tsstam, which still needs
        /// only Adis and Vam. The item is changed in place and also returned.
        /// </summary>
        private static InvoiceItemModel CalculateOtherInvoiceItem_1_4_5_7_8(InvoiceItemModel x)
        {
            // Vra is divided by this value, so a Vra of 9 applies 9 percent.
            var vatRate = 100;
            if (x.Fee == null || x.Am == null)
            {
                x.Prdis = null;
            }
            else
            {
                // For example, Fee 1500.7 and Am 3 give Truncate(4502.1) = 4502.
                x.Prdis = Math.Truncate((decimal)x.Fee * (decimal)x.Am);
            }
            if (x.Prdis == null || x.Dis == null)
            {
                x.Adis = null;
            }
            else
            {
                // With Prdis 4502 and Dis 2 this gives Adis 4500.
                x.Adis = Math.Truncate((decimal)x.Prdis - (decimal)x.Dis);
            }
            if (x.Vra == null || x.Adis == null)
            {
                x.Vam = null;
            }
            else
            {
                // With Vra 9 and Adis 4500 this gives Truncate(40500 / 100) = 405, so Tsstam
                // becomes 4905 when Odam and Olam are null.
                x.Vam = Math.Truncate((decimal)x.Vra * (decimal)x.Adis / vatRate);
            }
            // Tsstam must be computed last because it reads the Adis and Vam values just assigned
            // above.
            x.Tsstam = CalculateTsstam(x);
            return x;
        }
        /// <summary>
        /// Follows the same chain as CalculateOtherInvoiceItem_1_4_5_7_8, except that Prdis comes
        /// from Cfee times Exr instead of Fee times Am.
        /// </summary>
        private static InvoiceItemModel CalculateOtherInvoiceItem_2(InvoiceItemModel x)
        {
            var vatRate = 100;
            if (x.Cfee == null || x.Exr == null)
            {
                x.Prdis = null;
            }
            else
            {
                // For example, Cfee 12.5 and Exr 500000 give Prdis 6250000.
                x.Prdis = Math.Truncate((decimal)x.Cfee * (decimal)x.Exr);
            }
            if (x.Prdis == null || x.Dis == null)
            {
                x.Adis = null;
            }
            else
            {
                x.Adis = Math.Truncate((decimal)x.Prdis - (decimal)x.Dis);
            }
            if (x.Vra == null || x.Adis == null)
            {
                x.Vam = null;
            }
            else
            {
                x.Vam = Math.Truncate((decimal)x.Vra * (decimal)x.Adis / vatRate);
            }
            x.Tsstam = CalculateTsstam(x);
            return x;
        }
        /// <summary>
        /// Adds a Tcpbs step built from Consfee, Spro and Bros. That amount raises Adis and is
        /// taxed at fctConsRate/vatRate, while Prdis is taxed at Vra/vatRate.
        /// </summary>
        private static InvoiceItemModel CalculateOtherInvoiceItem_3(InvoiceItemModel x)
        {
            var fctConsRate = 10;
            var vatRate = 100;

            if (x.Fee == null || x.Am == null)
            {
                x.Prdis = null;
            }
            else
            {
                x.Prdis = Math.Truncate((decimal)x.Fee * (decimal)x.Am);
            }
            // All three parts are required, so if any is null then Tcpbs is null, and with it Adis
            // and Vam.
            if (x.Consfee == null || x.Spro == null || x.Bros == null)
            {
                x.Tcpbs = null;
            }
            else
            {
                x.Tcpbs = Math.Truncate((decimal)x.Consfee + (decimal)x.Spro + (decimal)x.Bros);
            }
            if (x.Prdis == null || x.Dis == null || x.Tcpbs == null)
            {
                x.Adis = null;
            }
            else
            {
                // For example, Prdis 2000, Tcpbs 180 and Dis 80 give Adis 2100.
                x.Adis = Math.Truncate((decimal)x.Prdis + (decimal)x.Tcpbs - (decimal)x.Dis);
            }
            if (x.Vra == null || x.Prdis == null || x.Tcpbs == null)
            {
                x.Vam = null;
            }
            else
            {
                // Vam uses Prdis rather than Adis, so Dis does not lower it. With Tcpbs 180, Vra 9
                // and Prdis 2000 it is Truncate(18 + 180) = 198, and Tsstam is 2100 + 198 = 2298.
                // A null Dis still lets Vam be set while Adis, and so Tsstam, becomes null.
                x.Vam = Math.Truncate((((decimal)x.Tcpbs * fctConsRate) / vatRate) + (((decimal)x.Vra * (decimal)x.Prdis) / vatRate));
            }
            x.Tsstam = CalculateTsstam(x);
            return x;
        }
        /// <summary>
        /// Used for the BelitHavapima pattern, where no quantity is involved.
        /// </summary>
        private static InvoiceItemModel CalculateOtherInvoiceItem_6(InvoiceItemModel x)
        {
            var vatRate = 100;

            if (x.Fee == null)
            {
                x.Prdis = null;
            }
            else
            {
                // Prdis is just the truncated Fee, so Fee 850.6 gives 850 whatever Am holds.
                x.Prdis = Math.Truncate((decimal)x.Fee);
            }
            if (x.Prdis == null || x.Dis == null)
            {
                x.Adis = null;
            }
            else
            {
                x.Adis = Math.Truncate((decimal)x.Prdis - (decimal)x.Dis);
            }
            if (x.Vra == null || x.Adis == null)
            {
                x.Vam = null;
            }
            else
            {
                x.Vam = Math.Truncate((decimal)x.Vra * (decimal)x.Adis / vatRate);
            }
            x.Tsstam = CalculateTsstam(x);
            return x;
        }
        /// <summary>
        /// Used for the Saderat pattern: Vam is forced to 0, and Prdis and Adis are left unchanged.
        /// </summary>
        private static InvoiceItemModel CalculateOtherInvoiceItem_7(InvoiceItemModel x)
        {
            // Vam must be a non-null 0 here, because CalculateTsstam7 returns null when Vam is
            // null.
            x.Vam = 0;
            x.Tsstam = CalculateTsstam7(x);
            return x;
        }
        /// <summary>
        /// Each loader writes the three selection names and a CreateForm code into the shared view
        /// model's Invoice, then binds that view model to a new view. This loader serves both
        /// OlgoFrosh and GhrardadPimankari.
        /// </summary>
        private static object LoadFroshPymankari(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            // CreateForm is set before DataContext, so the view sees the final values when it
            // first binds.
            viewModel.Invoice.CreateForm = 21;
            v.DataContext = viewModel;
            return v;

        }
        /// <summary>
        /// Builds the view from the Arz namespace for the FroshArzi pattern, with CreateForm 22.
        /// </summary>
        private static object LoadArz(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.Arz.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 22;
            v.DataContext = viewModel;
            return v;

        }
        /// <summary>
        /// Serves TalaJavaher under both NoeAvval and NoeDvvom, always writing CreateForm 23.
        /// </summary>
        private static object LoadTalaJavaher(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.TalaJavaher.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 23;
            v.DataContext = viewModel;
            return v;

        }
        /// <summary>
        /// This loader uses CreateForm 28, the same as LoadBarnameh.
        /// </summary>
        private static object LoadGhobozKadamati(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.GhobozKadamati.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 28;
            v.DataContext = viewModel;
            return v;

        }
        /// <summary>
        /// Builds the BelitHavapyma view with CreateForm 26.
        /// </summary>
        private static object LoadBelitHavapyma(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.BelitHavapyma.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 26;
            v.DataContext = viewModel;
            return v;
        }
        /// <summary>
        /// Builds the Saderat view and also writes CreateForm 26, the same code that
        /// LoadBelitHavapyma uses.
        /// </summary>
        private static object LoadSaderat(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.Saderat.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 26;
            v.DataContext = viewModel;
            return v;
        }

        /// <summary>
        /// Builds the Barnameh view with CreateForm 28.
        /// </summary>
        private static object LoadBarnameh(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new ZENTAVIO.Forms.ChoiceAllItemsInvoice.Barnameh.AllItemsInvoiceView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 28;
            v.DataContext = viewModel;
            return v;
        }

        /// <summary>
        /// Builds an AbtallyView with CreateForm 7 and fills the same name fields as the other
        /// loaders.
        /// </summary>
        private static object LoadAbtalli(string _selectedIns, MyCombo _selectedInty, string _selectedInp, ChoiceAllItemsInvoiceViewModel viewModel)
        {
            var v = new AbtallyView();
            viewModel.Invoice.IntyName = _selectedInty?.Name;
            viewModel.Invoice.InpName = _selectedInp;
            viewModel.Invoice.InsName = _selectedIns;
            viewModel.Invoice.CreateForm = 7;
            v.DataContext = viewModel;
            return v;
        }
    }
}
