/*
 * Contract for invoices: CRUD where even delete by id returns a bool, status lists and counts
 * filtered by a tins string, duplicate-checking and SafeUpdate writes, and summaries over an
 * optional fromDate to toDate range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;
using ZENTAVIO.Forms.Home.Helper;

namespace ZENTAVIO.Database
{
    public interface IInvoiceRepository
    {
        /// <summary>
        /// GetAll returns IQueryable, so callers can add filters or paging before the query runs,
        /// unlike the IEnumerable results of the other repositories.
        /// </summary>
        IQueryable<InvoiceModel> GetAll();
        InvoiceModel GetById(int id);
        bool Add(InvoiceModel invoice);
        bool Update(InvoiceModel invoice);
        bool Delete(int id);
        IEnumerable<InvoiceModel> GetNotSendInvoices(string _tins);
        IEnumerable<InvoiceModel> GetFailedInvoices(string _tins);
        IEnumerable<InvoiceModel> GetInProgressInvoices(string _tins);
        IEnumerable<InvoiceModel> GetNotFoundInvoices(string _tins);
        (int FailedCount, int InProgressCount, int Not_FoundCount, int SuccesCount, int NotSendCount) GetInvoiceStatusCounts(
            string _tins, long? fromDate = null, long? toDate = null);
        IEnumerable<InvoiceModel> FindByCondition(Expression<Func<InvoiceModel, bool>> expression);
        Task AddAsync(InvoiceModel invoice);
        bool UpdateWithCheckRepeat(InvoiceModel invoice);
        bool AddWithCheckRepeat(InvoiceModel invoice);
        bool Any(Expression<Func<InvoiceModel, bool>> predicate);
        bool SafeUpdate(InvoiceModel invoice);
        /// <summary>
        /// Both date bounds default to null, so callers may pass only tins.
        /// </summary>
        InvoiceCardModel GetInvoiceCardData(string tins, long? fromDate = null, long? toDate = null);
        TopInvoiceSummary GetTopInvoiceSummary(string tins, long? fromDate = null, long? toDate = null);
    }
}
