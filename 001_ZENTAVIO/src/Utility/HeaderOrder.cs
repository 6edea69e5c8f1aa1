/*
 * Supplies two fixed column orders as lists of field names, one for invoice headers and one for
 * invoice items.
 */
using System;
using System.Collections.Generic;

namespace ZENTAVIO.Utility
{
    public class HeaderOrder
    {
        /// <summary>
        /// One static list shared by all callers of GetInvoiceModelHeaderOrder.
        /// </summary>
        private static List<String> InvoiceModelHeaderOrder = new() { "Taxid", "Indatim_1", "Indatim_2", "Indati2m_1", "Indati2m_2", "Inno", "InnoDecimal", "IntyName", "InpName", "InsName", "TobName", "SetmName", "Irtaxid", "Tins", "Tob", "Bid", "Tinb", "Sbc", "Bpc", "Bbc", "Ft", "Bpn", "Scln", "Scc", "Crn", "Billid", "Tprdis", "Tdis", "Tadis", "Tvam", "Todam", "Tbill", "Cap", "Insp", "Tvop", "Tax17", "Cdcn", "Cdcd", "Tonw", "Torv", "Tocv", "Iinn", "Acn", "Trmn", "Pmt", "Trn", "Pcn", "Pid", "Pv", "Inp", "Ins", "Indatim", "Indati2m", "Inty", "Pdt", "Setm", "Cdcd_1", "Pdt_1", "Pdt_2", "CLIENT_ID", "TinbName", "In", "An", "Insr", "Nti1", "Nti2", "ArsalDate", "ReferenceNumber", "SendStatus", "SendResult", "CreateForm" };
        public static List<string> GetInvoiceModelHeaderOrder()
        {
            // The shared list itself is returned, so any caller that modifies it changes the order
            // seen by every later caller.
            return InvoiceModelHeaderOrder;
        }

        public static List<string> GetInvoiceItemModelHeaderOrder()
        {
            // A new list is built on each call, so callers may modify the result without affecting
            // each other.
            return new() { "Sstid", "Sstt", "Mu", "Am", "Fee", "Cfee", "Cut", "Exr", "Prdis", "Dis", "Adis", "Vra", "Vam", "Odt", "Odr", "Odam", "Olt", "Olr", "Olam", "Consfee", "Spro", "Bros", "Tcpbs", "Cop", "Vop", "Bsrn", "Tsstam", "Nw", "Ssrv", "Sscv", "Cui", "Vba" };
        }
    }
}
