/*
 * Holds one AppDbContext and five repositories built on it, so they all share a single change
 * tracker. SaveChanges writes whatever is still pending. Rollback walks the tracked entries: it
 * reloads modified and deleted ones from the database and detaches added ones. Dispose disposes
 * the context, after which none of the repositories can be used.
 */
using System;
using System.Data;
using System.Data.Common;
using ZENTAVIO.Database;

namespace ZENTAVIO.Database
{
    public class UnitOfWork : IUnitOfWork, IDisposable
    {
        public AppDbContext Context { get; }
        /// <summary>
        /// Every repository receives this same context instance, so changes made through one are
        /// visible to, and saved by, the others.
        /// </summary>
        public UnitOfWork(AppDbContext context)
        {
            Context = context;
            Companies = new CompanyRepository(Context);
            Invoices = new InvoiceRepository(Context);
            InvoiceItems = new InvoiceItemRepository(Context);
            KalaKedmat = new KalaKedmatRepository(Context);
            Customers = new CustomerRepository(Context);
        }

        public ICompanyRepository Companies { get; }
        public IInvoiceRepository Invoices { get; }
        public IInvoiceItemRepository InvoiceItems { get; }
        public IKalaKedmatRepository KalaKedmat { get; }
        public ICustomerRepository Customers { get; }

        public int SaveChanges()
        {
            // Returns the number of state entries written to the database.
            return Context.SaveChanges();
        }

        public void Rollback()
        {
            foreach (var entry in Context.ChangeTracker.Entries())
            {
                // Unchanged and Detached entries are left as they are.
                switch (entry.State)
                {
                    case Microsoft.EntityFrameworkCore.EntityState.Modified:
                    case Microsoft.EntityFrameworkCore.EntityState.Deleted:
                        // داده اصلی از دیتابیس دوباره خوانده می‌شود و property های changed پاک می‌شوند
                        entry.Reload();
                        break;

                    case Microsoft.EntityFrameworkCore.EntityState.Added:
                        // فقط برمیگردیم به حالت Detached تا تراکنش لغو شده
                        entry.State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                        break;
                }
            }
        }


        private bool _disposed = false;

        /// <summary>
        /// A disposing value of false skips the context, and _disposed makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Context.Dispose();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the context, so a finalizer call is not needed.
            GC.SuppressFinalize(this);
        }



    }
}
