/*
 * Bundles one AppDbContext with five repositories, SaveChanges and Rollback; as IDisposable it can
 * be held in a using block.
 */
using System;

namespace ZENTAVIO.Database
{
    public interface IUnitOfWork : IDisposable
    {
        AppDbContext Context { get; }
        ICompanyRepository Companies { get; }
        IInvoiceRepository Invoices { get; }
        IInvoiceItemRepository InvoiceItems { get; }
        IKalaKedmatRepository KalaKedmat { get; }
        ICustomerRepository Customers { get; }
        int SaveChanges();
        void Rollback();
    }
}
