/*
 * Holds the default percentages and checked flags for three values in static fields and persists
 * them to a JSON file in the application's base directory. SaveToJson takes a snapshot of the
 * fields into a SodOjratConfig and writes it; LoadFromJson reads the file back into the fields.
 * Both report failures through CustomMessageBox instead of throwing, so the in-memory values stay
 * usable either way.
 */
using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using ZENTAVIO.CustomerMassageBox;

namespace ZENTAVIO.Utility
{
    public static class SodOjratDefaultDarsad
    {
        /// <summary>
        /// Resolved once from the executable's base directory, so the path does not depend on the
        /// current working directory.
        /// </summary>
        private static readonly string TalaJavaherSodOjratPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResanTalaJavaherSodOjratColumns.json");

        /// <summary>
        /// These initial values (7, 7 and 0, with all flags off) apply until LoadFromJson finds a
        /// readable file.
        /// </summary>
        public static double SodDefaultDarsad = 7;
        public static bool SodDefaultChecked = false;

        public static double OjratDefaultDarsad = 7;
        public static bool OjratDefaultChecked = false;
        
        public static double HagholamalDefaultDarsad = 0;
        public static bool HagholamalDefaultChecked = false;

        public static void SaveToJson()
        {
            try
            {
                var config = new SodOjratConfig
                {
                    SodDefaultDarsad = SodDefaultDarsad,
                    SodDefaultChecked = SodDefaultChecked,

                    OjratDefaultDarsad = OjratDefaultDarsad,
                    OjratDefaultChecked = OjratDefaultChecked,
                    
                    HagholamalDefaultDarsad = HagholamalDefaultDarsad,
                    HagholamalDefaultChecked = HagholamalDefaultChecked
                };

                string json = JsonConvert.SerializeObject(config, Newtonsoft.Json.Formatting.Indented);
                // WriteAllText replaces any earlier file in full; the success dialog is shown only
                // when the write did not throw.
                File.WriteAllText(TalaJavaherSodOjratPath, json);
                string message_ = "ذخیره مقادر پیش فرض درصد سود، اجرت و حق العمل با موفقیت انجام شد";
                CustomMessageBox.ShowDialog(message_, "", "", UtilityConstant.ParentWindow);
            }
            catch (Exception ex)
            {
                // Any failure while serialising or writing is shown as a warning with the
                // exception message, and the static fields keep their values.
                string message_ = $"هشدار در ذخیره مقدار پیش فرض سود و اجرت{Environment.NewLine}این هشدار اختلالی در صورتحساب ایجاد نمی کند، فقط مقدار پیش فرض ذخیره نمی شود TalaJavaher : {ex.Message}";
                CustomMessageBox.ShowDialog(message_, "هشدار", "W", UtilityConstant.ParentWindow);
            }
        }

        public static void LoadFromJson()
        {
            // A missing file is not an error: the current values are kept and nothing is shown.
            if (File.Exists(TalaJavaherSodOjratPath))
            {
                try
                {
                    string json = File.ReadAllText(TalaJavaherSodOjratPath);
                    SodOjratConfig config = JsonConvert.DeserializeObject<SodOjratConfig>(json);

                    // A file containing only null deserialises to null, which leaves the fields
                    // unchanged. Keys missing from the JSON keep the SodOjratConfig defaults of 0
                    // and false and overwrite the fields with them.
                    if (config != null)
                    {
                        SodDefaultDarsad = config.SodDefaultDarsad;
                        SodDefaultChecked = config.SodDefaultChecked;

                        OjratDefaultDarsad = config.OjratDefaultDarsad;
                        OjratDefaultChecked = config.OjratDefaultChecked;
                        
                        HagholamalDefaultDarsad = config.HagholamalDefaultDarsad;
                        HagholamalDefaultChecked = config.HagholamalDefaultChecked;
                    }
                }
                catch (Exception ex)
                {
                    string message_ = $"هشدار در خواندن مقدار پیش فرض سود و اجرت{Environment.NewLine}این هشدار اختلالی در صورتحساب ایجاد نمی کند، فقط مقدار پیش فرض خوانده نشد TalaJavaher : {ex.Message}";
                    CustomMessageBox.ShowDialog(message_, "هشدار", "W", UtilityConstant.ParentWindow);
                }
            }
        }
    }

    /// <summary>
    /// Serialisation shape of the settings file. Its property names are the JSON keys, so renaming
    /// one makes older files load that value as 0 or false.
    /// </summary>
    public class SodOjratConfig
    {
        public double SodDefaultDarsad { get; set; }
        public bool SodDefaultChecked { get; set; }

        public double OjratDefaultDarsad { get; set; }
        public bool OjratDefaultChecked { get; set; }
        
        public double HagholamalDefaultDarsad { get; set; }
        public bool HagholamalDefaultChecked { get; set; }
    }
}
