/*
 * Reads and writes invoice items through an injected AppDbContext; each add, update or delete
 * calls SaveChanges at once, so every write is committed on its own rather than batched.
 */
using System.Collections.Generic;
using System.Linq;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database;
public class InvoiceItemRepository: IInvoiceItemRepository
{
    #region init
    private readonly AppDbContext _context;

    private bool _disposed = false;

    public InvoiceItemRepository(AppDbContext context)
    {
        _context = context;
    }
    #endregion
    #region IEnumerable
    public IEnumerable<InvoiceItemModel> GetAll()
    {
        // Loads every invoice item into memory in one query.
        return _context.InvoiceItems.ToList();
    }

    public InvoiceItemModel GetById(int id)
    {
        // Find returns null when no item has this key.
        return _context.InvoiceItems.Find(id);
    }

    public void Add(InvoiceItemModel invoiceDetail)
    {
        _context.InvoiceItems.Add(invoiceDetail);
        _context.SaveChanges();
    }

    public void Update(InvoiceItemModel invoiceDetail)
    {
        _context.InvoiceItems.Update(invoiceDetail);
        _context.SaveChanges();
    }

    public void Delete(int id)
    {
        var invoiceDetail = _context.InvoiceItems.Find(id);
        // An unknown id is ignored, so a second delete of the same id saves nothing.
        if (invoiceDetail != null)
        {
            _context.InvoiceItems.Remove(invoiceDetail);
            _context.SaveChanges();
        }
    }

    public List<InvoiceItemModel> GetInvoiceDetailsByInvoiceId(int invoiceId)
    {
        // Returns an empty list, not null, when the invoice has no items.
        return _context.InvoiceItems.Where(d => d.InvoiceId == invoiceId).ToList();
    }
    #endregion
}
