/*
 * Keeps column-visibility settings for two invoice-item grids in JSON files next to the executable
 * and mirrors them into UtilityConstant's dictionaries. InitializeColumnSettings handles each kind
 * in turn. If the file is missing, it writes a default list built from InvoiceItemModel's public
 * properties, leaving out those marked "ignore" and a fixed set. Otherwise it reads the file and
 * replaces the matching dictionary. Every method catches its own exceptions and shows an error
 * dialog owned by UtilityConstant.ParentWindow instead of rethrowing, so callers cannot tell that
 * a step failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Reflection;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Forms.ChoiceAllItemsInvoice.FormHelper;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Utility
{
    public class tableOfVisibility
    {
        // تعریف مسیر فایل‌ها
        private static readonly string FroshPymankariPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelrefenFroshPymankariColumns.json");
        /// <summary>
        /// The read methods resolve all three paths against the application base directory, not the
        /// current working directory.
        /// </summary>
        private static readonly string TalaJavaherPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelrefenTalaJavaherColumns.json");
        /// <summary>
        /// Only ReadTalaJavaherSodOjratFile uses this path; InitializeColumnSettings never creates
        /// it, so a missing file shows a read-error dialog.
        /// </summary>
        private static readonly string TalaJavaherSodOjratPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelrefenTalaJavaherSodOjratColumns.json");

        /// <summary>
        /// FroshPymankari is handled before TalaJavaher. Because each create and read method
        /// catches its own errors, a failure in the first does not stop the second.
        /// </summary>
        public static void InitializeColumnSettings()
        {
            try
            {
                // بررسی وجود فایل‌ها
                // فایل FroshPymankariیا ایجاد یا خواندن
                if (!File.Exists(FroshPymankariPath))
                {
                    // Creating the file does not load it back: the dictionary keeps its current
                    // contents until a later read.
                    CreateFroshPymankariFile();
                }
                else
                {
                    ReadFroshPymankariFile();
                }


                // فایل TalaJavaher یا ایجاد یا خواندن
                if (!File.Exists(TalaJavaherPath))
                {
                    CreateTalaJavaherFile();
                }
                else
                {
                    ReadTalaJavaherFile();
                }
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در آماده سازی فایلهای FroshPymankari و TalaJavaher : " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }


        /// <summary>
        /// Properties whose value is "ignore" in InvoiceType11 are dropped, while properties absent
        /// from that map are kept. Each kept column takes its visibility from the current
        /// dictionary entry if one exists, otherwise true. On first start the dictionary is empty,
        /// so every column is written as visible.
        /// </summary>
        private static void CreateFroshPymankariFile()
        {
            try
            {
                // دریافت مشخصات ستون‌های InvoiceType11
                var invoiceProperties = InvoicesProperties.InvoiceType11;

                // ستون‌هایی که باید حذف شوند (مقدار "ignore")
                var excludedProperties = new HashSet<string>(
                    invoiceProperties.Where(kv => kv.Value == "ignore").Select(kv => kv.Key));

                // اضافه کردن ستون‌های اضافی به لیست ستون‌های حذف‌شونده
                var additionalExcludedProperties = new HashSet<string>
                    {
                        "IsSelected", "Mu","MuName", "Invoice", "InvoiceId","InvoiceItemId"
                    };

                // Merges the fixed names into the ignore set; a name present in both is harmless.
                excludedProperties.UnionWith(additionalExcludedProperties);

                // دریافت ستون‌های مدل که در InvoiceType11 وجود دارند و حذف ستون‌های غیرضروری
                var allProperties = typeof(InvoiceItemModel).GetProperties()
                                      .Where(p => !excludedProperties.Contains(p.Name));

                // نگاشت ستون‌ها به ستون‌های موردنظر
                var defaultFroshPymankariColumns = allProperties
        .Select(p => new FroshPymankariColumnVisibility
        {
            ColumnName = p.Name,
            DisplayName = ModelsHelper.GetDisplayName(p),
            IsVisible = UtilityConstant.InvoiceItemFroshPymankariColumnVisibility.TryGetValue(p.Name, out var isVisible)
                ? isVisible
                : true
        })
        .ToList();


                // ذخیره تنظیمات در فایل
                File.WriteAllText(FroshPymankariPath, JsonConvert.SerializeObject(defaultFroshPymankariColumns, Formatting.Indented));
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در ایجاد فایل FroshPymankari: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }

        /// <summary>
        /// Same steps as CreateFroshPymankariFile, but with the InvoiceType13 map, the TalaJavaher
        /// dictionary for defaults, and the TalaJavaher path.
        /// </summary>
        private static void CreateTalaJavaherFile()
        {
            try
            {
                // دریافت مشخصات ستون‌های InvoiceType13
                var invoiceProperties = InvoicesProperties.InvoiceType13;

                // ستون‌هایی که باید حذف شوند (مقدار "ignore")
                var excludedProperties = new HashSet<string>(
                    invoiceProperties.Where(kv => kv.Value == "ignore").Select(kv => kv.Key));

                // اضافه کردن ستون‌های اضافی به لیست ستون‌های حذف‌شونده
                var additionalExcludedProperties = new HashSet<string>
                    {
                        "IsSelected", "Mu", "MuName","Invoice", "InvoiceId","InvoiceItemId"
                    };

                excludedProperties.UnionWith(additionalExcludedProperties);

                // دریافت ستون‌های مدل که در InvoiceType13 وجود دارند و حذف ستون‌های غیرضروری
                var allProperties = typeof(InvoiceItemModel).GetProperties()
                                      .Where(p => !excludedProperties.Contains(p.Name));

                // نگاشت ستون‌ها به ستون‌های موردنظر برای TalaJavaher
                var defaultTalaJavaherColumns = allProperties
        .Select(p => new TalaJavaherColumnVisibility
        {
            ColumnName = p.Name,
            DisplayName = ModelsHelper.GetDisplayName(p),
            IsVisible = UtilityConstant.InvoiceItemTalaJavaherColumnVisibility.TryGetValue(p.Name, out var isVisible)
                ? isVisible
                : true
        }).ToList();


                // ذخیره تنظیمات در فایل TalaJavaher
                File.WriteAllText(TalaJavaherPath, JsonConvert.SerializeObject(defaultTalaJavaherColumns, Formatting.Indented));
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در ایجاد فایل تنظیمات نمایش ستونهای صورتحساب TalaJavaher: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }


        /// <summary>
        /// The dictionary is left unchanged if any step throws: a missing or unreadable file,
        /// invalid JSON, a null result from deserializing, or two entries with the same ColumnName
        /// (ToDictionary throws ArgumentException).
        /// </summary>
        public static void ReadFroshPymankariFile()
        {
            try
            {
                string columnsJson = File.ReadAllText(FroshPymankariPath);
                var froshPymankariSettings = JsonConvert.DeserializeObject<List<FroshPymankariColumnVisibility>>(columnsJson);
                // Assigns a new dictionary rather than filling the old one, so only code that
                // reads the field again sees the loaded values.
                UtilityConstant.InvoiceItemFroshPymankariColumnVisibility = froshPymankariSettings.ToDictionary(k => k.ColumnName, v => v.IsVisible);
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در خواندن فایل تنظیمات نمایش ستونهای صورتحساب FroshPymankari: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }

        /// <summary>
        /// Mirrors ReadFroshPymankariFile for the TalaJavaher file and dictionary, with the same
        /// failure cases.
        /// </summary>
        public static void ReadTalaJavaherFile()
        {
            try
            {
                string talaJavaherJson = File.ReadAllText(TalaJavaherPath);
                var talaJavaherSettings = JsonConvert.DeserializeObject<List<TalaJavaherColumnVisibility>>(talaJavaherJson);
                UtilityConstant.InvoiceItemTalaJavaherColumnVisibility = talaJavaherSettings.ToDictionary(k => k.ColumnName, v => v.IsVisible);
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در خواندن فایل تنظیمات نمایش ستونهای صورتحساب TalaJavaher: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }


        /// <summary>
        /// Reads a different file but writes the same InvoiceItemTalaJavaherColumnVisibility field
        /// as ReadTalaJavaherFile. Whichever of the two runs last decides its contents.
        /// </summary>
        public static void ReadTalaJavaherSodOjratFile()
        {
            try
            {
                string talaJavaherJson = File.ReadAllText(TalaJavaherSodOjratPath);
                var talaJavaherSettings = JsonConvert.DeserializeObject<List<TalaJavaherColumnVisibility>>(talaJavaherJson);
                UtilityConstant.InvoiceItemTalaJavaherColumnVisibility = talaJavaherSettings.ToDictionary(k => k.ColumnName, v => v.IsVisible);
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در خواندن فایل تنظیمات مقدار پیش فرض سود و اجرت طلا و جواهر TalaJavaher: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }

        /// <summary>
        /// Overwrites the whole file with the given list but leaves the dictionary as it was; call
        /// ReadFroshPymankariFile afterwards for in-memory state to match. A null list is written
        /// as the JSON literal null, which the read method then fails on.
        /// </summary>
        public static void SaveFroshPymankariFile(List<FroshPymankariColumnVisibility> newSettings)
        {
            try
            {
                File.WriteAllText(FroshPymankariPath, JsonConvert.SerializeObject(newSettings, Formatting.Indented));
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در ذخیره کردن فایل تنظیمات نمایش ستونهای صورتحساب FroshPymankari: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }


        /// <summary>
        /// Same contract as SaveFroshPymankariFile, for the TalaJavaher file; the TalaJavaher
        /// dictionary is not refreshed.
        /// </summary>
        public static void SaveTalaJavaherFile(List<TalaJavaherColumnVisibility> newSettings)
        {
            try
            {
                File.WriteAllText(TalaJavaherPath, JsonConvert.SerializeObject(newSettings, Formatting.Indented));
            }
            catch (Exception ex)
            {
                // نمایش خطا در صورت وجود مشکل
                CustomMessageBox.ShowDialog("خطا در ذخیره مردن فایل تنظیمات نمایش ستونهای صورتحساب TalaJavaher: " + ex.Message, "خطا", "E", UtilityConstant.ParentWindow);
            }
        }
    }
}
