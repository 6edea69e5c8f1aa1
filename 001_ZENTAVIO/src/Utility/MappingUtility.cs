/*
 * Copies data from old-schema models into the current InvoiceModel, InvoiceItemModel,
 * CompanyModel, KalaKedmatModel and CustomerModel types. The generic Map copies every same-named
 * writable property by reflection. The invoice mappers with a trailing underscore also use
 * reflection, but they skip some properties and turn coded values into display names through
 * UtilityConstant lookup lists. The remaining mappers assign fields one by one, which also lets
 * them pair properties whose names differ. All methods are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.ImportCustomersFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportInvoiceFromOtherDatabase.Model;
using ZENTAVIO.Forms.ImportKalaKedmatFromOldDatabase.Helper;
using ZENTAVIO.Forms.ImportMyCompanyFromotherDatabase.Model;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Utility
{
   
    public class MappingUtility
    {
        /// <summary>
        /// Creates a new TDestination and, for each public property of TSource, copies its value
        /// into the destination property of the same name if that property exists and is writable.
        /// Unmatched properties keep their defaults, and SetValue throws if the two property types
        /// are not assignable.
        /// </summary>
        public static TDestination Map<TSource, TDestination>(TSource source) where TDestination : new()
        {
            // For a value-type TSource this comparison is always false, so only null references
            // are rejected.
            if (source == null) throw new ArgumentNullException(nameof(source));

            TDestination destination = new TDestination();

            // دریافت خصوصیت‌های کلاس مبدا و مقصد
            Type sourceType = typeof(TSource);
            Type destinationType = typeof(TDestination);

            // نگاشت خصوصیت‌ها
            foreach (var sourceProperty in sourceType.GetProperties())
            {
                var destinationProperty = destinationType.GetProperty(sourceProperty.Name);
                if (destinationProperty != null && destinationProperty.CanWrite)
                {
                    destinationProperty.SetValue(destination, sourceProperty.GetValue(source));
                }
            }

            return destination;
        }
        
        /// <summary>
        /// Maps each element through Map in order; a null list throws ArgumentNullException from
        /// Select.
        /// </summary>
        public static List<TDestination> MapList<TSource, TDestination>(List<TSource> sourceList) where TDestination : new()
        {
            return sourceList.Select(Map<TSource, TDestination>).ToList();
        }
        
       
        
        #region  InvoiceModel
       
        
        /// <summary>
        /// Returns an empty InvoiceModel when source is not an OldInvoiceModel. Otherwise it walks
        /// the OldInvoiceModel properties, skips Items, Indatim, Indati2m, Cdcd, Pdt and
        /// Companies_Id, and fills the Name and derived fields from the coded ones.
        /// </summary>
        public static InvoiceModel MapToInvoiceModel_<TSource>(TSource source)
        {
            InvoiceModel destination = new InvoiceModel();

            if (source is OldInvoiceModel)
            {
                // Properties are read from the concrete OldInvoiceModel type rather than from
                // TSource, so this still works when TSource is object or a base type.
                PropertyInfo[] sourceProperties = typeof(OldInvoiceModel).GetProperties();

                foreach (var property in sourceProperties)
                {
                    if (property.Name == "Items")
                        continue;
                    if (property.Name == "Indatim" || property.Name == "Indati2m")
                        continue;
                    if (property.Name == "Cdcd" || property.Name == "Pdt")
                        continue;
                    
                    if (property.Name == "Companies_Id")
                        continue;

                    
                    if (property.Name == "Inty")
                    {
                        var _inty = (int?)property.GetValue(source);
                        // Looks up the code in the GetInty list; a code with no entry leaves
                        // IntyName null rather than throwing.
                        destination.IntyName = UtilityConstant.GetInty().FirstOrDefault(x => x.Code == _inty)?.Name;
                    }

                    // The Inp name is looked up in the list returned for this invoice's Inty
                    // value, not in a fixed list.
                    if (property.Name == "Inp")
                        destination.InpName = UtilityConstant.UpdateInpComboBoxItems((source as OldInvoiceModel).Inty)
                            .FirstOrDefault(x => x.Code == (int?)property.GetValue(source))?.Name;

                    if (property.Name == "Ins")
                        destination.InsName = UtilityConstant.GetIns()
                            .FirstOrDefault(x => x.Code == (int?)property.GetValue(source))?.Name;

                    if (property.Name == "Tob")
                        destination.TobName = UtilityConstant.GetTob()
                            .FirstOrDefault(x => x.Code == (int?)property.GetValue(source))?.Name;

                    if (property.Name == "Setm")
                        destination.SetmName = UtilityConstant.GetSetm()
                            .FirstOrDefault(x => x.Code == (int?)property.GetValue(source))?.Name;

                    if (property.Name == "Inno")
                    {
                        // Inno holds a hexadecimal string parsed in base 16, e.g. "1A" becomes 26;
                        // text that is not valid hex throws FormatException.
                        destination.InnoDecimal = Convert.ToInt64((string)property.GetValue(source), 16);
                    }

                    if (property.Name == "Taxid")
                    {
                        string taxid = property.GetValue(source) as string;
                        // The first six characters of Taxid become CLIENT_ID, e.g. "A1B2C3XYZ"
                        // gives "A1B2C3". A null Taxid gives null, and a shorter one throws
                        // ArgumentOutOfRangeException.
                        destination.CLIENT_ID = taxid?.Substring(0, 6); // شناسه گیرنده
                    }

                    // نگاشت خصوصیت‌ها
                    PropertyInfo destinationProperty = typeof(InvoiceModel).GetProperty(property.Name);
                    // This name-based copy still runs for every property not skipped above,
                    // including those just used for lookups, so Inty or Inno are also copied when
                    // InvoiceModel has a writable property with that name.
                    if (destinationProperty != null && destinationProperty.CanWrite)
                    {
                        destinationProperty.SetValue(destination, property.GetValue(source));
                    }
                }
            }

            return destination;
        }

        /// <summary>
        /// Follows the pattern of MapToInvoiceModel_ for items. A source that is not an
        /// OldInvoiceItemModel yields an empty item. Invoice, Invoices_Id and InvoiceItems_Id are
        /// skipped, and every other property is copied by name.
        /// </summary>
        public static InvoiceItemModel MapToInvoiceItemModel_<TSource>(TSource source)
        {
            InvoiceItemModel destination = new InvoiceItemModel();

            if (source is OldInvoiceItemModel)
            {
                PropertyInfo[] sourceProperties = typeof(OldInvoiceItemModel).GetProperties();

                foreach (var property in sourceProperties)
                {
                    if (property.Name == "Invoice")
                        continue;
                    if (property.Name == "Invoices_Id")
                        continue;
                    if (property.Name == "InvoiceItems_Id")
                        continue;

                    // Mu is a string code matched against GetUnits; an unknown code leaves MuName
                    // null.
                    if (property.Name == "Mu")
                        destination.MuName = UtilityConstant.GetUnits().FirstOrDefault(x => x.Code ==
                                (string)property.GetValue(source))
                            ?.Name;
                    

                    // نگاشت خصوصیت‌ها
                    PropertyInfo destinationProperty = typeof(InvoiceItemModel).GetProperty(property.Name);
                    if (destinationProperty != null && destinationProperty.CanWrite)
                    {
                        destinationProperty.SetValue(destination, property.GetValue(source));
                    }
                }
            }

            return destination;
        }

        public static List<InvoiceItemModel> MapListToInvoiceItemModel_<TSource>(List<TSource> sourceList)
        {
            // Each element goes through MapToInvoiceItemModel_, so elements that are not
            // OldInvoiceItemModel become empty items instead of failing.
            return sourceList.Select(MapToInvoiceItemModel_).ToList();
        }
        
        
        /// <summary>
        /// Explicit counterpart of MapToInvoiceModel_: it resolves the same coded names and derived
        /// fields, then assigns the other fields one by one. A null source throws
        /// NullReferenceException at the first access.
        /// </summary>
        public static InvoiceModel MapToInvoiceModel(OldInvoiceModel source)
        {
            InvoiceModel destination = new InvoiceModel();

            destination.IntyName = UtilityConstant.GetInty().FirstOrDefault(x => x.Code == source.Inty)?.Name;
            destination.InpName = UtilityConstant.UpdateInpComboBoxItems(source.Inty).FirstOrDefault(x => x.Code == source.Inp)?.Name;
            destination.InsName = UtilityConstant.GetIns().FirstOrDefault(x => x.Code == source.Ins)?.Name;
            destination.TobName = UtilityConstant.GetTob().FirstOrDefault(x => x.Code == source.Tob)?.Name;
            destination.SetmName = UtilityConstant.GetSetm().FirstOrDefault(x => x.Code == source.Setm)?.Name;
            destination.Tins = source.Tins;
            destination.CLIENT_ID = source.Taxid?.Substring(0, 6); // شناسه گیرنده
            // Same base-16 parse as in MapToInvoiceModel_, e.g. "FF" gives 255.
            destination.InnoDecimal = Convert.ToInt64(source.Inno, 16);

            // The date and code values are copied through their _1 and _2 variants; the plain
            // Indatim, Indati2m, Cdcd and Pdt properties are not assigned.
            destination.Indatim_1 = source.Indatim_1;
            destination.Indatim_2 = source.Indatim_2;
            destination.Indati2m_1 = source.Indati2m_1;
            destination.Indati2m_2 = source.Indati2m_2;
            destination.Cdcd_1 = source.Cdcd_1;
            destination.Pdt_1 = source.Pdt_1;
            destination.Pdt_2 = source.Pdt_2;
            destination.Irtaxid = source.Irtaxid;
            destination.Bid = source.Bid;
            destination.Tinb = source.Tinb;
            destination.Sbc = source.Sbc;
            destination.Bpc = source.Bpc;
            destination.Bbc = source.Bbc;
            destination.Ft = source.Ft;
            destination.Bpn = source.Bpn;
            destination.Scln = source.Scln;
            destination.Scc = source.Scc;
            destination.Crn = source.Crn;
            destination.Billid = source.Billid;
            destination.Tprdis = source.Tprdis;
            destination.Tdis = source.Tdis;
            destination.Tadis = source.Tadis;
            destination.Tvam = source.Tvam;
            destination.Todam = source.Todam;
            destination.Tbill = source.Tbill;
            // Setm is kept as the raw code in addition to SetmName.
            destination.Setm = source.Setm;
            destination.Cap = source.Cap;
            destination.Insp = source.Insp;
            destination.Tvop = source.Tvop;
            destination.Tax17 = source.Tax17;
            destination.Cdcn = source.Cdcn;
            destination.Tonw = source.Tonw;
            destination.Torv = source.Torv;
            destination.Tocv = source.Tocv;
            destination.Iinn = source.Iinn;
            destination.Acn = source.Acn;
            destination.Trmn = source.Trmn;
            destination.Pmt = source.Pmt;
            destination.Trn = source.Trn;
            destination.Pcn = source.Pcn;
            destination.Pid = source.Pid;
            destination.Pv = source.Pv;
            // Both sides use different names here (RefrenceNumber to ReferenceNumber, ResultStatus
            // to SendResult), so name matching in the reflection mappers would not pair them.
            destination.ReferenceNumber = source.RefrenceNumber;
            destination.SendStatus = source.SendStatus;
            destination.SendResult = source.ResultStatus;

            return destination;
        }
        
        /// <summary>
        /// Assigns each item field explicitly. Mu is only turned into MuName through GetUnits; the
        /// raw code itself is not copied.
        /// </summary>
        public static InvoiceItemModel MapToInvoiceItemModel(OldInvoiceItemModel source)
        {
            InvoiceItemModel destination = new InvoiceItemModel();
            destination.MuName = UtilityConstant.GetUnits().FirstOrDefault(x => x.Code == source.Mu)?.Name;
            destination.Sstid = source.Sstid;
            destination.Sstt = source.Sstt;
            destination.Am = source.Am;
            destination.Fee = source.Fee;
            destination.Cfee = source.Cfee;
            destination.Cut = source.Cut;
            destination.Exr = source.Exr;
            destination.Prdis = source.Prdis;
            destination.Dis = source.Dis;
            destination.Adis = source.Adis;
            destination.Vra = source.Vra;
            destination.Vam = source.Vam;
            destination.Odt = source.Odt;
            destination.Odr = source.Odr;
            destination.Odam = source.Odam;
            destination.Olt = source.Olt;
            destination.Olr = source.Olr;
            destination.Olam = source.Olam;
            destination.Consfee = source.Consfee;
            destination.Spro = source.Spro ;
            destination.Bros = source.Bros;
            destination.Tcpbs = source.Tcpbs;
            destination.Cop = source.Cop;
            destination.Vop = source.Vop;
            destination.Bsrn = source.Bsrn;
            destination.Tsstam = source.Tsstam;
            destination.Nw = source.Nw;
            destination.Ssrv = source.Ssrv;
            destination.Sscv = source.Sscv;

            return destination;
        }

        public static List<InvoiceItemModel> MapListToInvoiceItemModel(List<OldInvoiceItemModel> sourceList)
        {
            // Maps each element in order; a null element throws NullReferenceException inside
            // MapToInvoiceItemModel.
            return sourceList.Select(MapToInvoiceItemModel).ToList();
        }
        #endregion
        
        #region CompanyModel
        /// <summary>
        /// بروزرسانی مدل  شرکت
        /// </summary>
        public static CompanyModel MapToCompanyModel(OldCompanyModel source)
        {
            // BaseUlr, Tins, CLIENT_ID and PrivatFilePath fall back to an empty string when the
            // source value is null. Name, Sbc, Scln and Crn are copied as they are and may stay
            // null.
            CompanyModel destination = new CompanyModel();
            // نگاشت خصوصیت‌ها
            destination.BaseUlr = source.BaseUlr ?? string.Empty;
            destination.Tins = source.Tins ?? string.Empty;
            destination.Name = source.Company_Name;
            destination.Sbc = source.Sbc;
            destination.Scln = source.Scln;
            destination.Crn = source.Crn;
            // The source names differ here: ClienId goes to CLIENT_ID and FilePath to
            // PrivatFilePath.
            destination.CLIENT_ID = source.ClienId ?? string.Empty;
            destination.PrivatFilePath = source.FilePath ?? string.Empty;

            return destination;
        }

        #endregion

        #region KalaKedmatModel
        /// <summary>
        /// بروزرسانی مدل کالا و خدمات
        /// </summary>
        public static KalaKedmatModel MapToKalaKedmatModel(OldKalaKedmatModel source)
        {
            // Only Sstid, Sstt and Vra are carried over; every other KalaKedmatModel property
            // keeps its default.
            KalaKedmatModel destination = new KalaKedmatModel();
            // نگاشت خصوصیت‌ها
            destination.Sstid = source.Sstid;
            destination.Sstt = source.Sstt;
            destination.Vra = source.Vra;

            return destination;
            
        }

        #endregion

        #region CustomerModel

        /// <summary>
        /// بروزرسانی مدل مشتری
        /// </summary>
        public static CustomerModel MapToCustomerModel(OldCustomerModel source)
        {
            // Copies Tinb, Bid, Bpc and Bbc unchanged and renames Customer_Name to Name; other
            // CustomerModel properties keep their defaults.
            CustomerModel destination = new CustomerModel();
            // نگاشت خصوصیت‌ها
            destination.Tinb = source.Tinb;
            destination.Bid = source.Bid;
            destination.Bpc = source.Bpc;
            destination.Bbc = source.Bbc;
            destination.Name = source.Customer_Name;

            return destination;
        }

        #endregion
    }
}
