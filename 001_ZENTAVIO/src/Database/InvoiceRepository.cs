/*
 * Reads and writes invoice rows, with their items, through an injected Entity Framework Core
 * context, and computes dashboard figures for one seller Tins from them. Add, Update and
 * SafeUpdate set IsSelected to false and save at once. When saving fails, they show a message box
 * and return false instead of throwing; AddAsync and Delete let exceptions reach the caller. The
 * two ...WithCheckRepeat methods look for a stored row with the same Tins, CLIENT_ID and
 * InnoDecimal before calling Add or Update. The status lists and counts select rows by SendStatus
 * and SendResult. The card and top-summary methods load only sent rows with a SUCCESS result,
 * optionally bounded by Indatim, and aggregate them in memory.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Forms.Home.Helper;

using ZENTAVIO.Utility;

namespace ZENTAVIO.Database
{
    /// <summary>
    /// Every method works on the one context passed to the constructor, so entities loaded by one
    /// call stay tracked for later calls on the same instance, unless a method uses AsNoTracking or
    /// detaches them.
    /// </summary>
    public class InvoiceRepository : IInvoiceRepository
    {
        /// <summary>
        /// A DbContext is not safe for concurrent use, so calls on one repository instance must not
        /// overlap, including AddAsync. The caller supplies the context and this class never
        /// disposes it.
        /// </summary>
        private readonly AppDbContext _context;
       


        public InvoiceRepository(AppDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The query is deferred. Each enumeration runs it again against the database, and the rows
        /// it returns are tracked together with their items.
        /// </summary>
        public IQueryable<InvoiceModel> GetAll()
        {
            return _context.Invoices
                .Include(i => i.InvoiceItems).AsQueryable();
        }

        /// <summary>
        /// Returns null when no invoice has this id. Otherwise the result is tracked, so later
        /// changes to it are picked up by the next SaveChanges on this context.
        /// </summary>
        public InvoiceModel GetById(int id)
        {
            return _context.Invoices.Include(i => i.InvoiceItems)
                .FirstOrDefault(i => i.InvoiceId == id);
        }




        public bool Add(InvoiceModel invoice)
        {
            try
            {
                invoice.IsSelected = false;
                // Add marks the invoice and every reachable item as new, so the one SaveChanges
                // inserts the whole graph.
                _context.Invoices.Add(invoice);
                _context.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                // On failure, the error is shown to the user and false is returned; the exception
                // is not rethrown. The invoice, and with it its items, is no longer tracked, so a
                // later save on this context does not try it again.
                _context.Entry(invoice).State = EntityState.Detached;
                CustomMessageBox.Show($"An error occurred while adding a new Invoice " +
                    $"\n" +
                    $" Message= {ex.Message}, Source={ex.Source}, InnerException={ex.InnerException}, Data={ex.Data}, ",
                    "خطا در ذخیره کردن صورتحساب ");
                return false;

            }
        }
        /// <summary>
        /// Update marks the invoice graph for saving: entities with a key value become Modified,
        /// and those whose generated key is unset become Added. On any exception the user sees the
        /// message and false is returned.
        /// </summary>
        public bool Update(InvoiceModel invoice)
        {
            try
            {
                invoice.IsSelected = false;
                _context.Invoices.Update(invoice);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"An error occurred while updating company with ID {invoice.InvoiceId}: " +
                    $"{ex.Message}", "خطا در اپدیت کردن صورتحساب ");
                return false;
            }
        }

        /// <summary>
        /// An id with no matching row is skipped and true is still returned. Exceptions from
        /// SaveChanges are not caught here.
        /// </summary>
        public bool Delete(int id)
        {
            var invoice = _context.Invoices.Find(id);
            if (invoice != null)
            {
                _context.Invoices.Remove(invoice);
                _context.SaveChanges();
            }
            return true;
        }

        /// <summary>
        /// A null SendStatus counts as not sent, as do the two not-sent constants. This is the same
        /// rule that GetInvoiceStatusCounts uses for its NotSendCount.
        /// </summary>
        public IEnumerable<InvoiceModel> GetNotSendInvoices(string _tins)
        {
            return _context.Invoices.Include(i => i.InvoiceItems).Where(i => i.Tins == _tins
                     && (
                         i.SendStatus == null || i.SendStatus == UtilityConstant.InvoiceNotSended || i.SendStatus == UtilityConstant.InvoiceEditNotSended
                     )).ToList();
        }

        /// <summary>
        /// This method and the next two only match rows already marked as sent, and each differs
        /// only in the SendResult it requires.
        /// </summary>
        public IEnumerable<InvoiceModel> GetFailedInvoices(string _tins)
        {
            return _context.Invoices.Include(i => i.InvoiceItems).Where(i => i.Tins == _tins
                     && i.SendStatus == UtilityConstant.InvoiceSended
                     && i.SendResult == UtilityConstant.FAILED)
                .ToList();
        }

        public IEnumerable<InvoiceModel> GetInProgressInvoices(string _tins)
        {
            return _context.Invoices.Include(i => i.InvoiceItems).Where(i => i.Tins == _tins
                     && i.SendStatus == UtilityConstant.InvoiceSended
                     && i.SendResult == UtilityConstant.IN_PROGRESS)
                .ToList();
        }


        public IEnumerable<InvoiceModel> GetNotFoundInvoices(string _tins)
        {
            return _context.Invoices.Include(i => i.InvoiceItems).Where(i => i.Tins == _tins
                     && i.SendStatus == UtilityConstant.InvoiceSended
                     && i.SendResult == UtilityConstant.NOT_FOUND)
                .ToList();
        }

        /// <summary>
        /// Both date bounds are inclusive and apply to Indatim. For example, fromDate 100 and
        /// toDate 200 keep rows with Indatim 100 through 200. A sent row whose SendResult is none
        /// of the four listed values is counted in no bucket.
        /// </summary>
        public (int FailedCount, int InProgressCount, int Not_FoundCount, int SuccesCount, int NotSendCount) GetInvoiceStatusCounts(
            string _tins, long? fromDate = null, long? toDate = null)
        {
            // AsNoTracking is enough because only counts are read. The base query is reused by
            // each Count below, so every Count is a separate database round trip.
            var query = _context.Invoices.AsNoTracking()
                .Where(i => i.Tins == _tins);

            if (fromDate.HasValue)
                query = query.Where(i => i.Indatim >= fromDate.Value);

            if (toDate.HasValue)
                query = query.Where(i => i.Indatim <= toDate.Value);

            int failed = query.Count(i => i.SendStatus == UtilityConstant.InvoiceSended
                                          && i.SendResult == UtilityConstant.FAILED);

            int inProgress = query.Count(i => i.SendStatus == UtilityConstant.InvoiceSended
                                              && i.SendResult == UtilityConstant.IN_PROGRESS);

            int notFound = query.Count(i => i.SendStatus == UtilityConstant.InvoiceSended
                                            && i.SendResult == UtilityConstant.NOT_FOUND);

            int success = query.Count(i => i.SendStatus == UtilityConstant.InvoiceSended
                                           && i.SendResult == UtilityConstant.SUCCESS);

            // This test matches GetNotSendInvoices, so the count agrees with the length of that
            // list for the same Tins when no dates are given.
            int notSent = query.Count(i => i.SendStatus == null || i.SendStatus == UtilityConstant.InvoiceNotSended
                                           || i.SendStatus == UtilityConstant.InvoiceEditNotSended);

            return (failed, inProgress, notFound, success, notSent);
        }

        /// <summary>
        /// The results are materialised, untracked, and loaded without their InvoiceItems. Changing
        /// them has no effect on a later SaveChanges unless they are attached again.
        /// </summary>
        public IEnumerable<InvoiceModel> FindByCondition(Expression<Func<InvoiceModel, bool>> expression)
        {
            return _context.Invoices.Where(expression).AsNoTracking().ToList();
        }

        /// <summary>
        /// Unlike Add, this neither resets IsSelected nor catches errors, so a failed save throws
        /// to the awaiting caller.
        /// </summary>
        public async Task AddAsync(InvoiceModel invoice)
        {
            await _context.Invoices.AddAsync(invoice);
            await _context.SaveChangesAsync();

        }

        /// <summary>
        /// The match found by FindByCondition is untracked, so it does not clash with the later
        /// Update of the same key. Only the first match is compared.
        /// </summary>
        public bool UpdateWithCheckRepeat(InvoiceModel invoice)
        {

            var invoiceDublicate = FindByCondition(i => i.Tins == invoice.Tins && i.CLIENT_ID == invoice.CLIENT_ID &&
            i.InnoDecimal == invoice.InnoDecimal).FirstOrDefault();

            if (invoiceDublicate != null)
            {
                // A match with the same InvoiceId is the row being edited itself, so the update
                // may go ahead. A match with a different id means the edit would create a
                // duplicate.
                if (invoiceDublicate.InvoiceId != invoice.InvoiceId)
                {
                    string _masterEror = "تکراری بودن صورتحساب";
                    string _subEror = "صورتحساب با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این ویرایش را ذخیره کنید" +
                    $"{Environment.NewLine} شماره اقتصادی فروشنده = {invoiceDublicate.Tins}" +
                     $"{Environment.NewLine} شناسه یکتای حافظه مالیاتی = {invoiceDublicate.CLIENT_ID} {Environment.NewLine}" +
                     $"سریال صورتحساب داخلی حافظه مالیاتی = {invoiceDublicate.InnoDecimal}" +
                      $"{Environment.NewLine}";


                    CustomMessageBox.Show(_subEror, _masterEror);
                    return false;
                }
                else
                {
                    // Edit the current invoice
                    return Update(invoice);
                }




            }
            else
            {
                //edit invoice

                return Update(invoice);
            }



        }



        /// <summary>
        /// Any stored row with the same Tins, CLIENT_ID and InnoDecimal blocks the insert: the
        /// message box is shown and false is returned without calling Add.
        /// </summary>
        public bool AddWithCheckRepeat(InvoiceModel invoice)
        {
            var invoiceDublicate = FindByCondition(i => i.Tins == invoice.Tins && i.CLIENT_ID == invoice.CLIENT_ID &&
             i.InnoDecimal == invoice.InnoDecimal).FirstOrDefault();

            if (invoiceDublicate != null)
            {


                string _masterEror = "تکراری بودن صورتحساب";
                string _subEror = "صورتحساب با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این ویرایش را ذخیره کنید" +
                $"{Environment.NewLine} شماره اقتصادی فروشنده = {invoiceDublicate.Tins}" +
                 $"{Environment.NewLine} شناسه یکتای حافظه مالیاتی = {invoiceDublicate.CLIENT_ID} {Environment.NewLine}" +
                 $"سریال صورتحساب داخلی حافظه مالیاتی = {invoiceDublicate.InnoDecimal}" +
                  $"{Environment.NewLine}";


                CustomMessageBox.Show(_subEror, _masterEror);
                return false;




            }
            else
            {
                //save invoice

                return Add(invoice);
            }



        }

        /// <summary>
        /// The predicate is translated and run in the database, so no rows are loaded into memory.
        /// </summary>
        public bool Any(Expression<Func<InvoiceModel, bool>> predicate)
        {
            return _context.Invoices.Any(predicate);
        }

        /// <summary>
        /// EF Core throws when Update meets an entity whose key is already tracked through another
        /// instance. Detaching any tracked invoice and item copies with the same ids first lets the
        /// passed-in graph be attached. A null InvoiceItems collection raises an exception that the
        /// catch turns into a message and false.
        /// </summary>
        public bool SafeUpdate(InvoiceModel invoice)
        {
            try
            {
                invoice.IsSelected = false;

                // Check if invoice is already being tracked
                var trackedInvoice = _context.Invoices.Local.FirstOrDefault(e => e.InvoiceId == invoice.InvoiceId);
                // Detaching the copy drops its pending changes, so only the values on the
                // passed-in invoice are saved.
                if (trackedInvoice != null)
                {
                    // If it is, detach it
                    _context.Entry(trackedInvoice).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                }

                // Also check invoice items
                foreach (var item in invoice.InvoiceItems)
                {
                    var trackedItem = _context.InvoiceItems.Local.FirstOrDefault(e => e.InvoiceItemId == item.InvoiceItemId);
                    if (trackedItem != null)
                    {
                        _context.Entry(trackedItem).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                    }
                }

                // This attaches the passed-in invoice, now that no other instance with its key is
                // tracked.
                _context.Invoices.Update(invoice);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"An error occurred while updating invoice with ID {invoice.InvoiceId}: " +
                    $"{ex.Message}", "خطا در آپدیت کردن صورتحساب");
                return false;
            }
        }

        /// <summary>
        /// Reads only the five projected columns of sent, successful rows for this seller, then
        /// does all grouping and summing in memory. Null Tvam and Tbill count as 0.
        /// </summary>
        public InvoiceCardModel GetInvoiceCardData(string tins, long? fromDate = null, long? toDate = null)
        {
            var query = _context.Invoices.AsNoTracking()
                .Where(i => i.Tins == tins && (i.SendStatus == UtilityConstant.InvoiceSended && i.SendResult == UtilityConstant.SUCCESS));

            if (fromDate.HasValue)
                query = query.Where(i => i.Indatim >= fromDate.Value);
            if (toDate.HasValue)
                query = query.Where(i => i.Indatim <= toDate.Value);

            // Project to columns we need and materialize
            var rows = query
                .Select(i => new
                {
                    Ins = i.Ins,
                    Tvam = i.Tvam,
                    Tbill = i.Tbill,
                    Taxid = i.Taxid,
                    Irtaxid = i.Irtaxid
                })
                .ToList();

            // A bucket with no rows gets a count of 0 and sums of 0.
            var model = new InvoiceCardModel();

            // Aggregates for Ins = 1 (اصلی)
            var asliRows = rows.Where(i => i.Ins == (int)InvoiceIns.Ins1).ToList();
            model.AsliCount = asliRows.Count;
            model.AsliTavm = asliRows.Sum(i => i.Tvam ?? 0);
            model.AsliTbill = asliRows.Sum(i => i.Tbill ?? 0);

            // Aggregates for Ins = 2 (اصلاحی)
            var eslahiRows = rows.Where(i => i.Ins == (int)InvoiceIns.Ins2).ToList();
            model.EslahiCount = eslahiRows.Count;
            model.EslahiTavm = eslahiRows.Sum(i => i.Tvam ?? 0);
            model.EslahiTbill = eslahiRows.Sum(i => i.Tbill ?? 0);

            // Aggregates for Ins = 3 (ابطالی)
            var ebtalRows = rows.Where(i => i.Ins == (int)InvoiceIns.Ins3).ToList();
            model.EbtalCount = ebtalRows.Count;
            model.EbtalTavm = ebtalRows.Sum(i => i.Tvam ?? 0);
            model.EbtalTbill = ebtalRows.Sum(i => i.Tbill ?? 0);

            // Aggregates for Ins = 4 (برگشت)
            var bargashtRows = rows.Where(i => i.Ins == (int)InvoiceIns.Ins4).ToList();
            model.BargashtCount = bargashtRows.Count;
            model.BargashtTavm = bargashtRows.Sum(i => i.Tvam ?? 0);
            model.BargashtTbill = bargashtRows.Sum(i => i.Tbill ?? 0);

            // "خالص" = rows of Ins=1, 2 or 4 whose TAXID is not referenced by another invoice.
            // Build HashSets for efficient lookups.
            var cancelledByIns3 = rows
                .Where(i => i.Ins == (int)InvoiceIns.Ins3)
                .Select(i => i.Irtaxid)
                .Where(id => !string.IsNullOrEmpty(id))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            // Irtaxid holds the Taxid of the row it refers to. Both sets compare without regard to
            // case, so "ab" and "AB" match.
            var referencedByIns2Or4 = rows
                .Where(i => i.Ins == (int)InvoiceIns.Ins2 || i.Ins == (int)InvoiceIns.Ins4)
                .Select(i => i.Irtaxid)
                .Where(id => !string.IsNullOrEmpty(id))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            // Aggregates for خالص
            var khalesRows = asliRows
                .Where(i => !string.IsNullOrEmpty(i.Taxid)
                            && !cancelledByIns3.Contains(i.Taxid)
                            && !referencedByIns2Or4.Contains(i.Taxid))
                .ToList();

            // Rows with Ins 2 or 4 are added to the net figure under the same rule as rows with
            // Ins 1. For example, take row A with Ins 1, row C with Ins 4 and Irtaxid A, and row B
            // with Ins 2 and Irtaxid A. Then A drops out as referenced, while C and B stay in,
            // giving a count of 2. Rows with Ins 3 never count here.
            var unmatchedInsideRows = rows
                .Where(i => (i.Ins == (int)InvoiceIns.Ins2 || i.Ins == (int)InvoiceIns.Ins4)
                            && !string.IsNullOrEmpty(i.Taxid)
                            && !cancelledByIns3.Contains(i.Taxid)
                            && !referencedByIns2Or4.Contains(i.Taxid))
                .ToList();
            // Rows with an empty Taxid are left out of the net figure even when nothing refers to
            // them.
            model.KhalesCount = khalesRows.Count + unmatchedInsideRows.Count;
            model.KhalesTavm = khalesRows.Sum(i => i.Tvam ?? 0) + unmatchedInsideRows.Sum(i => i.Tvam ?? 0);
            model.KhalesTbill = khalesRows.Sum(i => i.Tbill ?? 0) + unmatchedInsideRows.Sum(i => i.Tbill ?? 0);

            return model;
        }

        /// <summary>
        /// Takes the same sent, successful rows as GetInvoiceCardData, but one set of referenced
        /// Taxids is built from every row, with Ins 3 included. A row referred to by any other row
        /// is excluded before the largest, smallest and most frequent buyer values are picked.
        /// </summary>
        public TopInvoiceSummary GetTopInvoiceSummary(string tins, long? fromDate = null, long? toDate = null)
        {
            // Query with date filters
            var query = _context.Invoices.AsNoTracking()
                .Where(i => i.Tins == tins && (i.SendStatus == UtilityConstant.InvoiceSended && i.SendResult == UtilityConstant.SUCCESS));

            if (fromDate.HasValue)
                query = query.Where(i => i.Indatim >= fromDate.Value);
            if (toDate.HasValue)
                query = query.Where(i => i.Indatim <= toDate.Value);

            // Project to columns we need and materialize
            var tupleList = query
                .Select(i => new
                {
                    InvoiceId = i.InvoiceId,
                    Ins = i.Ins,
                    Tbill = i.Tbill,
                    Taxid = i.Taxid,
                    Irtaxid = i.Irtaxid,
                    Tinb = i.Tinb,
                    Indatim = i.Indatim,
                    InsName = i.InsName
                })
                .ToList();

            // Collect all TAXIDs that are referenced by other invoices
            var referencedTaxIds = tupleList
                .Select(i => i.Irtaxid)
                .Where(taxId => !string.IsNullOrEmpty(taxId))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            // Filter out invoices that are referenced by other invoices
            var filteredData = tupleList
                .Where(i => (i.Ins == (int)InvoiceIns.Ins1 || i.Ins == (int)InvoiceIns.Ins2 || i.Ins == (int)InvoiceIns.Ins4) &&
                           !string.IsNullOrEmpty(i.Taxid) &&
                           !referencedTaxIds.Contains(i.Taxid))
                .ToList();

            var summary = new TopInvoiceSummary();

            // Every model is always filled, with HasData marking whether the others hold values.
            // Callers never get null members.
            if (filteredData.Any())
            {
                // Find max Tbill
                var maxInvoice = filteredData.OrderByDescending(i => i.Tbill ?? 0).First();
                // Find min Tbill
                var minInvoice = filteredData.OrderBy(i => i.Tbill ?? 0).First();

                // Both picks order by Tbill with null treated as 0, and the reported Tbill is that
                // same value. OrderBy is stable, so a tie goes to the earlier row in the fetched
                // list. With a single row, the max and min are the same invoice.
                summary.MaxTbillInvoice = new TopInvoiceModel
                {
                    HasData = true,
                    InvoiceId = maxInvoice.InvoiceId,
                    Taxid = maxInvoice.Taxid,
                    Tbill = maxInvoice.Tbill ?? 0,
                    InsName = maxInvoice.InsName,
                    Indatim = maxInvoice.Indatim
                };

                summary.MinTbillInvoice = new TopInvoiceModel
                {
                    HasData = true,
                    InvoiceId = minInvoice.InvoiceId,
                    Taxid = minInvoice.Taxid,
                    Tbill = minInvoice.Tbill ?? 0,
                    InsName = minInvoice.InsName,
                    Indatim = minInvoice.Indatim
                };

                // Find TINB with highest invoice count
                var topTinb = filteredData
                    .Where(i => !string.IsNullOrEmpty(i.Tinb))
                    .GroupBy(i => i.Tinb)
                    .OrderByDescending(g => g.Count())
                    .FirstOrDefault();

                // The grouping compares Tinb case-sensitively. Tied groups keep first-appearance
                // order, so the earliest such Tinb wins. The result is null only when every
                // remaining row has an empty Tinb.
                if (topTinb != null)
                {
                    summary.TopTinb = new TopTinbModel
                    {
                        HasData = true,
                        Tinb = topTinb.Key,
                        Count = topTinb.Count()
                    };
                }
                else
                {
                    summary.TopTinb = new TopTinbModel { HasData = false };
                }
            }
            else
            {
                // No data available
                summary.MaxTbillInvoice = new TopInvoiceModel { HasData = false };
                // Reached when no sent, successful row for the seller in the range is left
                // unreferenced with a non-empty Taxid.
                summary.MinTbillInvoice = new TopInvoiceModel { HasData = false };
                summary.TopTinb = new TopTinbModel { HasData = false };
            }

            return summary;
        }
    }
}
