/*
 * Writes a right-to-left sales invoice PDF from an invoice model and a company model with
 * iTextSharp. GeneratePdf loads one embedded font in four sizes and weights, opens an A4 document
 * (landscape by default), and adds a fixed sequence of tables: title, invoice details, seller,
 * buyer, line items, totals and signature boxes. A nested page event draws each page's footer,
 * with a shared template that receives the total page count only when the document closes.
 * FontManager reads the font bytes from the assembly's embedded resources so no font file on disk
 * is needed. Errors during generation are caught and shown in a message box instead of being
 * thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.Helper;

public class InvoiceDocument
{
    private readonly ZENTAVIO.BaseModels.InvoiceModel invoice;
    private readonly ZENTAVIO.BaseModels.CompanyModel _company;
    private readonly bool _isLandscape;
    /// <summary>
    /// The fonts are filled by InitializeFonts at the start of GeneratePdf; every Add* method and
    /// the footer depend on them being set first.
    /// </summary>
    private BaseFont vazirFont = null!;
    private Font titleFont = null!, headerFont = null!, normalFont = null!, boldFont = null!;
    
    public InvoiceDocument(ZENTAVIO.BaseModels.InvoiceModel invoice, ZENTAVIO.BaseModels.CompanyModel company, bool isLandscape = true)
    {
        this.invoice = invoice;
        _company = company;
        _isLandscape = isLandscape;
    }

    public void GeneratePdf(string filePath)
    {
        try
        {
            // Must come before the footer event and every table, since all of them take these font
            // objects.
            InitializeFonts();

            // Rotate swaps the A4 width and height, giving a 842 by 595 point page.
            var pageSize = _isLandscape ? PageSize.A4.Rotate() : PageSize.A4;
            var document = new Document(pageSize, 30, 30, 30, 30);

            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                var writer = PdfWriter.GetInstance(document, stream);
                // Sets RTL for text written directly by the writer; each table and cell also sets
                // its own run direction.
                writer.RunDirection = PdfWriter.RUN_DIRECTION_RTL;

                var footerEvent = new FooterEvent(vazirFont);

                // The event must be attached before Open so that OnOpenDocument can create the
                // page-count template.
                writer.PageEvent = footerEvent;
                document.Open();

                // The order of these calls is the top-to-bottom order of the sections on the page.
                AddHeader(document);
                AddInvoiceDetails(document);
                AddSellerInfo(document);
                AddBuyerInfo(document);
                AddItemsTable(document);
                AddSummary(document);
                AddSignatures(document);

                // Closing the document writes the last page and calls OnCloseDocument, which fills
                // in the total page count; it runs before the using block disposes the stream.
                document.Close();
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a missing font resource or a file that can't be created, ends
            // up here, so the caller sees a message box and no exception.
            var message = "خطا در تولید PDF: " + ex.Message;
            CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
        }
    }

    private void InitializeFonts()
    {
        (vazirFont, titleFont, headerFont, normalFont, boldFont) =
            FontManager.LoadFonts("ZENTAVIO.Resources.Fonts.Vazir.ttf");
    }


    private void AddHeader(Document document)
    {
        var table = new PdfPTable(1)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100
        };

        var cell = new PdfPCell(new Phrase("صورتحساب فروش", titleFont))
        {
            Border = PdfPCell.NO_BORDER,
            HorizontalAlignment = Element.ALIGN_CENTER,
            PaddingBottom = 2f,
        };

        table.AddCell(cell);
        document.Add(table);
    }

    private void AddInvoiceDetails(Document document)
    {
        // After the full-width header, the eight data cells fill two rows of four; in RTL each row
        // fills from the right.
        var table = new PdfPTable(4)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 10f,
            SpacingAfter = 5f
        };
        table.SetWidths(new float[] { 1f, 1f, 1f, 1f }); // 4 columns, equal width

        // Header Row
        var headerCell = new PdfPCell(new Phrase("مشخصات صورتحساب", headerFont))
        {
            Colspan = 4,
            BackgroundColor = BaseColor.LightGray,
            HorizontalAlignment = Element.ALIGN_CENTER,
            Padding = 5f,
        };
        table.AddCell(headerCell);

        // شماره منحصر به فرد مالیاتی
        table.AddCell(CreateCell("شماره منحصر به فرد مالیاتی: " + invoice.Taxid, normalFont, Element.ALIGN_LEFT));


        // Indatim_2 is put after Indatim_1 in the cell text, so the cell shows Indatim_1, a space,
        // then Indatim_2.
        table.AddCell(CreatePersianDateCell("تاریخ صدور: ", invoice.Indatim_2!, invoice.Indatim_1!));

        //سریال داخلی
        table.AddCell(CreateCell("سریال داخلی: " + invoice.Inno, normalFont, Element.ALIGN_LEFT));

        // An empty time part leaves only a leading space before the date.
        table.AddCell(CreatePersianDateCell("تاریخ ارسال به سامانه مودیان: ", invoice.ArsalDate!, ""));

        // نوع صورتحساب
        table.AddCell(CreateCell("نوع: " + invoice.IntyName, normalFont, Element.ALIGN_LEFT));

        // الگو
        table.AddCell(CreateCell("الگو: " + invoice.InpName, normalFont, Element.ALIGN_LEFT));

        // موضوع
        table.AddCell(CreateCell("موضوع: " + invoice.InsName, normalFont, Element.ALIGN_LEFT));

        // روش تسویه
        table.AddCell(CreateCell("روش تسویه: " + invoice.SetmName, normalFont, Element.ALIGN_LEFT));

        document.Add(table);
    }

    private void AddSellerInfo(Document document)
    {
        // The header spans all three columns and the three data cells make one full row below it.
        var table = new PdfPTable(3)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 0f,
            SpacingAfter = 5f,
        };
        table.SetWidths(new float[] { 1f, 1f, 1f });

        var headerCell = new PdfPCell(new Phrase("اطلاعات فروشنده", headerFont))
        {
            Colspan = 3,
            BackgroundColor = BaseColor.LightGray,
            HorizontalAlignment = Element.ALIGN_CENTER,
            Padding = 5f
        };
        table.AddCell(headerCell);

        // Row 1
        table.AddCell(CreateCell("فروشنده: " + (_company?.Name ?? " "), normalFont, Element.ALIGN_LEFT));
        // Seller name falls back to a single space when the company is null.
        table.AddCell(CreateCell("شماره اقتصادی: " + invoice.Tins, normalFont, Element.ALIGN_LEFT));
        table.AddCell(CreateCell("شناسه یکتا: " + invoice.CLIENT_ID, normalFont, Element.ALIGN_LEFT));

        document.Add(table);
    }

    private void AddBuyerInfo(Document document)
    {
        // Three rows: the header, four data cells, then a two-column name cell plus two empty
        // cells.
        var table = new PdfPTable(4)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 0f,
            SpacingAfter = 5f
        };
        table.SetWidths(new float[] { 1f, 1f, 1f, 1f });

        var headerCell = new PdfPCell(new Phrase("اطلاعات خریدار", headerFont))
        {
            Colspan = 4,
            BackgroundColor = BaseColor.LightGray,
            HorizontalAlignment = Element.ALIGN_CENTER,
            Padding = 5f
        };
        table.AddCell(headerCell);

        // Row 1
        table.AddCell(CreateCell("شماره اقتصادی: " + invoice.Tinb, normalFont, Element.ALIGN_LEFT));
        table.AddCell(CreateCell("نوع شخص: " + invoice.TobName, normalFont, Element.ALIGN_LEFT));
        table.AddCell(CreateCell("کد پستی: " + invoice.Bpc, normalFont, Element.ALIGN_LEFT));
        table.AddCell(CreateCell("کد شعبه: " + invoice.Bbc, normalFont, Element.ALIGN_LEFT));

        // Row 2
        var customerNameCell = CreateCell("اطلاعات خریدار در سامانه مودیان: " + invoice.TinbName, normalFont, Element.ALIGN_LEFT);
        // The two empty cells below make up the four columns, since iText leaves out a row that is
        // not complete.
        customerNameCell.Colspan = 2;
        table.AddCell(customerNameCell);
        table.AddCell(CreateCell("", normalFont, Element.ALIGN_LEFT)); // Empty cell to fill the row
        table.AddCell(CreateCell("", normalFont, Element.ALIGN_LEFT)); // Empty cell to fill the row
        document.Add(table);
    }

    private void AddItemsTable(Document document)
    {
        // Eleven columns match the eleven header strings and the eleven cells added for each item.
        var table = new PdfPTable(11)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 10f
        };

        // Column widths
        table.SetWidths(new float[] { 1.3f, 1f, 1f, 1f, 1f, 1f, 0.9f, 1f, 2.1f, 1.1f, 0.6f});

        // Headers
        var headers = new[]
        {
            "ردیف", "شناسه کالا", "شرح کالا", "تعداد", "واحد",
            "مبلغ واحد", "مبلغ قبل از تخفیف", "تخفیف",
            "مبلغ پس از تخفیف", "مالیات بر ارزش افزوده", "جمع کل"
        };

        // The headers are added in reading order; under RTL the first one sits in the rightmost
        // column. SetWidths runs from the leftmost column, so the first width goes to the last
        // header ("جمع کل") and the last width to the first ("ردیف").
        foreach (var header in headers) table.AddCell(CreateCell(header, headerFont, Element.ALIGN_CENTER, BaseColor.LightGray));

        // Data
        var rowNumber = 1;
        // A null item list still prints the header row with no data rows.
        foreach (var item in invoice.InvoiceItems ?? new List<InvoiceItemModel>())
        {
            // Row numbers start at 1 and rise by one per item in list order.
            table.AddCell(CreateCell(rowNumber.ToString(), normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Sstid ?? "", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Sstt ?? "", normalFont, Element.ALIGN_CENTER)); 
            // Quantity and unit price keep up to eight decimals with no group separator and no
            // trailing zeros, so 2.50 prints as 2.5; the amount columns below use N0, which rounds
            // to whole numbers with the current culture's group separator, so 1234567.6 prints as
            // 1,234,568 under a comma-grouping culture.
            table.AddCell(CreateCell(item.Am?.ToString("0.########") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.MuName ?? "", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Fee?.ToString("0.########") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Prdis?.ToString("N0") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Dis?.ToString("N0") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Adis?.ToString("N0") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Vam?.ToString("N0") ?? "0", normalFont, Element.ALIGN_CENTER));
            table.AddCell(CreateCell(item.Tsstam?.ToString("N0") ?? "0", normalFont, Element.ALIGN_CENTER));
            rowNumber++;
        }

        document.Add(table);
    }

    private void AddSummary(Document document)
    {
        // Three equal columns in one row; because of RTL the VAT total is rightmost and the grand
        // total leftmost.
        var table = new PdfPTable(3)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 10f
        };
        table.SetWidths(new float[] { 1f, 1f, 1f });

        // Row 1: مجموع مالیات بر ارزش افزوده
        table.AddCell(CreateCell("مجموع مالیات بر ارزش افزوده: " + (invoice.Tvam?.ToString("N0") ?? "0") + " ریال", boldFont,
            Element.ALIGN_LEFT));
        table.AddCell(CreateCell("مجموع تخفیف: " + (invoice.Tdis?.ToString("N0") ?? "0") + " ریال", boldFont,
            Element.ALIGN_LEFT));
        table.AddCell(CreateCell("جمع کل: " + (invoice.Tbill?.ToString("N0") ?? "0") + " ریال", boldFont, Element.ALIGN_LEFT));

        document.Add(table);
    }

    private void AddSignatures(Document document)
    {
        // Seller signature goes in the right column and buyer in the left, as cells fill right to
        // left.
        var table = new PdfPTable(2)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            WidthPercentage = 100,
            SpacingBefore = 20f
        };
        table.SetWidths(new float[] { 1f, 1f });

        // The 30-point top padding leaves blank room above the caption for a stamp or signature.
        var sellerCell = new PdfPCell(new Phrase("مهر و امضای فروشنده", normalFont))
        {
            Border = PdfPCell.NO_BORDER,
            HorizontalAlignment = Element.ALIGN_CENTER,
            PaddingTop = 30f
        };

        var buyerCell = new PdfPCell(new Phrase("مهر و امضای خریدار", normalFont))
        {
            Border = PdfPCell.NO_BORDER,
            HorizontalAlignment = Element.ALIGN_CENTER,
            PaddingTop = 30f
        };

        table.AddCell(sellerCell);
        table.AddCell(buyerCell);

        document.Add(table);
    }

    /// <summary>
    /// Every cell is vertically centred with 5-point padding; the background is changed only when a
    /// colour is given.
    /// </summary>
    private PdfPCell CreateCell(string content, Font font, int hAlign, BaseColor bgColor = null)
    {
        var cell = new PdfPCell(new Phrase(content, font))
        {
            HorizontalAlignment = hAlign,
            VerticalAlignment = Element.ALIGN_MIDDLE,
            Padding = 5f,
            RunDirection = PdfWriter.RUN_DIRECTION_RTL
        };

        if (bgColor != null) cell.BackgroundColor = bgColor;

        return cell;
    }


    /// <summary>
    /// Builds a cell holding a two-column, borderless inner table so the label and the date-time
    /// can use different run directions.
    /// </summary>
    private PdfPCell CreatePersianDateCell(string label, string date, string time)
    {
        // Two columns of equal default width; in RTL the label cell sits on the right and the date
        // on the left.
        var innerTable = new PdfPTable(2)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            HorizontalAlignment = Element.ALIGN_LEFT,
            WidthPercentage = 100
        };

        // ستون برچسب (چسبیده به سمت راست)
        var labelCell = new PdfPCell(new Phrase(label, normalFont))
        {
            Border = PdfPCell.NO_BORDER,
            HorizontalAlignment = Element.ALIGN_RIGHT,
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            Padding = 0
        };

        // ستون تاریخ و زمان
        var dateCell = new PdfPCell(new Phrase(time + " " + date, normalFont))
        {
            Border = PdfPCell.NO_BORDER,
            HorizontalAlignment = Element.ALIGN_RIGHT,
            RunDirection = PdfWriter.RUN_DIRECTION_LTR,
            Padding = 0
        };

        // The date cell is left to right so digits and separators keep their order, while both
        // cells align right.
        innerTable.AddCell(labelCell);
        innerTable.AddCell(dateCell);

        // The outer cell gives the nested table the same 5-point padding and border as the cells
        // made by CreateCell.
        var outerCell = new PdfPCell(innerTable)
        {
            RunDirection = PdfWriter.RUN_DIRECTION_RTL,
            HorizontalAlignment = Element.ALIGN_LEFT,
            Padding = 5f
        };

        return outerCell;
    }


    /// <summary>
    /// Draws a centred page label with the total page count, and a small text line at the bottom
    /// left of each page.
    /// </summary>
    private class FooterEvent : PdfPageEventHelper
    {
        private readonly BaseFont vazirFont;
        private readonly Font footerFont;
        /// <summary>
        /// Created in OnOpenDocument and filled in OnCloseDocument, so it is blank while pages are
        /// written.
        /// </summary>
        private PdfTemplate totalPageTemplate;

        public FooterEvent(BaseFont baseFont)
        {
            vazirFont = baseFont;
            footerFont = new Font(vazirFont, 7, Font.NORMAL);
        }

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            // A 50 by 50 point area is enough room for the page-count digits.
            totalPageTemplate = writer.DirectContent.CreateTemplate(50, 50);
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            // On a landscape page footerY is 30 minus 5, that is 25 points up, and centerX is 842
            // / 2 = 421.
            var cb = writer.DirectContent;

            // موقعیت فوتر: وسط و کمی بالای پایین صفحه
            var footerY = document.Bottom - 5; // 5 واحد پایین‌تر از حاشیه پایین

            // 1. شماره صفحه وسط (همراه با "از")
            var pageText = $"صفحه {writer.PageNumber} از ";

            // محاسبه عرض متن برای جای گذاری تمپلیت
            var textWidth = vazirFont.GetWidthPoint(pageText, 7);

            // موقعیت مرکز صفحه
            var centerX = document.PageSize.Width / 2;

            // Width is measured at size 7, the same size as footerFont, so the measured width
            // matches what is drawn.
            ColumnText.ShowTextAligned(cb, Element.ALIGN_CENTER,
                new Phrase(pageText, footerFont), centerX, footerY, 0, PdfWriter.RUN_DIRECTION_RTL, 0);

            // اضافه کردن تمپلیت بعد از متن
            cb.AddTemplate(totalPageTemplate, centerX - textWidth / 2, footerY);

            // 2. متن پشتیبانی در پایین سمت چپ
            var supportFont = new Font(vazirFont, 5);
            // Drawn at size 5 from the left margin on the same baseline as the page label.
            var supportText = "نرم‌افزار نمونه 09000000000";

            ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT,
                new Phrase(supportText, supportFont), document.LeftMargin, footerY, 0, PdfWriter.RUN_DIRECTION_RTL,
                0);
        }

        /// <summary>
        /// At close, PageNumber is one more than the count of finished pages. Each page references
        /// the same template, so all of them show the count.
        /// </summary>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            // چاپ تعداد کل صفحات بعد از مستند شدن
            totalPageTemplate.BeginText();
            // Size 7 matches footerFont so the count is the same size as the label beside it.
            totalPageTemplate.SetFontAndSize(vazirFont, 7);
            totalPageTemplate.ShowText((writer.PageNumber - 1).ToString());
            totalPageTemplate.EndText();
        }
    }
}

/// <summary>
/// Loads the embedded font once per call and returns it with four derived fonts: title at 12 bold,
/// header at 9 bold, body at 7 normal and body at 7 bold.
/// </summary>
public static class FontManager
{
    public static (BaseFont vazirFont, Font titleFont, Font headerFont, Font normalFont, Font boldFont)
        LoadFonts(string resourceName)
    {
        var assembly = System.Reflection.Assembly.GetExecutingAssembly();

        using (var stream = assembly.GetManifestResourceStream(resourceName))
        {
            // The resource name must match the assembly's embedded resource name exactly, or this
            // exception is thrown.
            if (stream == null)
                throw new Exception("فایل فونت پیدا نشد: " + resourceName);

            // خواندن برای جلوگیری از خطای null
            using var ms = new MemoryStream();
            // The bytes are copied into memory because CreateFont is given a byte array, not a
            // stream.
            stream.CopyTo(ms);
            var fontData = ms.ToArray();

            // IDENTITY_H with embedding puts Unicode glyphs for the Persian text into the PDF; the
            // resource name serves as the font's name.
            var vazirFont = BaseFont.CreateFont(resourceName, BaseFont.IDENTITY_H, true, true, fontData, null);

            var titleFont = new Font(vazirFont, 12, Font.BOLD);
            var headerFont = new Font(vazirFont, 9, Font.BOLD);
            var normalFont = new Font(vazirFont, 7, Font.NORMAL);
            var boldFont = new Font(vazirFont, 7, Font.BOLD);

            return (vazirFont, titleFont, headerFont, normalFont, boldFont);
        }
    }
}
