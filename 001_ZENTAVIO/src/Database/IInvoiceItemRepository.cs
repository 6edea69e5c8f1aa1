/*
 * Contract for invoice line items: void add, update and delete by id, plus a List of one invoice's
 * items by its id.
 */
using System.Collections.Generic;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database;

public interface IInvoiceItemRepository
{
    IEnumerable<InvoiceItemModel> GetAll();
    InvoiceItemModel GetById(int id);
    void Add(InvoiceItemModel invoiceDetail);
    void Update(InvoiceItemModel invoiceDetail);
    void Delete(int id);
    List<InvoiceItemModel> GetInvoiceDetailsByInvoiceId(int invoiceId);
}
