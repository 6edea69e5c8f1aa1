/*
 * Holds the view models behind the home screen's cards. CompanyCardModel and InvoiceCardModel
 * raise PropertyChanged from their setters, and each amount setter also raises the event for its
 * formatted string, so bound labels refresh when a number changes. Every formatted string uses
 * "N0" with the invariant culture: thousands separators and no decimals. TopInvoiceModel,
 * TopTinbModel and TopInvoiceSummary are plain carriers for query results. They get flattened into
 * TopInvoiceCardModel, whose values are set once before binding.
 */
using System.ComponentModel;
using System.Globalization;

namespace ZENTAVIO.Forms.Home.Helper
{
    /// <summary>
    /// Status card for one company: invoice counts by send state plus two optional money totals.
    /// The home view fills it from a single repository query and a sum over the same date range.
    /// </summary>
    public class CompanyCardModel : INotifyPropertyChanged
    {
        private string _name;
        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        private string _tins;
        public string Tins
        {
            get => _tins;
            set { _tins = value; OnPropertyChanged(nameof(Tins)); }
        }

        private int _successCount;
        public int SuccessCount
        {
            get => _successCount;
            // Each count setter raises two notifications, one for the raw value and one for the
            // computed string that reads it. It does so even when the new value equals the old
            // one. A new count property needs the same pair, or its text label will keep showing
            // the old value.
            set { _successCount = value; OnPropertyChanged(nameof(SuccessCount)); OnPropertyChanged(nameof(SuccessCountString)); }
        }

        private int _failedCount;
        public int FailedCount
        {
            get => _failedCount;
            set { _failedCount = value; OnPropertyChanged(nameof(FailedCount)); OnPropertyChanged(nameof(FailedCountString)); }
        }

        private int _notFoundCount;
        public int NotFoundCount
        {
            get => _notFoundCount;
            set { _notFoundCount = value; OnPropertyChanged(nameof(NotFoundCount)); OnPropertyChanged(nameof(NotFoundCountString)); }
        }

        private int _inProgressCount;
        public int InProgressCount
        {
            get => _inProgressCount;
            set { _inProgressCount = value; OnPropertyChanged(nameof(InProgressCount)); OnPropertyChanged(nameof(InProgressCountString)); }
        }

        private int _notSendCount;
        public int NotSendCount
        {
            get => _notSendCount;
            set { _notSendCount = value; OnPropertyChanged(nameof(NotSendCount)); OnPropertyChanged(nameof(NotSendCountString)); }
        }

        /// <summary>
        /// Nullable totals. GetCompanySatatus in the home view always assigns a value, falling back
        /// to 0, but other callers may leave them null.
        /// </summary>
        private decimal? _tavmTotal;
        public decimal? TavmTotal
        {
            get => _tavmTotal;
            set { _tavmTotal = value; OnPropertyChanged(nameof(TavmTotal)); OnPropertyChanged(nameof(TavmTotalString)); }
        }

        private decimal? _tbillTotal;
        public decimal? TbillTotal
        {
            get => _tbillTotal;
            set { _tbillTotal = value; OnPropertyChanged(nameof(TbillTotal)); OnPropertyChanged(nameof(TbillTotalString)); }
        }

        // مقادیر فرمت‌شده برای نمایش
        public string SuccessCountString => SuccessCount.ToString("N0", CultureInfo.InvariantCulture);
        /// <summary>
        /// Formats with the invariant culture, so grouping is always a comma whatever the user's
        /// locale: 1234567 becomes "1,234,567".
        /// </summary>
        public string FailedCountString => FailedCount.ToString("N0", CultureInfo.InvariantCulture);
        public string NotFoundCountString => NotFoundCount.ToString("N0", CultureInfo.InvariantCulture);
        public string InProgressCountString => InProgressCount.ToString("N0", CultureInfo.InvariantCulture);
        public string NotSendCountString => NotSendCount.ToString("N0", CultureInfo.InvariantCulture);
        /// <summary>
        /// The null-conditional call yields a null string when the total is null, so the bound text
        /// shows empty rather than "0".
        /// </summary>
        public string TavmTotalString => TavmTotal?.ToString("N0", CultureInfo.InvariantCulture);
        public string TbillTotalString => TbillTotal?.ToString("N0", CultureInfo.InvariantCulture);


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Takes the property name explicitly. The null-conditional invoke makes raising the event
        /// a no-op when nothing is bound yet.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }


    /// <summary>
    /// Amount breakdown per invoice category, with two amounts (Tavm, Tbill) and a count per
    /// category. Khales is the net column that the InvoiceCardView help text describes. The object
    /// is returned by GetInvoiceCardData and assigned as a whole to the card's DataContext.
    /// </summary>
    public class InvoiceCardModel : INotifyPropertyChanged
    {
        private decimal _asliTavm, _asliTbill;
        private decimal _eslahiTavm, _eslahiTbill;
        private decimal _ebtalTavm, _ebtalTbill;
        private decimal _bargashtTavm, _bargashtTbill;
        private decimal _khalesTavm, _khalesTbill;

        public decimal AsliTavm { get => _asliTavm; set { _asliTavm = value; OnPropertyChanged(nameof(AsliTavm)); OnPropertyChanged(nameof(AsliTavmString)); } }
        public decimal AsliTbill { get => _asliTbill; set { _asliTbill = value; OnPropertyChanged(nameof(AsliTbill)); OnPropertyChanged(nameof(AsliTbillString)); } }
        /// <summary>
        /// Count properties here are plain auto-properties and raise no change notification, unlike
        /// the amount properties beside them.
        /// </summary>
        public int AsliCount { get; set; }

        public decimal EslahiTavm { get => _eslahiTavm; set { _eslahiTavm = value; OnPropertyChanged(nameof(EslahiTavm)); OnPropertyChanged(nameof(EslahiTavmString)); } }
        public decimal EslahiTbill { get => _eslahiTbill; set { _eslahiTbill = value; OnPropertyChanged(nameof(EslahiTbill)); OnPropertyChanged(nameof(EslahiTbillString)); } }
        public int EslahiCount { get; set; }

        public decimal EbtalTavm { get => _ebtalTavm; set { _ebtalTavm = value; OnPropertyChanged(nameof(EbtalTavm)); OnPropertyChanged(nameof(EbtalTavmString)); } }
        public decimal EbtalTbill { get => _ebtalTbill; set { _ebtalTbill = value; OnPropertyChanged(nameof(EbtalTbill)); OnPropertyChanged(nameof(EbtalTbillString)); } }
        public int EbtalCount { get; set; }

        public decimal BargashtTavm { get => _bargashtTavm; set { _bargashtTavm = value; OnPropertyChanged(nameof(BargashtTavm)); OnPropertyChanged(nameof(BargashtTavmString)); } }
        public decimal BargashtTbill { get => _bargashtTbill; set { _bargashtTbill = value; OnPropertyChanged(nameof(BargashtTbill)); OnPropertyChanged(nameof(BargashtTbillString)); } }
        public int BargashtCount { get; set; }

        public decimal KhalesTavm { get => _khalesTavm; set { _khalesTavm = value; OnPropertyChanged(nameof(KhalesTavm)); OnPropertyChanged(nameof(KhalesTavmString)); } }
        public decimal KhalesTbill { get => _khalesTbill; set { _khalesTbill = value; OnPropertyChanged(nameof(KhalesTbill)); OnPropertyChanged(nameof(KhalesTbillString)); } }
        public int KhalesCount { get; set; }

        // مقادیر فرمت‌شده برای نمایش
        public string AsliTavmString => AsliTavm.ToString("N0", CultureInfo.InvariantCulture);
        /// <summary>
        /// Decimal amounts are rounded by "N0": 1234567.6 displays as "1,234,568", and negatives
        /// keep their sign, as in "-1,500".
        /// </summary>
        public string AsliTbillString => AsliTbill.ToString("N0", CultureInfo.InvariantCulture);

        public string EslahiTavmString => EslahiTavm.ToString("N0", CultureInfo.InvariantCulture);
        public string EslahiTbillString => EslahiTbill.ToString("N0", CultureInfo.InvariantCulture);

        public string EbtalTavmString => EbtalTavm.ToString("N0", CultureInfo.InvariantCulture);
        public string EbtalTbillString => EbtalTbill.ToString("N0", CultureInfo.InvariantCulture);

        public string BargashtTavmString => BargashtTavm.ToString("N0", CultureInfo.InvariantCulture);
        public string BargashtTbillString => BargashtTbill.ToString("N0", CultureInfo.InvariantCulture);

        public string KhalesTavmString => KhalesTavm.ToString("N0", CultureInfo.InvariantCulture);
        public string KhalesTbillString => KhalesTbill.ToString("N0", CultureInfo.InvariantCulture);


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills the name when a caller omits it. Every setter above passes the
        /// name explicitly, because each also has to name the matching string property.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string p = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p));
    }

    /// <summary>
    /// Flattened display model for the top-records card. It has three independent sections, each
    /// guarded by its Has flag, so the view can hide a section that has no data.
    /// BuildTopInvoiceCardModel in the home view fills it completely before assigning it as
    /// DataContext, so no setter needs to notify.
    /// </summary>
    public class TopInvoiceCardModel : INotifyPropertyChanged
    {
        // حداکثر صورتحساب
        public bool HasMax { get; set; }
        /// <summary>
        /// Already formatted by the builder with "N0" and the invariant culture, not formatted at
        /// binding time.
        /// </summary>
        public string MaxTbillString { get; set; }
        public string MaxInsName { get; set; }
        public string MaxShamsiDate { get; set; }
        public int MaxInvoiceId { get; set; }
        public string MaxTaxid { get; set; }

        // حداقل صورتحساب
        public bool HasMin { get; set; }
        public string MinTbillString { get; set; }
        public string MinInsName { get; set; }
        public string MinShamsiDate { get; set; }
        public int MinInvoiceId { get; set; }
        public string MinTaxid { get; set; }

        // بیشترین تعداد خرید
        public bool HasTinb { get; set; }
        public string TopTinb { get; set; }
        public string TopTinbBuyerName { get; set; }
        public int TopTinbCount { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string p = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p));
    }

    /// <summary>
    /// نمایش صورتحساب خاص (حداقل یا حداکثر)
    /// </summary>
    public class TopInvoiceModel
    {
        /// <summary>
        /// When HasData is false the remaining fields carry no meaning. The builder checks this
        /// flag as well as null before copying anything.
        /// </summary>
        public bool HasData { get; set; }
        public int InvoiceId { get; set; }
        public string Taxid { get; set; }
        public decimal Tbill { get; set; }
        public string InsName { get; set; }
        /// <summary>
        /// The same numeric timestamp that the home view compares against its fromDate and toDate
        /// bounds.
        /// </summary>
        public long? Indatim { get; set; }
        public string ShamsiDate { get; set; }
    }

    /// <summary>
    /// نمایش شماره اقتصادی برتر
    /// </summary>
    public class TopTinbModel
    {
        /// <summary>
        /// Only HasData, Tinb and Count are read by the home view's builder.
        /// </summary>
        public bool HasData { get; set; }
        public string Tinb { get; set; }
        public string BuyerName { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// خلاصه کامل صورتحساب‌های موفق
    /// </summary>
    public class TopInvoiceSummary
    {
        /// <summary>
        /// Any of the three may be null. The builder treats null the same as HasData being false.
        /// </summary>
        public TopInvoiceModel MaxTbillInvoice { get; set; }
        public TopInvoiceModel MinTbillInvoice { get; set; }
        public TopTinbModel TopTinb { get; set; }
    }

}
