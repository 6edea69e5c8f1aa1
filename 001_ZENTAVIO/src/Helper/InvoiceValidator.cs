/*
 * Validates the fields of an invoice and its line items. Each method takes one raw value and
 * returns null when the value is acceptable, or a Persian message for the first rule the value
 * breaks. Inside each method the checks run in a fixed order, usually presence, then parsing or
 * character class, then sign or range, then digit counts, so at most one message comes back per
 * field. The isNeed and IsMandatory flags make a field optional, so a blank or null value then
 * passes. Only the serial-number check reaches outside the class, querying an invoice repository
 * to keep serials unique per client.
 */
using System;
using System.Linq;
using ZENTAVIO.Database;

namespace ZENTAVIO.Helper
{
    /// <summary>
    /// The class holds no per-call state, and its one field is never written after initialization.
    /// One instance can therefore check any number of invoices, and its methods can be called in
    /// any order. A caller collects the returned strings and treats null as a pass.
    /// </summary>
    public class InvoiceValidator
    {
        /// <summary>
        /// Guidance text appended only to the message ValidateTinb returns for a required but blank
        /// buyer economic number. No other method reads this field.
        /// </summary>
        private string tinbEmptyHint = ". اگر نوع شخص خریدار حقیقی و یا اتباع غیر ایرانی باشد، می توانیدیا شماره اقتصادی خریدار  یا  شماره ملی /کد فراگیر اتباع غیر ایرانی خریدار به همراه کد پستی خریدار را پر کنید";

        /// <summary>
        /// This method only checks presence. Null or empty fails, but a whitespace-only name
        /// passes, because IsNullOrEmpty does not treat spaces as empty, unlike the
        /// IsNullOrWhiteSpace checks used elsewhere.
        /// </summary>
        public string ValidateIntyName(string IntyName)
        {
            if (string.IsNullOrEmpty(IntyName))
            {
                return "نوع صورتحساب نمی تواند خالی باشد";
            }
            return null;
        }
        /// <summary>
        /// Serial number rules: required, at most 12 characters, must parse as a long, and must be
        /// unique per client. When an invoice is loaded for editing, the invoice with invoiceId is
        /// left out of the uniqueness query, so its own stored serial does not count as a
        /// duplicate.
        /// </summary>
        public string ValidateInnoDecimal(string innoDecimal, IInvoiceRepository invoiceRepository, string clientId, bool isLoadToEdit, int invoiceId)
        {
            // TryParse assigns this value below. The repository query reads it only on the branch
            // where parsing succeeded, so it is never used unset.
            long innoDecimalValue;
            // The length cap is checked before parsing, so a 13-digit string is reported as too
            // long rather than as non-numeric. Because of this order, the numeric text that
            // reaches long.TryParse has at most 12 characters.
            if (string.IsNullOrEmpty(innoDecimal))
            {
                return "سریال صورتحساب نمی تواند خالی باشد";
            }
            else if (innoDecimal.Length > 12)
            {
                return "حداکثر 12 رقم می تواند باشد";
            }
            else if (!long.TryParse(innoDecimal, out innoDecimalValue))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else
            {
                // When isLoadToEdit is false, the !isLoadToEdit term is true, so invoiceId plays
                // no part and every invoice of this client is compared. Example: editing invoice 7
                // with serial 100 skips invoice 7 itself, but another invoice of the same client
                // with serial 100 still returns the duplicate message. Invoices with a different
                // CLIENT_ID never conflict, whatever their serial.
                if (invoiceRepository.FindByCondition(c => c.InnoDecimal == innoDecimalValue && c.CLIENT_ID == clientId && (!isLoadToEdit || c.InvoiceId != invoiceId)).Any())
                {
                    return "این عدد قبلا در صورتجساب دیگری استفاده شده است";
                }
            }
            // Reached only when the serial is present, short enough, parsed as a long, and no
            // matching invoice was found for the client.
            return null;
        }
        /// <summary>
        /// A value that is blank or only whitespace fails only when IsMandatory is true. Otherwise
        /// the method returns null at once and runs no other check.
        /// </summary>
        public string ValidateIrtaxid(string _Irtaxid, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(_Irtaxid))
            {
                if (IsMandatory)
                    return "شماره منحصر به فرد مالیاتی صورتحساب مرجع در صورتحساب ارسالی با موضوع اصلاحی، ابطالی و یا برگشت از فروش نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!ValidationFun.IsEnglishLetterNumber(_Irtaxid))
            {
                return "فقط باید از اعداد و حروف انگلیسی استفاده شود";
            }
            else if (_Irtaxid.Length != 22)
            {
                // The length must be exactly 22, so shorter and longer values both land here.
                // Example: a 21-character value that passes the character check returns this
                // message.
                return "فقط 22 حرف و عدد می تواند باشد";
            }
            return null;
        }
        /// <summary>
        /// This method only checks presence. With isNeed false it always returns null, because any
        /// non-empty value also passes the single check.
        /// </summary>
        public string ValidateInpName(string InpName, bool isNeed = true)
        {
            if (string.IsNullOrEmpty(InpName))
            {
                if (isNeed)
                    return "الگوی صورتحساب نمی تواند خالی باشد";
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// Same shape as ValidateInpName: null or empty fails only when isNeed is true, and any
        /// other value passes without further checks.
        /// </summary>
        public string ValidateInsName(string InsName, bool isNeed = true)
        {
            if (string.IsNullOrEmpty(InsName))
            {
                if (isNeed)
                    return "موضوع صورتحساب نمی تواند خالی باشد";
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// The seller number is always required, because this method has no flag to make it
        /// optional. decimal.TryParse tests that the text is numeric, and then the raw string
        /// length must be exactly 11 or 14, so 12 or 13 characters fail.
        /// </summary>
        public string ValidateTins(string tins)
        {
            if (string.IsNullOrWhiteSpace(tins))
            {
                return "شماره اقتصادی فروشنده نمی تواند خالی باشد";
            }
            else if (!decimal.TryParse(tins, out _))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (tins.Length != 11 && tins.Length != 14)
            {
                return "تعداد ارقام باید یا 11 یا 14 باشد";
            }
            return null;
        }
        /// <summary>
        /// This method only checks presence. It uses IsNullOrEmpty, so a whitespace-only buyer type
        /// passes, and with isNeed false every value passes.
        /// </summary>
        public string ValidateTobName(string tobName, bool isNeed = true)
        {
            if (string.IsNullOrEmpty(tobName))
            {
                if (isNeed)
                    return "نوع شخص خریدار  نمی تواند خالی باشد";
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// A blank value is accepted only when IsMandatory is false. A non-blank value must pass
        /// ValidationFun.IsNumber and have between 10 and 12 characters inclusive.
        /// </summary>
        public string ValidateBid(string bid, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(bid))
            {
                if (IsMandatory)
                    return "شناسه ملی/ شماره ملی/ شناسه مشارکت مدنی/ کد فراگیر اتباع غیرایرانی خریدار نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!ValidationFun.IsNumber(bid))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (bid.Length>12||bid.Length<10)
            {
                return "تعداد ارقام باید شماره ملی: 10، شناسه ملی: 11، شناسه مشارکت مدنی: 11، کد فراگیر اتباع غیرایرانی:12 باشد";
            }
            return null;
        }
        /// <summary>
        /// Buyer economic number follows the same 11-or-14 rule as the seller's. Only the empty
        /// case adds the guidance text from tinbEmptyHint.
        /// </summary>
        public string ValidateTinb(string tinb, bool isNeed = true)
        {
            // Whitespace-only counts as empty. With isNeed false a blank value passes, and a
            // non-blank value still goes through the numeric and length checks below.
            if (string.IsNullOrWhiteSpace(tinb))
            {
                if (isNeed)
                    return "شماره اقتصادی خریدار نمی تواند خالی باشد" + tinbEmptyHint;
                else
                    return null;
            }
            else if (tinb != null)
            {
                // Same two checks as ValidateTins, in the same order: the text must first parse as
                // a decimal, then its raw length must be 11 or 14.
                if (!decimal.TryParse(tinb, out _))
                {
                    return "فقط باید از اعداد استفاده شود";
                }
                else if (tinb.Length != 11 && tinb.Length != 14)
                {
                    return "تعداد ارقام باید یا 11 یا 14 باشد";
                }
            }
            return null;
        }
        /// <summary>
        /// A blank value always passes, and no flag makes this field required. A non-blank value
        /// must pass ValidationFun.IsNumber and be exactly 4 characters long.
        /// </summary>
        public string ValidateSbc(string sbc)
        {
            if (string.IsNullOrWhiteSpace(sbc))
            {
                return null;
            }
            else if (!ValidationFun.IsNumber(sbc))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (sbc.Length != 4)
            {
                return "باید 4 رقم  باشد";
            }
            return null;
        }


        /// <summary>
        /// Optional in the same way as ValidateSbc, but a non-blank value must be exactly 10
        /// characters. Example: 9 or 11 digits return the length message.
        /// </summary>
        public string ValidateBpc(string _Bpc)
        {
            if (string.IsNullOrWhiteSpace(_Bpc))
            {
                return null;
            }
            else if (!ValidationFun.IsNumber(_Bpc))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (_Bpc.Length != 10)
            {
                return "باید 10 رقم باشد";
            }
            return null;
        }
        /// <summary>
        /// Same rules as ValidateSbc: blank passes, and otherwise the value must be numeric and
        /// exactly 4 characters.
        /// </summary>
        public string ValidateBbc(string bbc)
        {
            if (string.IsNullOrWhiteSpace(bbc))
            {
                return null;
            }
            else if (!ValidationFun.IsNumber(bbc))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (bbc.Length != 4)
            {
                return "باید 4 رقم باشد";
            }
            return null;
        }
        /// <summary>
        /// Blank passes only when IsMandatory is false. A non-blank value must pass
        /// ValidationFun.IsNumber and has a maximum of 14 characters but no minimum, so a single
        /// digit passes.
        /// </summary>
        public string ValidateScln(string scln, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(scln))
            {
                if (IsMandatory)
                    return "شماره پروانه گمرکی نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!ValidationFun.IsNumber(scln))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (scln.Length > 14)
            {
                return "حداکثر 14 رقم می تواند باشد";
            }
            return null;
        }
        /// <summary>
        /// Same presence rule as ValidateScln, but the length must be exactly 5 rather than capped.
        /// </summary>
        public string ValidateScc(string scc, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(scc))
            {
                if (IsMandatory)
                    return "کد گمرک محل اظهار فروشنده نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!ValidationFun.IsNumber(scc))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (scc.Length != 5)
            {
                return "باید 5 رقم  باشد";
            }
            return null;
        }
        /// <summary>
        /// This check uses decimal.TryParse rather than ValidationFun.IsNumber for the numeric
        /// test. The raw length is then capped at 12 characters, with no minimum.
        /// </summary>
        public string ValidateCrn(string crn, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(crn))
            {
                if (isNeed)
                    return "شماره قرارداد پیمانکاری نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(crn, out _))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (crn.Length > 12)
            {
                return "حداکثر 12 رقم می تواند باشد";
            }
            return null;
        }
        /// <summary>
        /// Nullable amounts need no parsing: null is handled by isNeed, and any present value must
        /// be strictly positive. Zero therefore fails here, unlike in ValidateTdis and the other
        /// totals below, which accept zero.
        /// </summary>
        public string ValidateTprdis(decimal? tprdis, bool isNeed = true)
        {
            if (tprdis == null)
            {
                if (isNeed)
                    return "مجموع مبلغ قبل از کسر تخفیف نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tprdis <= 0)
            {
                return "مجموع مبلغ قبل از کسر تخفیف باید بزرگتر از صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// A zero discount total is valid, and only negative values fail. Example: 0 passes and -1
        /// returns the sign message.
        /// </summary>
        public string ValidateTdis(decimal? tdis, bool isNeed = true)
        {
            if (tdis == null)
            {
                if (isNeed)
                    return " مبلغ  مجموع تخفیفات نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tdis < 0)
            {
                return "مبلغ  مجموع تخفیفات باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// Same null and sign rule as ValidateTdis: null depends on isNeed, zero passes, and any
        /// negative value fails.
        /// </summary>
        public string ValidateTadis(decimal? tadis, bool isNeed = true)
        {
            if (tadis == null)
            {
                if (isNeed)
                    return " مجموع مبلغ پس از کسر تخفیف نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tadis < 0)
            {
                return "مجموع مبلغ پس از کسر تخفیف باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// The VAT total follows the same rule: zero or more, and null allowed only when isNeed is
        /// false.
        /// </summary>
        public string ValidateTvam(decimal? tvam, bool isNeed = true)
        {
            if (tvam == null)
            {
                if (isNeed)
                    return " مبلغ مجموع مالیات بر ارزش افزوده نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tvam < 0)
            {
                return "مبلغ مجموع مالیات بر ارزش افزوده باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// Same zero-or-more rule for the total of other taxes and levies.
        /// </summary>
        public string ValidateTodam(decimal? todam, bool isNeed = true)
        {
            if (todam == null)
            {
                if (isNeed)
                    return " مبلغ مجموع سایر مالیات، عوارض و وجوه قانونی نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (todam < 0)
            {
                return "مبلغ مجموع سایر مالیات، عوارض و وجوه قانونی باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// The invoice grand total may be zero but not negative. No comparison is made with the
        /// other totals, so each total is checked on its own.
        /// </summary>
        public string ValidateTbill(decimal? tbill, bool isNeed = true)
        {
            if (tbill == null)
            {
                if (isNeed)
                    return " مبلغ مجموع صورتحساب نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tbill < 0)
            {
                return "مبلغ مجموع صورتحساب باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// Unlike the other name checks, this one uses IsNullOrWhiteSpace, so a settlement method
        /// of only spaces counts as empty.
        /// </summary>
        public string ValidateSetmName(string setmName, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(setmName))
            {
                if (isNeed)
                    return "روش تسویه نمی تواند خالی باشد";
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// String amounts go through three stages: decimal.TryParse, a sign check, then digit
        /// counts taken by splitting the raw text on '.'. Zero passes the sign check because only
        /// result &lt; 0 fails.
        /// </summary>
        public string ValidateCapString(string capString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(capString))
            {
                if (isNeed)
                    return "مبلغ پرداختی نقدی نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(capString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                // strings[0] is the integer part, and strings[1], when present, is the fraction. A
                // fraction is allowed only if it is exactly "0". Example: "250" and "250.0" pass,
                // while "250.5" and "250.00" fail because their fraction text is not exactly "0".
                string[] strings = capString.Split('.');
                // This counts characters in the integer text, not the value. A 19-digit number
                // such as "1000000000000000000" parses as a decimal but fails here.
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return " رقم اعشار نباید داشته باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// This field is always required, since there is no optional flag. Apart from that, the
        /// rules match ValidateCapString: zero is allowed, the integer part has at most 18 digits,
        /// and the only fraction allowed is "0".
        /// </summary>
        public string ValidateInspString(string inspString)
        {
            if (string.IsNullOrWhiteSpace(inspString))
            {
                return "تعداد / مقدار نمی تواند خالی باشد";
            }
            else if (!decimal.TryParse(inspString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                // Split rule as in ValidateCapString. Example: "3.0" passes and "3.5" returns the
                // fraction message, so only whole quantities get through this method.
                string[] strings = inspString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return " رقم اعشار نباید داشته باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// This value is always required. It must pass ValidationFun.IsNumber and be exactly 13
        /// characters, so 12 or 14 digits fail.
        /// </summary>
        public string ValidateSstid(string sstid)
        {
            if (string.IsNullOrWhiteSpace(sstid))
            {
                return "شناسه کالا/خدمت نمی تواند خالی باشد";
            }
            else if (!ValidationFun.IsNumber(sstid))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (sstid.Length != 13)
            {
                return "تعداد ارقام باید  13 باشد";
            }
            return null;
        }
        /// <summary>
        /// Only the length is limited. A null value passes because sstt?.Length yields null and the
        /// comparison with 400 is then false. Text of up to 400 characters passes, and 401 fails.
        /// </summary>
        public string ValidateSstt(string sstt)
        {
            if (sstt?.Length > 400)
            {
                return "تعداد کاراکتر ها کمتر از 400 باید باشد";
            }
            return null;
        }
        /// <summary>
        /// Unlike the cash and quantity checks above, this one rejects zero (result &lt;= 0) and
        /// allows up to 8 fraction digits instead of only "0".
        /// </summary>
        public string ValidateAmString(string amString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(amString))
            {
                if (isNeed)
                    return "تعداد / مقدار نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(amString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0) 
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                // Example: "12.123456789" splits into "12" and "123456789", and the 9-character
                // fraction fails the limit. "12.12345678", with 8 fraction digits, passes.
                string[] strings = amString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 8)
                {
                    return "تعداد رقم اعشار حداکثر 8 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same shape as ValidateAmString, but the integer part is limited to 15 digits instead of
        /// 18, and the fraction still to 8.
        /// </summary>
        public string ValidateNwString(string nwString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(nwString))
            {
                if (isNeed)
                    return "وزن خالص نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(nwString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = nwString.Split('.');
                if (strings[0].Length > 15)
                {
                    return "تعداد رقم صحیح حداکثر 15 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 8)
                {
                    return "تعداد رقم اعشار حداکثر 8 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same limits as ValidateAmString: strictly positive, at most 18 integer digits and at
        /// most 8 fraction digits.
        /// </summary>
        public string ValidateFeeString(string feeString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(feeString))
            {
                if (isNeed)
                    return "مبلغ واحد نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(feeString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = feeString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 8)
                {
                    return "تعداد رقم اعشار حداکثر 8 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The currency amount has tighter limits: at most 14 integer digits and 4 fraction digits.
        /// Example: "1234.5678" passes, and "1234.56789" fails on its fraction.
        /// </summary>
        public string ValidateCfeeString(string cfeeString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(cfeeString))
            {
                if (isNeed)
                    return "میزان ارز نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(cfeeString, out decimal result))
            {
                return "فقط عدد می توانید استفاده کنید";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = cfeeString.Split('.');
                if (strings[0].Length > 14)
                {
                    return "تعداد رقم صحیح حداکثر 14 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 4)
                {
                    return "تعداد رقم اعشار حداکثر 4 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The exchange rate must be strictly positive, with at most 18 integer digits and 8
        /// fraction digits, the same limits as ValidateFeeString.
        /// </summary>
        public string ValidateExrString(string exrString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(exrString))
            {
                if (isNeed)
                    return "نرخ برابری ارز با ریال/ نرخ فروش ارز نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(exrString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = exrString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 8)
                {
                    return "تعداد رقم اعشار حداکثر 8 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The value must be strictly positive, like the rates around it, but it also follows the
        /// whole-number rule of ValidateCapString. Only a fraction of exactly "0" passes, so
        /// "5000.0" passes and "5000.25" fails.
        /// </summary>
        public string ValidateSsrvString(string ssrvString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(ssrvString))
            {
                if (isNeed)
                    return "نرخ ارزش ریالی کالا نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(ssrvString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = ssrvString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same limits as ValidateCfeeString: strictly positive, at most 14 integer digits and at
        /// most 4 fraction digits.
        /// </summary>
        public string ValidateSscvString(string sscvString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(sscvString))
            {
                if (isNeed)
                    return "ارزش ارزی کالا نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(sscvString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر از صفر باشد";
            }
            else
            {
                string[] strings = sscvString.Split('.');
                if (strings[0].Length > 14)
                {
                    return "تعداد رقم صحیح حداکثر 14 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 4)
                {
                    return "تعداد رقم اعشار حداکثر 4 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The pre-discount line amount must be strictly positive, matching the rule ValidateTprdis
        /// applies to the invoice total.
        /// </summary>
        public string ValidatePrdis(decimal? prdis, bool isNeed = true)
        {
            if (prdis == null)
            {
                if (isNeed)
                    return "مبلغ قبل از تخفیف نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (prdis <= 0)
            {
                return "مبلغ قبل از تخفیف باید بزرگتر از صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// The discount amount must be zero or more, with at most 18 integer digits and no
        /// fraction digits.
        /// </summary>
        public string ValidateDisString(string disString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(disString))
            {
                if (isNeed)
                    return "مبلغ تخفیف نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(disString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "مبلغ تخفیف باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = disString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    // A single "0" fraction is still accepted. Example: "100.0" passes, while
                    // "100.5" and "100.05" return this message.
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The post-discount amount may be zero, for example when the whole amount is discounted,
        /// but it may not be negative.
        /// </summary>
        public string ValidateAdis(decimal? adis, bool isNeed = true)
        {
            if (adis == null)
            {
                if (isNeed)
                    return "مبلغ بعد از تخفیف نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (adis < 0)
            {
                return "مبلغ بعد از تخفیف باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// This rate is always required. The digit limits allow values up to 999.99. Example: "9"
        /// and "100.25" pass, "9.125" fails on its 3-digit fraction, and "1000" fails on its
        /// 4-digit integer part.
        /// </summary>
        public string ValidateVraString(string vraString)
        {
            if (string.IsNullOrWhiteSpace(vraString))
            {
                return "نرخ مالیات بر ارزش افزوده نمی تواند خالی باشد";
            }
            else if (!decimal.TryParse(vraString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = vraString.Split('.');
                if (strings[0].Length > 3)
                {
                    return "تعداد رقم صحیح حداکثر 3 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 2)
                {
                    return "تعداد رقم اعشار حداکثر 2 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The VAT amount must be zero or more, and null is allowed only when isNeed is false.
        /// </summary>
        public string ValidateVam(decimal? vam, bool isNeed = true)
        {
            if (vam == null)
            {
                if (isNeed)
                    return " مبلغ مالیات بر ارزش افزوده نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (vam < 0)
            {
                return " مبلغ مالیات بر ارزش افزوده باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// Same digit limits as ValidateVraString: 3 integer digits and 2 fraction digits, zero
        /// allowed. This rate, however, may be left blank when isNeed is false.
        /// </summary>
        public string ValidateOdrString(string odrString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(odrString))
            {
                if (isNeed)
                    return "نرخ سایر مالیات و عوارض نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(odrString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = odrString.Split('.');
                if (strings[0].Length > 3)
                {
                    return "تعداد رقم صحیح حداکثر 3 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 2)
                {
                    return "تعداد رقم اعشار حداکثر 2 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// A whole-number amount: zero or more, at most 18 integer digits, and a fraction only if
        /// it is exactly "0".
        /// </summary>
        public string ValidateOdamString(string odamString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(odamString))
            {
                if (isNeed)
                    return "مبلغ سایر مالیات و عوارض نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(odamString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = odamString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same rules as ValidateOdrString: optional through isNeed, zero or more, with at most 3
        /// integer digits and 2 fraction digits.
        /// </summary>
        public string ValidateOlrString(string olrString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(olrString))
            {
                if (isNeed)
                    return "نرخ سایر وجوه قانونی نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(olrString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = olrString.Split('.');
                if (strings[0].Length > 3)
                {
                    return "تعداد رقم صحیح حداکثر 3 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 2)
                {
                    return "تعداد رقم اعشار حداکثر 2 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same whole-number rules as ValidateOdamString, applied to the amount of other legal
        /// funds.
        /// </summary>
        public string ValidateOlamString(string olamString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(olamString))
            {
                if (isNeed)
                    return "مبلغ سایر وجوه قانونی نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(olamString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = olamString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The construction fee follows the same whole-number pattern: zero passes, at most 18
        /// integer digits, and only a "0" fraction.
        /// </summary>
        public string ValidateConsfeeString(string consfeeString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(consfeeString))
            {
                if (isNeed)
                    return "اجرت ساخت نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(consfeeString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = consfeeString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The seller profit follows the same whole-number pattern as ValidateConsfeeString.
        /// Example: "0" and "1500.0" pass, and "1500.5" fails.
        /// </summary>
        public string ValidateSproString(string sproString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(sproString))
            {
                if (isNeed)
                    return "سود فروشنده نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(sproString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = sproString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The commission amount uses the same whole-number, zero-or-more rules as the construction
        /// fee and seller profit above.
        /// </summary>
        public string ValidateBrosString(string brosString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(brosString))
            {
                if (isNeed)
                    return "مبلغ حق العمل نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(brosString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = brosString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The combined total of fee, commission and profit may be zero but not negative. It is not
        /// compared with the three parts checked above.
        /// </summary>
        public string ValidateTcpbs(decimal? tcpbs, bool isNeed = true)
        {
            if (tcpbs == null)
            {
                if (isNeed)
                    return " مبلغ  جمع کل اجرت، حق العمل و سود نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tcpbs < 0)
            {
                return "مبلغ  جمع کل اجرت، حق العمل و سود باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
        /// <summary>
        /// The cash share of the payment uses the whole-number, zero-or-more rules, with blank
        /// allowed only when isNeed is false.
        /// </summary>
        public string ValidateCopString(string copString, bool isNeed = true)
        {
            if (string.IsNullOrWhiteSpace(copString))
            {
                if (isNeed)
                    return "سهم نقدی از پرداخت نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(copString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = copString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same rules as ValidateCopString, but optionality is controlled by IsMandatory instead of
        /// isNeed.
        /// </summary>
        public string ValidateVopString(string vopString, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(vopString))
            {
                if (IsMandatory)
                    return "سهم مالیات بر ارزش افزوده از پرداخت نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (!decimal.TryParse(vopString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result < 0)
            {
                return "باید بزرگتر یا مساوی صفر باشد";
            }
            else
            {
                string[] strings = vopString.Split('.');
                if (strings[0].Length > 18)
                {
                    return "تعداد رقم صحیح حداکثر 18 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1] != "0")
                {
                    return "تعداد رقم اعشار حداکثر 0 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The parsed value's range is checked before the digit counts and must lie above 0 and at
        /// most 1000. Example: "750" and "999.99" pass, "0" fails the positive check, and "1000.5"
        /// fails the range check.
        /// </summary>
        public string ValidateCuiString(string cuiString, bool IsMandatory = true)
        {
            if (string.IsNullOrWhiteSpace(cuiString))
            {
                if (IsMandatory)
                    return "عیار نمی تواند خالی باشد";
                else
                    return null;
            }
            // This check is not chained to the one above with else, but the blank branch always
            // returns, so only non-blank text reaches the parse.
            if (!decimal.TryParse(cuiString, out decimal result))
            {
                return "فقط باید از اعداد استفاده شود";
            }
            else if (result <= 0)
            {
                return "باید بزرگتر صفر باشد";
            }
            else if (result > 1000)
            {
                return "باید کوچکتر یا مساوی 1000 باشد";
            }
            else
            {
                string[] strings = cuiString.Split('.');
                // For in-range values, this limit is hit only by padded text such as "01000". That
                // text parses to 1000 but has a 5-character integer part.
                if (strings[0].Length > 4)
                {
                    return "تعداد رقم صحیح حداکثر 4 رقم می باشد";
                }
                else if (strings.Length > 1 && strings[1].Length > 2)
                {
                    return "تعداد رقم اعشار حداکثر 2 رقم می باشد";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The total line amount may be zero but not negative, and null passes only when isNeed is
        /// false.
        /// </summary>
        public string ValidateTsstam(decimal? tsstam, bool isNeed = true)
        {
            if (tsstam == null)
            {
                if (isNeed)
                    return " مبلغ کل کالا/خدمت نمی تواند خالی باشد";
                else
                    return null;
            }
            else if (tsstam < 0)
            {
                return "مبلغ کل کالا/خدمت باید بزرگتر یا مساوی صفر باشد";
            }
            return null;
        }
    }
}
