/*
 * Holds one invoice record as a change-notifying model with an entity key, a company link, many
 * coded invoice fields and a set of editing fields that feed them. Most properties compare the new
 * value with the stored one and raise PropertyChanged only on a real change, so repeated identical
 * writes cause no events and no side effects. The editing fields drive the coded ones. A name
 * picked from a UtilityConstant list sets its numeric code. InnoDecimal produces the hex serial
 * Inno. Persian-calendar date and time strings become Unix values through MakeIndati2m, MakeCdcd,
 * MakePdt and CalculateTaxid. CalculateTaxid reruns whenever InnoDecimal, Indatim_1, Indatim_2 or
 * CLIENT_ID changes, and sets Indatim and Taxid once all four are present. Some lookups read other
 * fields, so the order in which fields are assigned matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ZENTAVIO.MoaddyanServices;
using ZENTAVIO.BuyerInfo;
using ZENTAVIO.Utility;
namespace ZENTAVIO.BaseModels

{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand. Every property with a backing field routes its
    /// notification through OnPropertyChanged, and the auto-properties in the payment block raise
    /// nothing when written.
    /// </summary>
    public class InvoiceModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Marked as a database-generated identity key, so its value comes from the database on
        /// insert rather than from anything in this class.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int InvoiceId { get; set; }

        /// <summary>
        /// A plain List, so adding or removing items raises no notification. It stays null until
        /// something assigns it, and no total below is computed from it.
        /// </summary>
        public List<InvoiceItemModel> InvoiceItems { get; set; }

        // Foreign key
        public int CompanyId { get; set; } // Foreign key to Company

        // Navigation property
        public CompanyModel Company { get; set; } // Navigation property


        #region Properties
        //63
        private string taxid;
        /// <summary>
        /// Written by CalculateTaxid, which may also set it to null when the buyer check fails. A
        /// value assigned here directly is overwritten the next time CalculateTaxid gets all of its
        /// inputs.
        /// </summary>
        [Helper.TgDisplayName("شماره منحصربه فرد مالیاتی")]
        public string Taxid
        {
            get => taxid;
            set
            {
                if (taxid != value)
                {
                    taxid = value;
                    OnPropertyChanged(nameof(Taxid));
                }
            }
        }

        
        //64
        private long? indatim;
        /// <summary>
        /// Holds Unix milliseconds of the issue time, taken as local time. CalculateTaxid fills it,
        /// and its error path stores a fixed placeholder time instead.
        /// </summary>
        [Helper.TgDisplayName(" تاریخ و زمان صدور یونیکس")]
        public long? Indatim
        {
            get => indatim;
            set
            {
                if (indatim != value)
                {
                    indatim = value;
                    OnPropertyChanged(nameof(Indatim));
                }
            }
        }


        //65
        private long? indati2m;
        /// <summary>
        /// Unix milliseconds built by MakeIndati2m from Indati2m_1 and Indati2m_2. It becomes null
        /// when those strings are missing or do not convert to a positive value.
        /// </summary>
        [Helper.TgDisplayName(" تاریخ و زمان ثبت یونیکس")]
        public long? Indati2m
        {
            get => indati2m;
            set
            {
                if (indati2m != value)
                {
                    indati2m = value;
                    OnPropertyChanged(nameof(Indati2m));
                }
            }
        }


        //66
        private int? inty;
        /// <summary>
        /// Also set as a side effect of IntyName. Assigning Inty directly neither updates IntyName
        /// nor re-resolves Inp, whose candidate list depends on Inty.
        /// </summary>
        [Helper.TgDisplayName("نوع صورتحساب (عدد)")]
        public int? Inty
        {
            get => inty;
            set
            {
                if (inty != value)
                {
                    inty = value;
                    OnPropertyChanged(nameof(Inty));
                }
            }
        }


        //67
        private string inno;
        /// <summary>
        /// Rewritten as zero-padded hex whenever InnoDecimal changes. A string assigned here
        /// directly is not converted back into InnoDecimal.
        /// </summary>
        [Helper.TgDisplayName("سریال داخلی صورتحساب مبنای 16")]
        public string Inno
        {
            get => inno;
            set
            {
                if (inno != value)
                {
                    inno = value;
                    OnPropertyChanged(nameof(Inno));
                }
            }
        }
        
        //68
        private string irtaxid;
        [Helper.TgDisplayName("شماره مالیاتی صورتحساب مرجع")]
        public string Irtaxid
        {
            get => irtaxid;
            set
            {
                if (irtaxid != value)
                {
                    irtaxid = value;
                    OnPropertyChanged(nameof(Irtaxid));
                }
            }
        }


        //69
        private int? inp;
        /// <summary>
        /// Set through InpName, whose lookup list is chosen from the current Inty. It keeps the
        /// code resolved at that moment even if Inty changes later.
        /// </summary>
        [Helper.TgDisplayName("الگو صورتحساب (عدد)")]
        public int? Inp
        {
            get => inp;
            set
            {
                if (inp != value)
                {
                    inp = value;
                    OnPropertyChanged(nameof(Inp));
                }
            }
        }


        //70
        private int? ins;
        /// <summary>
        /// Set as a side effect of InsName. It becomes null when the name has no match in
        /// UtilityConstant.GetIns().
        /// </summary>
        [Helper.TgDisplayName("موضوع صورتحساب (عدد)")]
        public int? Ins
        {
            get => ins;
            set
            {
                if (ins != value)
                {
                    ins = value;
                    OnPropertyChanged(nameof(Ins));
                }
            }
        }


        //71
        private string tins;
        /// <summary>
        /// CalculateTaxid passes this value to BuyersInfo.CheckBuyerCompany. Changing it does not
        /// rerun CalculateTaxid, so Taxid keeps the result from the last call until one of that
        /// method's trigger properties changes.
        /// </summary>
        [Helper.TgDisplayName("شماره اقتصادی فروشنده")]
        public string Tins
        {
            get => tins;
            set
            {
                if (tins != value)
                {
                    tins = value;
                    OnPropertyChanged(nameof(Tins));
                }
            }
        }


        //72
        private int? tob;
        /// <summary>
        /// Set as a side effect of TobName, or assigned directly.
        /// </summary>
        [Helper.TgDisplayName("نوع شخص خریدار(عدد)")]
        public int? Tob
        {
            get => tob;
            set
            {
                if (tob != value)
                {
                    tob = value;
                    OnPropertyChanged(nameof(Tob));
                }
            }
        }


        //73
        private string bid;
        [Helper.TgDisplayName("شماره/شناسه ملی خریدار")]
        public string Bid
        {
            get => bid;
            set
            {
                if (bid != value)
                {
                    bid = value;
                    OnPropertyChanged(nameof(Bid));
                }
            }
        }


        //74
        private string tinb;
        [Helper.TgDisplayName("شماره اقتصادی خریدار")]
        public string Tinb
        {
            get => tinb;
            set
            {
                if (tinb != value)
                {
                    tinb = value;
                    OnPropertyChanged(nameof(Tinb));
                }
            }
        }


        //75
        private string sbc;
        [Helper.TgDisplayName("کد شعبه فروشنده")]
        public string Sbc
        {
            get => sbc;
            set
            {
                if (sbc != value)
                {
                    sbc = value;
                    OnPropertyChanged(nameof(Sbc));
                }
            }
        }


        //76
        private string bpc;
        [Helper.TgDisplayName("کد پستی خریدار")]
        public string Bpc
        {
            get => bpc;
            set
            {
                if (bpc != value)
                {
                    bpc = value;
                    OnPropertyChanged(nameof(Bpc));
                }
            }
        }


        //77
        private string bbc;
        [Helper.TgDisplayName("کد شعبه خریدار")]
        public string Bbc
        {
            get => bbc;
            set
            {
                if (bbc != value)
                {
                    bbc = value;
                    OnPropertyChanged(nameof(Bbc));
                }
            }
        }


        //78
        private int? ft;
        /// <summary>
        /// Set as a side effect of FtName, or assigned directly.
        /// </summary>
        [Helper.TgDisplayName("نوع پرواز")]
        public int? Ft
        {
            get => ft;
            set
            {
                if (ft != value)
                {
                    ft = value;
                    OnPropertyChanged(nameof(Ft));
                }
            }
        }


        //79
        private string bpn;
        [Helper.TgDisplayName("شماره گذرنامه خریدار")]
        public string Bpn
        {
            get => bpn;
            set
            {
                if (bpn != value)
                {
                    bpn = value;
                    OnPropertyChanged(nameof(Bpn));
                }
            }
        }


        //80
        private string scln;
        [Helper.TgDisplayName("شماره پروانه گمرکی")]
        public string Scln
        {
            get => scln;
            set
            {
                if (scln != value)
                {
                    scln = value;
                    OnPropertyChanged(nameof(Scln));
                }
            }
        }


        //81
        private string scc;
        [Helper.TgDisplayName("کد گمرک محل اظهار فروشنده")]
        public string Scc
        {
            get => scc;
            set
            {
                if (scc != value)
                {
                    scc = value;
                    OnPropertyChanged(nameof(Scc));
                }
            }
        }


        //82
        private string crn;
        [Helper.TgDisplayName("شماره قرارداد پیمانکاری")]
        public string Crn
        {
            get => crn;
            set
            {
                if (crn != value)
                {
                    crn = value;
                    OnPropertyChanged(nameof(Crn));
                }
            }
        }


        //83
        private string billid;
        [Helper.TgDisplayName("شماره اشتراک/ شناسه قبض بهره بردار")]
        public string Billid
        {
            get => billid;
            set
            {
                if (billid != value)
                {
                    billid = value;
                    OnPropertyChanged(nameof(Billid));
                }
            }
        }


        //84
        private decimal? tprdis;
        /// <summary>
        /// This and the other decimal totals down to Tocv are stored as assigned. Nothing in this
        /// class derives them from InvoiceItems or from one another.
        /// </summary>
        [Helper.TgDisplayName("مجموع مبلغ قبل از کسر تخفیف")]
        public decimal? Tprdis
        {
            get => tprdis;
            set
            {
                if (tprdis != value)
                {
                    tprdis = value;
                    OnPropertyChanged(nameof(Tprdis));
                }
            }
        }


        //85
        private decimal? tdis;
        [Helper.TgDisplayName("مجموع تخفیفات")]
        public decimal? Tdis
        {
            get => tdis;
            set
            {
                if (tdis != value)
                {
                    tdis = value;
                    OnPropertyChanged(nameof(Tdis));
                }
            }
        }


        //86
        private decimal? tadis;
        [Helper.TgDisplayName("مجموع مبلغ پس از تخفیف")]
        public decimal? Tadis
        {
            get => tadis;
            set
            {
                if (tadis != value)
                {
                    tadis = value;
                    OnPropertyChanged(nameof(Tadis));
                }
            }
        }


        //87
        private decimal? tvam;
        [Helper.TgDisplayName("مجموع مالیات بر ارزش افزوده")]
        public decimal? Tvam
        {
            get => tvam;
            set
            {
                if (tvam != value)
                {
                    tvam = value;
                    OnPropertyChanged(nameof(Tvam));
                }
            }
        }


        //88
        private decimal? todam;
        [Helper.TgDisplayName("مجموع سایر مالیات، عوارض و وجوه قانونی")]
        public decimal? Todam
        {
            get => todam;
            set
            {
                if (todam != value)
                {
                    todam = value;
                    OnPropertyChanged(nameof(Todam));
                }
            }
        }


        //89
        private decimal? tbill;
        [Helper.TgDisplayName("مجموع صورتحساب")]
        public decimal? Tbill
        {
            get => tbill;
            set
            {
                if (tbill != value)
                {
                    tbill = value;
                    OnPropertyChanged(nameof(Tbill));
                }
            }
        }


        //90
        private int? setm;
        /// <summary>
        /// Set as a side effect of SetmName, or assigned directly.
        /// </summary>
        [Helper.TgDisplayName("روش تسویه (عدد)")]
        public int? Setm
        {
            get => setm;
            set
            {
                if (setm != value)
                {
                    setm = value;
                    OnPropertyChanged(nameof(Setm));
                }
            }
        }


        //91
        private decimal? cap;
        [Helper.TgDisplayName("مبلغ پرداختی نقدی")]
        public decimal? Cap
        {
            get => cap;
            set
            {
                if (cap != value)
                {
                    cap = value;
                    OnPropertyChanged(nameof(Cap));
                }
            }
        }


        //92
        private decimal? insp;
        [Helper.TgDisplayName("مبلغ نسیه")]
        public decimal? Insp
        {
            get => insp;
            set
            {
                if (insp != value)
                {
                    insp = value;
                    OnPropertyChanged(nameof(Insp));
                }
            }
        }


        //93
        private decimal? tvop;
        [Helper.TgDisplayName("مجموع سهم مالیات بر ارزش افزوده از پرداخت")]
        public decimal? Tvop
        {
            get => tvop;
            set
            {
                if (tvop != value)
                {
                    tvop = value;
                    OnPropertyChanged(nameof(Tvop));
                }
            }
        }


        //94
        private decimal? tax17;
        [Helper.TgDisplayName("مالیات موضوع ماده 17")]
        public decimal? Tax17
        {
            get => tax17;
            set
            {
                if (tax17 != value)
                {
                    tax17 = value;
                    OnPropertyChanged(nameof(Tax17));
                }
            }
        }


        //95
        private string cdcn;
        [Helper.TgDisplayName("شماره کوتاژ اظهارنامه گمرکی")]
        public string Cdcn
        {
            get => cdcn;
            set
            {
                if (cdcn != value)
                {
                    cdcn = value;
                    OnPropertyChanged(nameof(Cdcn));
                }
            }
        }


        //96
        private int? cdcd;
        /// <summary>
        /// A whole number of days since 1970-01-01, not a timestamp. MakeCdcd fills it from Cdcd_1,
        /// and it stays null for dates on or before that day.
        /// </summary>
        [Helper.TgDisplayName("تاریخ کوتاژ اظهارنامه گمرکی یونیکس")]
        public int? Cdcd
        {
            get => cdcd;
            set
            {
                if (cdcd != value)
                {
                    cdcd = value;
                    OnPropertyChanged(nameof(Cdcd));
                }
            }
        }


        //97
        private decimal? tonw;
        [Helper.TgDisplayName("مجموع وزن خالص")]
        public decimal? Tonw
        {
            get => tonw;
            set
            {
                if (tonw != value)
                {
                    tonw = value;
                    OnPropertyChanged(nameof(Tonw));
                }
            }
        }


        //98
        private decimal? torv;
        [Helper.TgDisplayName("مجموع ارزش ریالی")]
        public decimal? Torv
        {
            get => torv;
            set
            {
                if (torv != value)
                {
                    torv = value;
                    OnPropertyChanged(nameof(Torv));
                }
            }
        }


        //99
        private decimal? tocv;
        [Helper.TgDisplayName("مجموع ارزش ارزی")]
        public decimal? Tocv
        {
            get => tocv;
            set
            {
                if (tocv != value)
                {
                    tocv = value;
                    OnPropertyChanged(nameof(Tocv));
                }
            }
        }


        //100
        [Helper.TgDisplayName("شماره سوییچ پرداخت")]
        public string Iinn { get; set; }

        //101
        [Helper.TgDisplayName("شماره پذیرنده فروشگاهی")]
        public string Acn { get; set; }

        //102;
        [Helper.TgDisplayName("شماره پایانه")]
        public string Trmn { get; set; }


        //103
        [Helper.TgDisplayName("روش پرداخت")]
        public int? Pmt { get; set; }


        //104
        [Helper.TgDisplayName("شماره پیگیری / شماره مرجع")]
        public string Trn { get; set; }

        //105
        [Helper.TgDisplayName("شماره کارت پرداخت کننده صورتحساب")]
        public string Pcn { get; set; }

        //106
        [Helper.TgDisplayName("پرداخت کننده صورتحساب شماره/شناسه ملی ")]
        public string Pid { get; set; }


        //107
        [Helper.TgDisplayName("تاریخ پرداخت یونیکس")]
        public long? Pdt { get; set; }


        //108
        [Helper.TgDisplayName("مبلغ پرداختی")]
        public long? Pv { get; set; }


        //109
        private string tinc;
        [Helper.TgDisplayName("شماره اقتصادی آژانس")]
        public string Tinc
        {
            get => tinc;
            set
            {
                if (tinc != value)
                {
                    tinc = value;
                    OnPropertyChanged(nameof(Tinc));
                }
            }
        }

        //110
        public string lno;
        /// <summary>
        /// The backing field is public, so writing lno directly changes the value without raising
        /// PropertyChanged. The same holds for the other public backing fields from here down to
        /// nti2. Assign through the property when the UI must see the change.
        /// </summary>
        [Helper.TgDisplayName("شماره بارنامه")]
        public string Lno
        {
            get => lno;
            set
            {
                if (lno != value)
                {
                    lno = value;
                    OnPropertyChanged(nameof(Lno));
                }
            }
        }

        //111
        public string lrno;
        [Helper.TgDisplayName("شماره بارنامه مرجع")]
        public string Lrno
        {
            get => lrno;
            set
            {
                if (lrno != value)
                {
                    lrno = value;
                    OnPropertyChanged(nameof(Lrno));
                }
            }
        }

        //112
        public string ocu;
        [Helper.TgDisplayName("کشور مبدا")]
        public string Ocu
        {
            get => ocu;
            set
            {
                if (ocu != value)
                {
                    ocu = value;
                    OnPropertyChanged(nameof(Ocu));
                }
            }
        }

        //113
        public string oci;
        [Helper.TgDisplayName("شهر مبدا")]
        public string Oci
        {
            get => oci;
            set
            {
                if (oci != value)
                {
                    oci = value;
                    OnPropertyChanged(nameof(Oci));
                }
            }
        }

        //114
        public string dco;
        [Helper.TgDisplayName("کشور مقصد")]
        public string Dco
        {
            get => dco;
            set
            {
                if (dco != value)
                {
                    dco = value;
                    OnPropertyChanged(nameof(Dco));
                }
            }
        }

        //115
        public string dci;
        [Helper.TgDisplayName("شهر مقصد")]
        public string Dci
        {
            get => dci;
            set
            {
                if (dci != value)
                {
                    dci = value;
                    OnPropertyChanged(nameof(Dci));
                }
            }
        }

        //116
        public string tid;
        [Helper.TgDisplayName("شناسه ملی/ شماره ملی/ شناسه مشارکت مدنی/ کد فراگیر اتباع غیر ایرانی فرستنده")]
        public string Tid
        {
            get => tid;
            set
            {
                if (tid != value)
                {
                    tid = value;
                    OnPropertyChanged(nameof(Tid));
                }
            }
        }

        //117
        public string rid;
        [Helper.TgDisplayName("شناسه ملی/ شماره ملی/ شناسه مشارکت مدنی/ کد فراگیر اتباع غیر ایرانی گیرنده")]
        public string Rid
        {
            get => rid;
            set
            {
                if (rid != value)
                {
                    rid = value;
                    OnPropertyChanged(nameof(Rid));
                }
            }
        }

        //118
        public byte? lt;
        /// <summary>
        /// A nullable byte, so any code stored here must fit in 0 to 255.
        /// </summary>
        [Helper.TgDisplayName("نوع بارنامه/ نوع حمل")]
        public byte? Lt
        {
            get => lt;
            set
            {
                if (lt != value)
                {
                    lt = value;
                    OnPropertyChanged(nameof(Lt));
                }
            }
        }

        //119
        public string cno;
        [Helper.TgDisplayName("شماره ناوگان")]
        public string Cno
        {
            get => cno;
            set
            {
                if (cno != value)
                {
                    cno = value;
                    OnPropertyChanged(nameof(Cno));
                }
            }
        }

        //120
        public string did;
        [Helper.TgDisplayName("کد ملی / کد فراگیر اتباع غیر ایرانی راننده در حمل ونقل جاده ای")]
        public string Did
        {
            get => did;
            set
            {
                if (did != value)
                {
                    did = value;
                    OnPropertyChanged(nameof(Did));
                }
            }
        }

        //127
        public ObservableCollection<ShippingGood> sg;
        /// <summary>
        /// The setter notifies only when a different collection instance is assigned. Adding to or
        /// editing the current collection does not raise PropertyChanged for Sg; NotifySgChanged
        /// exists to raise it without replacing the instance.
        /// </summary>
        [Helper.TgDisplayName("کالا های حمل شده")]
        public ObservableCollection<ShippingGood> Sg
        {
            get => sg;
            set
            {
                if (sg != value)
                {
                    sg = value;
                    OnPropertyChanged(nameof(Sg));
                }
            }
        }

        //138
        public string asn;
        [Helper.TgDisplayName("شماره اعلامیه فروش")]
        public string Asn
        {
            get => asn;
            set
            {
                if (asn != value)
                {
                    asn = value;
                    OnPropertyChanged(nameof(Asn));
                }
            }
        }

        //139
        public int? asd;
        [Helper.TgDisplayName("تاریخ اعلامیه فروش")]
        public int? Asd
        {
            get => asd;
            set
            {
                if (asd != value)
                {
                    asd = value;
                    OnPropertyChanged(nameof(Asd));
                }
            }
        }

        //143
        public string _in;
        /// <summary>
        /// The backing field is _in because in is a C# keyword.
        /// </summary>
        [Helper.TgDisplayName("شناسه يكتاي بيمه نامه")]
        public string In
        {
            get => _in;
            set
            {
                if (_in != value)
                {
                    _in = value;
                    OnPropertyChanged(nameof(In));
                }
            }
        }

        //144
        public string an;
        [Helper.TgDisplayName("شناسه يكتاي الحاقيه")]
        public string An
        {
            get => an;
            set
            {
                if (an != value)
                {
                    an = value;
                    OnPropertyChanged(nameof(An));
                }
            }
        }

        //145
        public int? insr;
        [Helper.TgDisplayName("قاعده ارسال صورتحساب")]
        public int? Insr
        {
            get => insr;
            set
            {
                if (insr != value)
                {
                    insr = value;
                    OnPropertyChanged(nameof(Insr));
                }
            }
        }

        //146
        public string nti1;
        [Helper.TgDisplayName("يادداشت 1")]
        public string Nti1
        {
            get => nti1;
            set
            {
                if (nti1 != value)
                {
                    nti1 = value;
                    OnPropertyChanged(nameof(Nti1));
                }
            }
        }

        //147
        public string nti2;
        [Helper.TgDisplayName("يادداشت 2")]
        public string Nti2
        {
            get => nti2;
            set
            {
                if (nti2 != value)
                {
                    nti2 = value;
                    OnPropertyChanged(nameof(Nti2));
                }
            }
        }
        #endregion



        #region Furthermore Properties



        /// <summary>
        /// Setting a name here also resolves the numeric code that is actually stored.
        /// </summary>
        private string intyName;//نوع صورتحساب
        [Helper.TgDisplayName("نوع صورتحساب")]
        public string IntyName
        {
            get { return intyName; }
            set
            {
                if (intyName != value)
                {
                    intyName = value;
                    OnPropertyChanged(nameof(IntyName));
                    // The first entry with an exactly equal Name wins, so duplicate names resolve
                    // to the earlier code. A null or unmatched name leaves item null and clears
                    // Inty.
                    var item = UtilityConstant.GetInty().FirstOrDefault(x => x.Name == intyName);
                    Inty = item?.Code;
                }

            }
        }

        /// <summary>
        /// The candidate list comes from UtilityConstant.UpdateInpComboBoxItems(Inty), so Inty or
        /// IntyName must already hold the intended value before this is set.
        /// </summary>
        private string inpName;//الگو صورتحساب
        [Helper.TgDisplayName("الگو صورتحساب")]
        public string InpName
        {
            get { return inpName; }
            set
            {
                if (inpName != value)
                {
                    inpName = value;
                    OnPropertyChanged(nameof(InpName));
                    // With a stale or null Inty, the same name can match a different entry or none
                    // at all, which sets Inp to null.
                    var item = UtilityConstant.UpdateInpComboBoxItems(Inty).FirstOrDefault(x => x.Name == inpName);
                    Inp = item?.Code;
                }

            }
        }

        /// <summary>
        /// Same lookup pattern as IntyName, against UtilityConstant.GetIns(). No match gives a null
        /// Ins.
        /// </summary>
        private string insName;//موضوع صورتحساب
        [Helper.TgDisplayName("موضوع صورتحساب")]
        public string InsName
        {
            get { return insName; }
            set
            {
                if (insName != value)
                {
                    insName = value;
                    OnPropertyChanged(nameof(InsName));
                    var item = UtilityConstant.GetIns().FirstOrDefault(x => x.Name == insName);
                    Ins = item?.Code;
                }

            }
        }
        /// <summary>
        /// Same lookup pattern, against UtilityConstant.GetTob(). It stores the matching code in
        /// Tob, or null.
        /// </summary>
        private string tobName;//شرح نوع شخص خریدار
        [Helper.TgDisplayName("نوع شخص خریدار")]
        public string TobName
        {
            get { return tobName; }
            set
            {
                if (tobName != value)
                {
                    tobName = value;
                    OnPropertyChanged(nameof(TobName));
                    var item = UtilityConstant.GetTob().FirstOrDefault(x => x.Name == tobName);
                    Tob = item?.Code;
                }

            }
        }
        /// <summary>
        /// Same lookup pattern, against UtilityConstant.GetSetm(), and it writes Setm.
        /// </summary>
        private string setmName;

        [Helper.TgDisplayName("روش تسویه")]
        public string SetmName
        {
            get { return setmName; }
            set
            {
                if (setmName != value)
                {
                    setmName = value;
                    OnPropertyChanged(nameof(SetmName));
                    var item = UtilityConstant.GetSetm().FirstOrDefault(x => x.Name == setmName);
                    Setm = item?.Code;
                }
            }
        }
        /// <summary>
        /// Same lookup pattern, against UtilityConstant.GetFt(), and it writes Ft.
        /// </summary>
        private string ftName;

        [Helper.TgDisplayName("نوع پرواز")]
        public string FtName
        {
            get { return ftName; }
            set
            {
                if (ftName != value)
                {
                    ftName = value;
                    OnPropertyChanged(nameof(FtName));
                    var item = UtilityConstant.GetFt().FirstOrDefault(x => x.Name == ftName);
                    Ft = item?.Code;
                }
            }
        }

        /// <summary>
        /// Kept independently of ArsalDate. Neither setter converts into the other, so callers must
        /// keep the pair consistent themselves.
        /// </summary>
        private long? arsalDateUnix;

        [Helper.TgDisplayName("تاریخ و زمان ارسال به کارپوشه یونیکس")]
        public long? ArsalDateUnix
        {
            get { return arsalDateUnix; }
            set
            {
                if (arsalDateUnix != value)
                {
                    arsalDateUnix = value;
                    OnPropertyChanged(nameof(ArsalDateUnix));
                }
            }
        }


        /// <summary>
        /// A free-form string with no parsing here, unlike the Indatim_1-style fields that feed
        /// Unix values.
        /// </summary>
        private string arsalDate;
        [Helper.TgDisplayName("تاریخ و زمان ارسال به کارپوشه")]
        public string ArsalDate
        {
            get { return arsalDate; }
            set
            {
                if (arsalDate != value)
                {
                    arsalDate = value;
                    OnPropertyChanged(nameof(ArsalDate));
                }
            }
        }

        /// <summary>
        /// Stored as given. This and the following result and status strings have no side effects
        /// beyond their own notification.
        /// </summary>
        private string referenceNumber;
        [Helper.TgDisplayName("رفرنس نامبر")]
        public string ReferenceNumber
        {
            get { return referenceNumber; }
            set
            {
                if (referenceNumber != value)
                {
                    referenceNumber = value;
                    OnPropertyChanged(nameof(ReferenceNumber));
                }
            }
        }
        /// <summary>
        /// Carries no display-name attribute, unlike most properties here.
        /// </summary>
        private string uid;
        public string Uid
        {
            get { return uid; }
            set
            {
                if (uid != value)
                {
                    uid = value;
                    OnPropertyChanged(nameof(Uid));
                }
            }
        }


        private string sendResult;
        [Helper.TgDisplayName("نتیجه ارسال")]
        public string SendResult
        {
            get { return sendResult; }
            set
            {
                if (sendResult != value)
                {
                    sendResult = value;
                    OnPropertyChanged(nameof(SendResult));
                }
            }
        }
        private string sendStatus;
        [Helper.TgDisplayName("وضعیت ارسال")]
        public string SendStatus
        {
            get { return sendStatus; }
            set
            {
                if (sendStatus != value)
                {
                    sendStatus = value;
                    OnPropertyChanged(nameof(SendStatus));
                }
            }
        }
        private string statusInMoaddyan;
        [Helper.TgDisplayName("وضعیت صورتحساب در کارپوشه")]
        public string StatusInMoaddyan
        {
            get { return statusInMoaddyan; }
            set
            {
                if (statusInMoaddyan != value)
                {
                    statusInMoaddyan = value;
                    OnPropertyChanged(nameof(StatusInMoaddyan));
                }
            }
        }


        /// <summary>
        /// The numeric serial. Setting it rewrites Inno as hex and then reruns CalculateTaxid,
        /// which also uses this value as the serial passed to the tax-id generator.
        /// </summary>
        private long? innoDecimal;
        [Helper.TgDisplayName("سریال صورتحساب داخلی حافظه مالیاتی")]
        public long? InnoDecimal
        {
            get => innoDecimal;
            set
            {
                if (innoDecimal != value)
                {
                    innoDecimal = value;
                    OnPropertyChanged(nameof(InnoDecimal));
                    // Formats the value as uppercase hex and left-pads it with zeros to 10
                    // characters. For example, 255 becomes "FF" and then "00000000FF". A null
                    // value formats as an empty string, giving ten zeros. Padding never truncates,
                    // so values above FFFFFFFFFF, or negative ones (16 hex digits), come out
                    // longer than 10 characters.
                    Inno = $"{innoDecimal:X}".PadLeft(10, '0');
                    // Runs after Inno is updated. With any other input still missing it returns
                    // without touching Taxid or Indatim.
                    CalculateTaxid();
                }
            }
        }

        /// <summary>
        /// The date string is read by position: characters 0–3 are the year, 5–6 the month and 8–9
        /// the day. So "1402/05/10" works, and the separator characters themselves are never
        /// checked.
        /// </summary>
        public string indatim_1;
        [Helper.TgDisplayName("تاریخ صدور صورتحساب")]
        public string Indatim_1
        {
            get
            {
                return indatim_1;
            }
            set
            {
                if (indatim_1 != value)
                {
                    indatim_1 = value;
                    OnPropertyChanged(nameof(Indatim_1));
                    // Each change triggers a full recalculation, so an incomplete date can raise
                    // the error message box when the other inputs are already present.
                    CalculateTaxid();
                }
            }
        }
        /// <summary>
        /// Read by position as hours at 0–1 and minutes at 3–4, as in "14:30". Seconds are always
        /// set to 1 by the converters.
        /// </summary>
        public string indatim_2;
        [Helper.TgDisplayName("زمان صدور صورتحساب")]
        public string Indatim_2
        {
            get
            {
                return indatim_2;
            }
            set
            {
                if (indatim_2 != value)
                {
                    indatim_2 = value;
                    OnPropertyChanged(nameof(Indatim_2));
                    CalculateTaxid();
                }
            }
        }

        /// <summary>
        /// Uses the same positional date format as Indatim_1. Together with Indati2m_2 it feeds
        /// MakeIndati2m rather than CalculateTaxid.
        /// </summary>
        public string indati2m_1;
        [Helper.TgDisplayName("تاریخ ثبت صورتحساب")]
        public string Indati2m_1
        {
            get
            {
                return indati2m_1;
            }
            set
            {
                if (indati2m_1 != value)
                {
                    indati2m_1 = value;
                    OnPropertyChanged(nameof(Indati2m_1));
                    // Either half changing recomputes Indati2m, which turns null until both halves
                    // parse.
                    MakeIndati2m();
                }
            }
        }
        public string indati2m_2;
        [Helper.TgDisplayName("زمان ثبت صورتحساب")]
        public string Indati2m_2
        {
            get
            {
                return indati2m_2;
            }
            set
            {
                if (indati2m_2 != value)
                {
                    indati2m_2 = value;
                    OnPropertyChanged(nameof(Indati2m_2));
                    MakeIndati2m();
                }
            }
        }

        /// <summary>
        /// Uses the same positional date format. It has no time partner; MakeCdcd supplies a fixed
        /// "00:01".
        /// </summary>
        public string cdcd_1;
        [Helper.TgDisplayName("تاریخ کوتاژ اظهارنامه گمرکی")]
        public string Cdcd_1
        {
            get
            {
                return cdcd_1;
            }
            set
            {
                if (cdcd_1 != value)
                {
                    cdcd_1 = value;
                    OnPropertyChanged(nameof(Cdcd_1));
                    MakeCdcd();
                }
            }
        }


        /// <summary>
        /// Together with Pdt_2 it feeds MakePdt. Pdt itself is an auto-property and raises no
        /// change notification, so only these two string properties notify.
        /// </summary>
        public string pdt_1;
        [Helper.TgDisplayName("تاریخ پرداخت")]
        public string Pdt_1
        {
            get
            {
                return pdt_1;
            }
            set
            {
                if (pdt_1 != value)
                {
                    pdt_1 = value;
                    OnPropertyChanged(nameof(Pdt_1));
                    MakePdt();
                }
            }
        }


        public string pdt_2;
        [Helper.TgDisplayName("زمان پرداخت")]
        public string Pdt_2
        {
            get
            {
                return pdt_2;
            }
            set
            {
                if (pdt_2 != value)
                {
                    pdt_2 = value;
                    OnPropertyChanged(nameof(Pdt_2));
                    MakePdt();
                }
            }
        }

        /// <summary>
        /// The third input CalculateTaxid requires. It is passed as the first argument to
        /// Services.TgGenerateTaxId.
        /// </summary>
        private string _CLIENT_ID;
        [Helper.TgDisplayName("شناسه یکتا حافظه مالیاتی")]
        public string CLIENT_ID
        {
            get => _CLIENT_ID;
            set
            {
                if (_CLIENT_ID != value)
                {
                    _CLIENT_ID = value;
                    OnPropertyChanged(nameof(CLIENT_ID));
                    CalculateTaxid();
                }
            }
        }

        /// <summary>
        /// Stored as given. Nothing here derives it from Tinb or Tins.
        /// </summary>
        private string tinbName;
        [Helper.TgDisplayName("اطلاعات خریدار بعد از استعلام")]
        public string TinbName
        {
            get => tinbName;
            set
            {
                if (tinbName != value)
                {
                    tinbName = value;
                    OnPropertyChanged(nameof(TinbName));
                }
            }
        }
        /// <summary>
        /// Unlike most properties, this setter and CreateForm's raise PropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        private bool? _isSelected = false;
        public bool? IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private int? _createForm;
        public int? CreateForm
        {
            get => _createForm;
            set
            {
                _createForm = value;
                OnPropertyChanged(nameof(CreateForm));
            }
        }

        /// <summary>
        /// Maps a non-positive result from the converter to null, so both missing input and
        /// unparsable input clear Indati2m instead of leaving an old value.
        /// </summary>
        private void MakeIndati2m()
        {
            // Returns milliseconds of the local time built from the two strings, or 0 when either
            // is empty or fails to parse.
            var unixTimeMs = makeUnixTimeMillisecondsFromShamsi(Indati2m_1, Indati2m_2);
            if (unixTimeMs > 0)
            {
                Indati2m = unixTimeMs;
                return;
            }
            else
            {
                Indati2m = null;
                return;
            }
        }

        /// <summary>
        /// Fills Cdcd with whole local days between 1970-01-01 and the Cdcd_1 date. For example,
        /// "1402/05/10" becomes 2023-08-01 00:01:01, whose date is 19570 days after the epoch.
        /// </summary>
        private void MakeCdcd()
        {
            // An empty Cdcd_1 sets null here, but the steps below still run. The helper returns 0
            // for empty input, giving a day count of 0 or -1 depending on the zone, so Cdcd ends
            // up null either way.
            if (string.IsNullOrEmpty(Cdcd_1)) Cdcd = null;

            // The day count is taken from the local date, so a zone ahead of UTC does not move it
            // back a day.
            var days = (DateTimeOffset.FromUnixTimeSeconds(makeUnixTimeFromShamsi(Cdcd_1, "00:01")).LocalDateTime.Date - DateTime.UnixEpoch).Days;
            // Cleared first so that any non-positive day count, from bad input or a date before
            // 1970-01-02, leaves Cdcd null rather than stale.
            Cdcd = null;
            if (days > 0)
            {
                Cdcd = days;
            }
        }
        /// <summary>
        /// Rebuilds Pdt from Pdt_1 and Pdt_2 whenever either changes, clearing it when they are
        /// missing or unparsable.
        /// </summary>
        private void MakePdt()
        {
            // Pdt is a Unix timestamp in milliseconds, like Indatim; the helper returns seconds.
            var unixTimeMs = makeUnixTimeFromShamsi(Pdt_1, Pdt_2) * 1000;
            // Multiplying by 1000 keeps 0 at 0, so the failure value still lands in the null
            // branch. Precision below one second is already lost, and every result ends in 1000
            // because the converter fixes seconds at 1.
            if (unixTimeMs > 0)
            {
                Pdt = unixTimeMs;
                return;
            }
            else
            {
                Pdt = null;
                return;
            }
        }

        /// <summary>
        /// Sets Indatim and Taxid from the issue date and time, CLIENT_ID and InnoDecimal. When any
        /// of these is missing it does nothing, and the previous Taxid and Indatim stay as they
        /// were.
        /// </summary>
        public void CalculateTaxid()
        {
            // All three strings must be non-empty. An empty string skips the calculation exactly
            // like null.
            if (!string.IsNullOrEmpty(Indatim_1) && !string.IsNullOrEmpty(Indatim_2) && !string.IsNullOrEmpty(CLIENT_ID))
            {
                // Once HasValue holds, a long's own ToString always parses back, so this adds no
                // condition. Serial is not used afterwards.
                if (InnoDecimal.HasValue && long.TryParse(InnoDecimal.ToString(), out long Serial))
                {
                    try
                    {
                        // Substring throws when the string is shorter than the positions read.
                        // That exception, like any failed int.Parse or an invalid Persian date,
                        // lands in the catch below.
                        var yy = Indatim_1.Substring(0, 4);
                        var mm = Indatim_1.Substring(5, 2);
                        var dd = Indatim_1.Substring(8, 2);

                        var tt1 = Indatim_2.Substring(0, 2);
                        var tt2 = Indatim_2.Substring(3, 2);

                        var persianCalendar = new PersianCalendar();
                        // Builds the time from the Persian-calendar fields at seconds 1. The
                        // resulting DateTime stores the equivalent Gregorian instant, so
                        // "1402/05/10" with "14:30" becomes 2023-08-01 14:30:01.
                        DateTime invoiceDatetime = new DateTime(int.Parse(yy), int.Parse(mm), int.Parse(dd), int.Parse(tt1), int.Parse(tt2), 1, persianCalendar);

                        // DateTime.Year, Month and Day always report Gregorian values, so these
                        // three strings are the Gregorian date of the value just built.
                        var y = invoiceDatetime.Year.ToString();
                        var m = invoiceDatetime.Month.ToString();
                        var d = invoiceDatetime.Day.ToString();

                        var gregorianCalendar = new GregorianCalendar();

                        // Reassembles the same Gregorian date with the parsed hour, minute and
                        // seconds 1. For the example above it is again 2023-08-01 14:30:01, with
                        // an unspecified kind.
                        var miladiInvoiceDateTime = new DateTime(int.Parse(y), int.Parse(m), int.Parse(d), int.Parse(tt1), int.Parse(tt2), 1, gregorianCalendar);

                        // InnoDecimal is known to have a value here, so tg is the serial itself.
                        // The ?? 1 fallback cannot apply.
                        long tg = (InnoDecimal ?? 1);
                        // A serial of exactly 1 generates the tax id without the buyer check.
                        // Every other serial goes through BuyersInfo.CheckBuyerCompany first.
                        if (tg == 1)
                        {
                            tg = 1;
                            Taxid = Services.TgGenerateTaxId(CLIENT_ID, tg, miladiInvoiceDateTime);
                            // DateTimeOffset takes the local machine offset for an
                            // unspecified-kind value, so Indatim is the local time in Unix
                            // milliseconds.
                            Indatim = new DateTimeOffset(miladiInvoiceDateTime).ToUnixTimeMilliseconds();
                        }
                        else
                        {
                            Indatim = new DateTimeOffset(miladiInvoiceDateTime).ToUnixTimeMilliseconds();
                            // Indatim is assigned before this call because the check receives it.
                            // The result decides whether a tax id is produced at all.
                            if (BuyersInfo.CheckBuyerCompany(Tins, Indatim))
                            {
                                Taxid = Services.TgGenerateTaxId(CLIENT_ID, tg, miladiInvoiceDateTime);
                            }
                            else
                            {
                                // Clearing Taxid here means a failed check never leaves the id
                                // from an earlier serial or date in place.
                                Taxid = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure Indatim gets the fixed placeholder 2000-01-01 01:01:01
                        // local time, while Taxid keeps whatever it held before.
                        GregorianCalendar gregorianCalendar = new GregorianCalendar();
                        Indatim = new DateTimeOffset(new DateTime(2000, 1, 1, 1, 1, 1, gregorianCalendar)).ToUnixTimeMilliseconds();
                        // The message box is modal and includes the full exception text. It
                        // appears once per failing call, for example each time an incomplete date
                        // reaches a trigger setter.
                        MessageBox.Show("خطا شماره مالیاتی صورتحساب به درستی تولید نشد!\n " +
                            "یا تاریخ و زمان و سریال صورتحساب به درستی وارد نشده، یا شرکت فروشنده در نرم افزار مشکل دارد\n\n" + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Converts the positional date and time strings to Unix seconds. It returns 0 when either
        /// string is empty or anything in the parse or conversion throws.
        /// </summary>
        private long makeUnixTimeFromShamsi(string date_yyyymmdd, string hhmm)
        {
            if (string.IsNullOrEmpty(date_yyyymmdd) || string.IsNullOrEmpty(hhmm))
            {
                return 0;
            }
            else
            {
                try
                {
                    var yy = date_yyyymmdd.Substring(0, 4);
                    var mm = date_yyyymmdd.Substring(5, 2);
                    var dd = date_yyyymmdd.Substring(8, 2);

                    var tt1 = hhmm.Substring(0, 2);
                    var tt2 = hhmm.Substring(3, 2);

                    var persianCalendar = new PersianCalendar();
                    // Built directly from the Persian-calendar fields with seconds fixed at 1.
                    // Unlike CalculateTaxid, it skips the Gregorian rebuild, which gives the same
                    // instant.
                    DateTime invoiceDatetime = new DateTime(int.Parse(yy), int.Parse(mm), int.Parse(dd), int.Parse(tt1), int.Parse(tt2), 1, persianCalendar);
                    var z = new DateTimeOffset(invoiceDatetime).ToUnixTimeMilliseconds();
                    // Integer division drops the milliseconds, which are zero here anyway. A time
                    // before 1970 yields a negative value, which callers treat like failure.
                    z = z / 1000;
                    return z;
                }
                catch
                {
                    // Swallows every exception and reports it only as 0, the same value used for
                    // empty input.
                    return 0;
                }
            }
        }

        /// <summary>
        /// This also expects a Shamsi date and converts it just like
        /// CalculateTaxid. It returns milliseconds, not the seconds returned by
        /// makeUnixTimeFromShamsi, or 0 on empty or bad input.
        /// </summary>
        private long makeUnixTimeMillisecondsFromShamsi(string date_yyyymmdd, string hhmm)
        {
            if (string.IsNullOrEmpty(date_yyyymmdd) || string.IsNullOrEmpty(hhmm))
            {
                return 0;
            }
            else
            {
                try
                {
                    var yy = date_yyyymmdd.Substring(0, 4);
                    var mm = date_yyyymmdd.Substring(5, 2);
                    var dd = date_yyyymmdd.Substring(8, 2);

                    var tt1 = hhmm.Substring(0, 2);
                    var tt2 = hhmm.Substring(3, 2);

                    var persianCalendar = new PersianCalendar();
                    // Any out-of-range month, day, hour or minute throws here and is turned into 0
                    // by the catch.
                    DateTime invoiceDatetime = new DateTime(int.Parse(yy), int.Parse(mm), int.Parse(dd), int.Parse(tt1), int.Parse(tt2), 1, persianCalendar);

                    var y = invoiceDatetime.Year.ToString();
                    var m = invoiceDatetime.Month.ToString();
                    var d = invoiceDatetime.Day.ToString();

                    var gregorianCalendar = new GregorianCalendar();

                    var miladiInvoiceDateTime = new DateTime(int.Parse(y), int.Parse(m), int.Parse(d), int.Parse(tt1), int.Parse(tt2), 1, gregorianCalendar);
                    // Because the kind is unspecified, the offset comes from the local zone,
                    // matching how Indatim is computed.
                    var z = new DateTimeOffset(miladiInvoiceDateTime).ToUnixTimeMilliseconds();
                    return z;
                }
                catch
                {
                    return 0;
                }
            }
        }



        #endregion



        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every caller in this class passes nameof explicitly. CallerMemberName only fills the
        /// name when the argument is omitted.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Lets code that changed the contents of Sg raise PropertyChanged for Sg without assigning
        /// a new collection, since the Sg setter notifies only on a different instance.
        /// </summary>
        public void NotifySgChanged()
        {
            OnPropertyChanged(nameof(Sg));
        }

        #endregion

    }
}
