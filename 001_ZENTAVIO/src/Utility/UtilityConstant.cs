/*
 * Holds application-wide static state and option lists for invoice forms. This covers the window
 * that owns dialogs, the default company, API base URLs, Persian status labels, and per-pattern
 * column-visibility dictionaries. Each Get method builds a new ObservableCollection of name and
 * code pairs on every call, so a caller can bind or change its copy without touching anyone
 * else's. UpdateInpComboBoxItems makes the pattern choices depend on the selected Inty code. Two
 * of the visibility dictionaries are replaced wholesale by tableOfVisibility when it reads its
 * JSON files.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Utility
{
    public static class UtilityConstant
    {
        /// <summary>
        /// Passed as the owner of every error dialog tableOfVisibility shows; as a static field
        /// with no initializer it is null until some code assigns it.
        /// </summary>
        public static Window ParentWindow;
        /// <summary>
        /// Starts null, so readers must check it before use.
        /// </summary>
        public static CompanyModel DefultCompany = null;
        /// <summary>
        /// The sandbox URL and the first production URL end in req/api/ with a trailing slash.
        /// OrginalNewBaseUrl has a different path and no trailing slash, so appending a relative
        /// path to it needs its own separator.
        /// </summary>
        public static readonly string SandBoxBaseUrl = "https://sandboxrc.tax.gov.ir/req/api/";
        public static readonly string OrginalBaseUrl = "https://tp.tax.gov.ir/req/api/";
        public static readonly string OrginalNewBaseUrl = "https://tp.tax.gov.ir/requestsmanager";
        /// <summary>
        /// Not readonly and negative, so it can be changed at runtime and moves a date backwards
        /// when added to one.
        /// </summary>
        public static double MaxValidPastDay = -12;

        /// <summary>
        /// Status labels are Persian display text, except NOT_FOUND, which is ASCII; any comparison
        /// against them must match the exact string, including the Persian comma in
        /// InvoiceEditNotSended.
        /// </summary>
        public static readonly string InvoiceSended = "ارسال شده";
        public static readonly string InvoiceNotSended = "ارسال نشده";
        public static readonly string SUCCESS = "موفق";
        public static readonly string FAILED = "ناموفق";
        public static readonly string IN_PROGRESS = "در صف پردازش";
        public static readonly string NOT_FOUND = "NOT_FOUND";
        public static readonly string InvoiceEditNotSended = "ویرایش شد،ارسال نشده";
        // تعریف یک Dictionary برای نگهداری تنظیمات ستون‌های صورتحساب
        public static Dictionary<string, bool> InvoiceColumnVisibility = new Dictionary<string, bool>();
        /// <summary>
        /// Keyed by column name, with true meaning visible. The FroshPymankari and TalaJavaher
        /// dictionaries are reassigned to new instances by tableOfVisibility's read methods, so a
        /// reference cached earlier keeps the old contents. The others start empty and are only
        /// filled by code outside this class.
        /// </summary>
        public static Dictionary<string , bool> InvoiceItemFroshPymankariColumnVisibility = new Dictionary<string , bool>();
        public static Dictionary<string , bool> InvoiceItemTalaJavaherColumnVisibility = new Dictionary<string , bool>();
        public static Dictionary<string, bool> InvoiceItemSaderatColumnVisibility = new Dictionary<string, bool>();
        public static Dictionary<string, bool> InvoiceItemGhobozKadamatiColumnVisibility = new Dictionary<string, bool>();
        public static Dictionary<string, bool> InvoiceItemBelitHavapymaColumnVisibility = new Dictionary<string, bool>();
        public static Dictionary<string, bool> InvoiceItemBarnamehColumnVisibility = new Dictionary<string, bool>();
        public static Dictionary<string, bool> InvoiceItemArzColumnVisibility = new Dictionary<string, bool>();
        public static readonly int OtherSoftware = 0;
        

        /// <summary>
        /// Labels for the two Inty codes GetInty returns, 1 and 2.
        /// </summary>
        public static readonly string NoeAvval = "نوع اول";
        public static readonly string NoeDvvom = "نوع دوم";




        /// <summary>
        /// Each pattern label carries its number in the text, and that number equals the Code it is
        /// given in UpdateInpComboBoxItems.
        /// </summary>
        public static readonly string OlgoFrosh = "الگوی 1: فروش";
        public static readonly string FroshArzi = "الگوی 2: فروش ارز";
        public static readonly string TalaJavaher = "الگوی 3: صورتحساب طلا،جواهرو پلاتین";
        public static readonly string GhrardadPimankari = "الگوی 4: قرارداد پیمانکاری";
        public static readonly string GobozKadamati = "الگوی 5: قبوض خدماتی";
       
        public static readonly string BelitHavapima = "الگوی 6: بلیت هواپیما";
        public static readonly string Saderat = "الگوی 7: صادرات";
        public static readonly string Barnameh = "الگوی 8: بارنامه";

        /// <summary>
        /// A new two-item list on each call: code 1 for the first type, code 2 for the second.
        /// </summary>
        public static ObservableCollection<MyCombo> GetInty()
        {
            var inty = new ObservableCollection<MyCombo>
            {
                new MyCombo{Name= NoeAvval,Code =1},
                new MyCombo{Name= NoeDvvom,Code =2},

            };
            return inty;
        }
        /// <summary>
        /// Maps an Inty code to the patterns allowed for it. A null or unknown code gets an empty
        /// collection rather than null.
        /// </summary>
        public static ObservableCollection<MyCombo> UpdateInpComboBoxItems(int? _selectedInty)
        {
            switch (_selectedInty)
            {
                // Type 1 allows all eight patterns, codes 1 through 8 in order.
                case 1:
                    return new ObservableCollection<MyCombo> {
                        new MyCombo{Name= OlgoFrosh,Code =1 },
                        new MyCombo{Name= FroshArzi,Code =2 },
                        new MyCombo{Name= TalaJavaher,Code =3 },
                        new MyCombo{Name= GhrardadPimankari,Code =4 },

                        new MyCombo{Name= GobozKadamati,Code =5 },
                        new MyCombo{Name= BelitHavapima,Code =6 },
                        new MyCombo{Name= Saderat,Code =7},
                     new MyCombo{Name= Barnameh,Code =8}


                    };
                // Type 2 allows only patterns 1 and 3, so codes are not contiguous here: the list
                // is OlgoFrosh(1), TalaJavaher(3).
                case 2:
                    return new ObservableCollection<MyCombo> {
                        new MyCombo{Name= OlgoFrosh,Code =1 },
                        new MyCombo{Name= TalaJavaher,Code =3 }


                    };
                // Covers null and any code other than 1 or 2.
                default: return new ObservableCollection<MyCombo>();


            }

        }
        public static readonly string Asli = "اصلی";
        public static readonly string Aslahi = "اصلاحی";
        public static readonly string Abtalli = "ابطالی";
        public static readonly string BargashtAsFrosh = "برگشت از فروش";
        /// <summary>
        /// Four Ins options with codes 1 to 4, in the order the labels are declared above.
        /// </summary>
        public static ObservableCollection<MyCombo> GetIns()
        {
            var ins = new ObservableCollection<MyCombo>
            {
                new MyCombo{Name= Asli,Code =1},
                new MyCombo{Name= Aslahi,Code =2},
                new MyCombo{Name= Abtalli,Code =3},
                  new MyCombo{Name= BargashtAsFrosh,Code =4},

            };
            return ins;
        }

        public static readonly string Haghighi = "حقیقی";
        public static readonly string Hoghogi = "حقوقی";
        public static readonly string MosharekatMadani = "مشارکت مدنی";
        public static readonly string AtbahGirIrani = "اتباع غیر ایرانی";
        /// <summary>
        /// Four Tob options with codes 1 to 4; the local is named inp but holds Tob choices.
        /// </summary>
        public static ObservableCollection<MyCombo> GetTob()
        {
            var inp = new ObservableCollection<MyCombo>
            {
                 new MyCombo{Name= Haghighi,Code =1},
                new MyCombo{Name= Hoghogi,Code =2},
                  new MyCombo{Name= MosharekatMadani,Code =3},
                new MyCombo{Name= AtbahGirIrani,Code =4},


            };

            return inp;
        }




        /// <summary>
        /// NaghdiNesieh is declared first but gets code 3 in GetSetm, after Naghdi (1) and Nesieh
        /// (2).
        /// </summary>
        public static readonly string NaghdiNesieh = "نقدی / نسیه";
        public static readonly string Naghdi = "نقدی";
        public static readonly string Nesieh = "نسیه";

        /// <summary>
        /// Codes follow list order, not declaration order: cash 1, credit 2, combined 3.
        /// </summary>
        public static ObservableCollection<MyCombo> GetSetm()
        {
            var setm = new ObservableCollection<MyCombo>
            {

                 new MyCombo{Name= Naghdi,Code =1},
                new MyCombo{Name= Nesieh,Code =2 },
                  new MyCombo{Name= NaghdiNesieh,Code =3}
            };
            return setm;
        }
        public static readonly string ParvazDakheli = "پروازهای داخلی";
        public static readonly string ParvazKhareji = "پروازهای خارجی";
        /// <summary>
        /// Two Ft options: domestic flights code 1, foreign flights code 2.
        /// </summary>
        public static ObservableCollection<MyCombo> GetFt()
        {
            var setm = new ObservableCollection<MyCombo>
            {

                 new MyCombo{Name=ParvazDakheli  ,Code =1},
                new MyCombo{Name= ParvazKhareji,Code =2 }
            };
            return setm;
        }



        /// <summary>
        /// Units carry string codes. The first entry has an empty name and a null Code, so a blank
        /// choice sits at index 0. Entries are not sorted by code, and code "1619" appears on two
        /// entries, so a first-match lookup from code to name returns ست.
        /// </summary>
        public static ObservableCollection<Unit> GetUnits()
        {
            var Units = new ObservableCollection<Unit>
            {
new Unit {Name="",Code=null}
,              new Unit {Name="لنگه",Code="1611"}
,              new Unit {Name="عدل",Code="1612"}
,              new Unit {Name="جعبه",Code="1613"}
,              new Unit {Name="توپ",Code="1618"}
,              new Unit {Name="ست",Code="1619"}
,              new Unit {Name="دست",Code="1620"}
,              new Unit {Name="کارتن",Code="1624"}
,              new Unit {Name="عدد",Code="1627"}
,              new Unit {Name="بسته",Code="1628"}
,              new Unit {Name="پاکت",Code="1629"}
,              new Unit {Name="دستگاه",Code="1631"}
,              new Unit {Name="تخته",Code="1640"}
,              new Unit {Name="رول",Code="1641"}
,              new Unit {Name="طاقه",Code="1642"}
,              new Unit {Name="جفت",Code="1643"}
,              new Unit {Name="متر مربع",Code="1645"}
,              new Unit {Name="پالت",Code="1649"}
,              new Unit {Name="دوجین",Code="1661"}
,              new Unit {Name=")رینگ(حلقه",Code="1668"}
,              new Unit {Name="قراص",Code="1673"}
,              new Unit {Name="قراصه(bundle)",Code="1619"}
,              new Unit {Name="لیتر",Code="1637"}
,              new Unit {Name="ساشه",Code="1650"}
,              new Unit {Name="کپسول",Code="1683"}
,              new Unit {Name="بندیل",Code="1656"}
,              new Unit {Name=" )رول(حلقه",Code="1630"}
,              new Unit {Name="قالب",Code="163"}
,              new Unit {Name="شانه",Code="1660"}
,              new Unit {Name="متر مكعب",Code="1647"}
,              new Unit {Name="ثوب",Code="1689"}
,              new Unit {Name="نیم دوجین",Code="1690"}
,              new Unit {Name="قرقره",Code="1635"}
,              new Unit {Name="کیلوگرم",Code="164"}
,              new Unit {Name="بطری",Code="1638"}
,              new Unit {Name="برگ",Code="161"}
,              new Unit {Name="سطل",Code="1625"}
,              new Unit {Name="ورق",Code="1654"}
,              new Unit {Name="شاخه",Code="1646"}
,              new Unit {Name="قوطي",Code="1644"}
,              new Unit {Name="جلد",Code="1617"}
,              new Unit {Name="تیوب",Code="162"}
,              new Unit {Name="متر",Code="165"}
,              new Unit {Name="کلاف",Code="1610"}
,              new Unit {Name="کیسه",Code="1615"}
,              new Unit {Name="طغرا",Code="1680"}
,              new Unit {Name="بشكه",Code="1639"}
,              new Unit {Name="گالن",Code="1614"}
,              new Unit {Name="فاقد بسته بندی",Code="1687"}
,              new Unit {Name="کارتن(master case)",Code="1693"}
,              new Unit {Name="صفحه",Code="166"}
,              new Unit {Name="مخزن",Code="1666"}
,              new Unit {Name="تانكر",Code="1626"}
,              new Unit {Name="دبه",Code="1648"}
,              new Unit {Name="سبد",Code="1684"}
,              new Unit {Name="تن",Code="169"}
,              new Unit {Name="بانكه",Code="1651"}
,              new Unit {Name="سیلندر",Code="1633"}
,              new Unit {Name="فوت مربع",Code="1679"}
,              new Unit {Name="حلب",Code="168"}
,              new Unit {Name="شیت",Code="1665"}
,              new Unit {Name="چلیك",Code="1659"}
,              new Unit {Name="جام",Code="1636"}
,              new Unit {Name="گرم",Code="1622"}
,              new Unit {Name="نخ",Code="1616"}
,              new Unit {Name="شعله",Code="1652"}
,              new Unit {Name="قیراط",Code="1678"}
,              new Unit {Name="میلي لیتر",Code="16100"}
,              new Unit {Name="میلي متر",Code="16101"}
,              new Unit {Name="میلي گرم",Code="16102"}
,              new Unit {Name="ساعت",Code="16103"}
,              new Unit {Name="روز",Code="16104"}
,              new Unit {Name="تن کیلومتر",Code="16105"}
,              new Unit {Name="کیلووات ساعت",Code="1669"}
,              new Unit {Name="نفر",Code="1676"}
,              new Unit {Name="ثانیه",Code="16110"}
,              new Unit {Name="دقیقه",Code="16111"}
,              new Unit {Name="ماه",Code="16112"}
,              new Unit {Name="سال",Code="16113"}
,              new Unit {Name="قطعه",Code="16114"}
,              new Unit {Name="سانتي متر",Code="16115"}
,              new Unit {Name="سانتي متر مربع",Code="16116"}
,              new Unit {Name="فروند",Code="1632"}
,              new Unit {Name="واحد",Code="1653"}
,              new Unit {Name="لیوان",Code="16108"}
,              new Unit {Name="نوبت",Code="16117"}
,              new Unit {Name="مگا وات ساعت",Code="16118"}
,              new Unit {Name="گیگا بایت بر ثانیه",Code="16119"}
,              new Unit {Name="ویال",Code="1681"}
,              new Unit {Name="حلقه )دیسك(",Code="1667"}
,              new Unit {Name="نسخه )جلد(",Code="16120"}
,              new Unit {Name="نفر- ساعت",Code="16121"}
,              new Unit {Name="کیلومتر",Code="16122"}
,              new Unit {Name="آمپر",Code="16125"}
,              new Unit {Name="میلي آمپر",Code="16126"}
,              new Unit {Name="مثقال",Code="16127"}
,              new Unit {Name="سیر",Code="16128"}
,              new Unit {Name="دفعه(time)",Code="16129"}
,              new Unit {Name="مگا یونیت",Code="16130"}
,              new Unit {Name="کادر",Code="16131"}
,              new Unit {Name="پرس",Code="16132"}
,              new Unit {Name="بلوک",Code="16133"}

            };

            // A new collection per call, so edits by one form don't leak into another.
            return Units;
        }




    }

}
