/*
 * Represents one line of an invoice, tied to its parent through InvoiceId and Invoice, with
 * quantity, unit, price, currency, discount, tax, levy, fee and payment-share fields. Each
 * property carries a TgDisplayName caption and raises PropertyChanged only when its value changes,
 * except IsSelected, which notifies on every assignment. Setting MuName looks up the matching unit
 * and writes its code into Mu, so the two stay in step only when the name is the one being set.
 * Nothing here computes amounts: values such as Adis or Vam are stored exactly as given.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.CompilerServices;

using ZENTAVIO.Helper;
using ZENTAVIO.Utility;

namespace ZENTAVIO.BaseModels;
public class InvoiceItemModel : INotifyPropertyChanged
{
    /// <summary>
    /// The database generates the identity value on insert, so a new item holds zero until it is
    /// saved.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]

    public int InvoiceItemId { get; set; }
    /// <summary>
    /// Foreign key value of the parent invoice that Invoice refers to.
    /// </summary>
    public int InvoiceId { get; set; }

    public InvoiceModel Invoice { get; set; }

    // 1. شناسه کالا و خدمت
    private string sstid;
    /// <summary>
    /// TgDisplayName supplies the caption shown for this field; the caption text is independent of
    /// the property name.
    /// </summary>
    [TgDisplayName("شناسه کالا و خدمت")]
    public string Sstid
    {
        get => sstid;
        set { if (sstid != value) { sstid = value; OnPropertyChanged(nameof(Sstid)); } }
    }

    // 2. شرح کالا و خدمت
    private string sstt;
    [TgDisplayName("شرح کالا و خدمت")]
    public string Sstt
    {
        get => sstt;
        set { if (sstt != value) { sstt = value; OnPropertyChanged(nameof(Sstt)); } }
    }

    // 3. تعداد/مقدار
    private decimal? am;
    [TgDisplayName("تعداد/مقدار")]
    public decimal? Am
    {
        get => am;
        // Nullable comparison treats null and zero as different, so clearing a quantity of 0 to
        // null raises a change.
        set { if (am != value) { am = value; OnPropertyChanged(nameof(Am)); } }
    }

    // 4. واحد اندازه گیری(کد) 
    private string mu;
    [TgDisplayName("واحد اندازه گیری(کد)")]
    public string Mu
    {
        get => mu;
        // Mu can be set on its own; doing so does not update MuName.
        set { if (mu != value) { mu = value; OnPropertyChanged(nameof(Mu)); } }
    }

    // وزن خالص
    private decimal? nw;
    [TgDisplayName("وزن خالص")]
    public decimal? Nw
    {
        get => nw;
        set { if (nw != value) { nw = value; OnPropertyChanged(nameof(Nw)); } }
    }


    // 5. مبلغ واحد
    private decimal? fee;
    [TgDisplayName("مبلغ واحد")]
    public decimal? Fee
    {
        get => fee;
        set { if (fee != value) { fee = value; OnPropertyChanged(nameof(Fee)); } }
    }

    // 6. میزان ارز
    private decimal? cfee;
    [TgDisplayName("میزان ارز")]
    public decimal? Cfee
    {
        get => cfee;
        set { if (cfee != value) { cfee = value; OnPropertyChanged(nameof(Cfee)); } }
    }

    // 7. نوع ارز
    private string cut;
    [TgDisplayName("نوع ارز")]
    public string Cut
    {
        get => cut;
        set { if (cut != value) { cut = value; OnPropertyChanged(nameof(Cut)); } }
    }

    // 8. نرخ برابری ارز با ریال/ نرخ فروش ارز
    private decimal? exr;
    [TgDisplayName(" نرخ برابری ارز با ریال/ نرخ فروش ارز")]
    public decimal? Exr
    {
        get => exr;
        set { if (exr != value) { exr = value; OnPropertyChanged(nameof(Exr)); } }
    }

    // ارزش ریالی کالا
    private decimal? ssrv;
    [TgDisplayName("ارزش ریالی کالا")]
    public decimal? Ssrv
    {
        get => ssrv;
        set { if (ssrv != value) { ssrv = value; OnPropertyChanged(nameof(Ssrv)); } }
    }


    // ارزش ارزی کالا
    private decimal? sscv;
    [TgDisplayName("ارزش ارزی کالا")]
    public decimal? Sscv
    {
        get => sscv;
        set { if (sscv != value) { sscv = value; OnPropertyChanged(nameof(Sscv)); } }
    }

    // 9. مبلغ قبل از تخفیف 
    private decimal? prdis;
    [TgDisplayName("مبلغ قبل از تخفیف")]
    public decimal? Prdis
    {
        get => prdis;
        // Prdis, Dis and Adis are independent fields; changing one does not recompute the others.
        set { if (prdis != value) { prdis = value; OnPropertyChanged(nameof(Prdis)); } }
    }

    // 10. مبلغ تخفیف
    private decimal? dis;
    [TgDisplayName("مبلغ تخفیف")]
    public decimal? Dis
    {
        get => dis;
        set { if (dis != value) { dis = value; OnPropertyChanged(nameof(Dis)); } }
    }


    // 11. مبلغ بعد از تخفیف 
    private decimal? adis;
    [TgDisplayName("مبلغ بعد از تخفیف")]
    public decimal? Adis
    {
        get => adis;
        set { if (adis != value) { adis = value; OnPropertyChanged(nameof(Adis)); } }
    }

    // 12. نرخ مالیات بر ارزش افزوده 
    private decimal? vra;
    /// <summary>
    /// The rate is stored as given, and Vam is not derived from it in this class.
    /// </summary>
    [TgDisplayName("نرخ مالیات بر ارزش افزوده")]
    public decimal? Vra
    {
        get => vra;
        set { if (vra != value) { vra = value; OnPropertyChanged(nameof(Vra)); } }
    }

    // 13. مبلغ مالیات بر ارزش افزوده
    private decimal? vam;
    [TgDisplayName("مبلغ مالیات بر ارزش افزوده")]
    public decimal? Vam
    {
        get => vam;
        set { if (vam != value) { vam = value; OnPropertyChanged(nameof(Vam)); } }
    }

    // 14. موضوع سایر مالیات و عوارض 
    private string odt;
    [TgDisplayName("موضوع سایر مالیات و عوارض ")]
    public string Odt
    {
        get => odt;
        set { if (odt != value) { odt = value; OnPropertyChanged(nameof(Odt)); } }
    }

    // 15. نرخ سایر مالیات و عوارض 
    private decimal? odr;
    [TgDisplayName("نرخ سایر مالیات و عوارض")]
    public decimal? Odr
    {
        get => odr;
        set { if (odr != value) { odr = value; OnPropertyChanged(nameof(Odr)); } }
    }

    // 16. مبلغ سایر مالیات و عوارض  
    private decimal? odam;
    [TgDisplayName("مبلغ سایر مالیات و عوارض ")]
    public decimal? Odam
    {
        get => odam;
        set { if (odam != value) { odam = value; OnPropertyChanged(nameof(Odam)); } }
    }

    // 17. موضوع سایر وجوه قانونی
    private string olt;
    [TgDisplayName("موضوع سایر وجوه قانونی")]
    public string Olt
    {
        get => olt;
        set { if (olt != value) { olt = value; OnPropertyChanged(nameof(Olt)); } }
    }


    // 18. نرخ سایر وجوه قانونی
    private decimal? olr;
    [TgDisplayName("نرخ سایر وجوه قانونی")]
    public decimal? Olr
    {
        get => olr;
        set { if (olr != value) { olr = value; OnPropertyChanged(nameof(Olr)); } }
    }

    // 19. مبلغ سایر وجوه قانونی
    private decimal? olam;
    [TgDisplayName("مبلغ سایر وجوه قانونی")]
    public decimal? Olam
    {
        get => olam;
        set { if (olam != value) { olam = value; OnPropertyChanged(nameof(Olam)); } }
    }

    // 20. اجرت ساخت
    private decimal? consfee;
    [TgDisplayName("اجرت ساخت")]
    public decimal? Consfee
    {
        get => consfee;
        set { if (consfee != value) { consfee = value; OnPropertyChanged(nameof(Consfee)); } }
    }


    // 21. سود فروشنده
    private decimal? spro;
    [TgDisplayName("سود فروشنده")]
    public decimal? Spro
    {
        get => spro;
        set { if (spro != value) { spro = value; OnPropertyChanged(nameof(Spro)); } }
    }


    // 22. حق العمل
    private decimal? bros;
    [TgDisplayName("حق العمل")]
    public decimal? Bros
    {
        get => bros;
        set { if (bros != value) { bros = value; OnPropertyChanged(nameof(Bros)); } }
    }


    // 23. جمع کل اجرت، حق العمل و سود
    private decimal? tcpbs;
    [TgDisplayName("جمع کل اجرت، حق العمل و سود")]
    public decimal? Tcpbs
    {
        get => tcpbs;
        // Stored independently of Consfee, Spro and Bros; no sum is computed here even though the
        // caption describes a total.
        set { if (tcpbs != value) { tcpbs = value; OnPropertyChanged(nameof(Tcpbs)); } }
    }

    // 24. سهم نقدی از پرداخت
    private decimal? cop;
    [TgDisplayName("سهم نقدی از پرداخت")]
    public decimal? Cop
    {
        get => cop;
        set { if (cop != value) { cop = value; OnPropertyChanged(nameof(Cop)); } }
    }

    // 25. سهم مالیات بر ارزش افزوده از پرداخت
    private decimal? vop;
    [TgDisplayName("سهم مالیات بر ارزش افزوده از پرداخت")]
    public decimal? Vop
    {
        get => vop;
        set { if (vop != value) { vop = value; OnPropertyChanged(nameof(Vop)); } }
    }


    // 26. شماره قرارداد حق العمل کاری
    private string bsrn;
    [TgDisplayName("شماره قرارداد حق العمل کاری")]
    public string Bsrn
    {
        get => bsrn;
        set { if (bsrn != value) { bsrn = value; OnPropertyChanged(nameof(Bsrn)); } }
    }

    // عیار
    private decimal? cui;
    [TgDisplayName("عیار")]
    public decimal? Cui
    {
        get => cui;
        set { if (cui != value) { cui = value; OnPropertyChanged(nameof(Cui)); } }
    }

    // نرخ خرید ارز
    public decimal? cpr; // 24 نرخ خرید ارز که توسط واردکننده خدمت به فروشنده پرداخت می شود 
    /// <summary>
    /// cpr is a public field, so writing it directly skips the Cpr notification; the same holds for
    /// sovat and vba.
    /// </summary>
    [TgDisplayName("نرخ خرید ارز")]
    public decimal? Cpr
    {
        get => cpr;
        set
        {
            if (cpr != value)
            {
                cpr = value;
                OnPropertyChanged(nameof(Cpr));
            }
        }
    }

    // ماخذ مالیات بر ارزش افزوده
    public long? sovat; //  ماخذ مالیات بر ارزش افزوده
    /// <summary>
    /// Unlike the other amounts, Sovat and Vba hold whole numbers as long?, so a decimal needs an
    /// explicit conversion before it can be assigned.
    /// </summary>
    [TgDisplayName("ماخذ مالیات بر ارزش افزوده")]
    public long? Sovat
    {
        get => sovat;
        set
        {
            if (sovat != value)
            {
                sovat = value;
                OnPropertyChanged(nameof(Sovat));
            }
        }
    }
    // مبلغ پايه مالیات بر ارزش افزوده
    public long? vba; // مبلغ پايه مالیات بر ارزش افزوده 
    [TgDisplayName("مبلغ پايه ماليات بر ارزش افزوده")]
    public long? Vba
    {
        get => vba;
        set
        {
            if (vba != value)
            {
                vba = value;
                OnPropertyChanged(nameof(Vba));
            }
        }
    }
    // مبلغ کل کالا/ خدمت
    private decimal? tsstam;
    [TgDisplayName("مبلغ کل کالا/ خدمت")]
    public decimal? Tsstam { get => tsstam; set { if (tsstam != value) { tsstam = value; OnPropertyChanged(nameof(Tsstam)); } } }



    /// <summary>
    /// Holds the unit's display name, while the code that MuName derives from it is kept in mu.
    /// </summary>
    private string _muName;

    [TgDisplayName("واحد اندازه گیری")]
    public string MuName
    {
        get => _muName;
        set
        {
            if (_muName != value)
            {
                _muName = value;
                // MuName is announced before Mu is recomputed, so a handler reacting to MuName
                // still reads the previous Mu.
                OnPropertyChanged(nameof(MuName));
                // Picks the first unit whose Name equals the new MuName exactly, skipping entries
                // with a null Name. For example, if the list holds a unit named X with code "5",
                // setting MuName to X sets Mu to "5"; a name not in the list, or null, sets Mu to
                // null and raises a Mu change if Mu previously had a value.
                var u = UtilityConstant.GetUnits().FirstOrDefault(x => x.Name != null && x.Name == MuName);
                Mu = u?.Code;
            }
        }
    }





    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        // There is no equality check here, so every assignment raises PropertyChanged even when
        // the value is unchanged; the parameterless call relies on CallerMemberName to supply
        // IsSelected.
        set { _isSelected = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Shallow copy: the clone keeps the same Invoice reference and InvoiceItemId, and shares the
    /// handlers subscribed to PropertyChanged at the time of cloning.
    /// </summary>
    public InvoiceItemModel Clone() => (InvoiceItemModel)MemberwiseClone();

    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
