/*
 * Reads and writes customer rows through the shared AppDbContext, saving each change immediately.
 * GetAll, GetById, Add, Update and Delete(CustomerModel) catch any exception, show an error dialog
 * naming the method, and return an empty list, null or false; Delete(int), FindByCondition and
 * AddAsync let exceptions reach the caller. No duplicate check runs before saving, so a rejected
 * insert shows up only through the exception caught in Add.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Database
{
    public class CustomerRepository : ICustomerRepository
    {
        /// <summary>
        /// Shared with any other user of the same context, so entities tracked here stay tracked
        /// between calls.
        /// </summary>
        private readonly AppDbContext _context;

        public CustomerRepository(AppDbContext context)
        {
            _context = context;
        }

        // بازیابی تمام شرکت‌ها
        public IEnumerable<CustomerModel> GetAll()
        {
            try
            {
                // Materialized inside the try so load failures are caught here and turned into an
                // empty result.
                return _context.tblCustomer.ToList();

            }
            catch (Exception ex)
            {
                var messageTittle = @"اطلاعات با موفقیت فراخوانی نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CustomerRepository)}.{nameof(CustomerRepository.GetAll)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return Enumerable.Empty<CustomerModel>();
            }
        }

        // بازیابی شرکت براساس ID
        public CustomerModel GetById(int id)
        {
            try
            {
                // Returns a tracked instance without querying when one is already loaded,
                // otherwise queries by key; null when absent or on error.
                return _context.tblCustomer.Find(id);

            }
            catch (Exception ex)
            {
                var messageTittle = @"اطلاعات با موفقیت فراخوانی نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CustomerRepository)}.{nameof(CustomerRepository.GetById)}({id})" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return null;
            }
        }

        // اضافه کردن شرکت جدید
        public bool Add(CustomerModel customer)
        {
            try
            {
                // Customers added or updated here are stored with IsSelected false.
                customer.IsSelected = false;
                _context.tblCustomer.Add(customer);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // The failed customer is no longer tracked, so a later save on this shared context
                // does not try it again.
                _context.Entry(customer).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر ثبت نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CustomerRepository)}.{nameof(CustomerRepository.Add)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // به روز رسانی شرکت
        public bool Update(CustomerModel customer)
        {
            try
            {
                customer.IsSelected = false;
                // Marks every property modified; a second tracked instance with the same key makes
                // EF Core throw, which lands in the catch.
                _context.tblCustomer.Update(customer);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Detached after failure so the rejected changes are not written by the next save
                // on this shared context.
                _context.Entry(customer).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر ویرایش نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CustomerRepository)}.{nameof(CustomerRepository.Update)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // حذف شرکت
        public void Delete(int id)
        {
            // Missing ids do nothing; exceptions from Find or SaveChanges propagate because
            // nothing is caught here.
            var customer = _context.tblCustomer.Find(id);
            if (customer != null)
            {
                _context.tblCustomer.Remove(customer);
                _context.SaveChanges();
            }
        }
        public bool Delete(CustomerModel customer)
        {
            try
            {
                _context.tblCustomer.Remove(customer);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Clears the Deleted mark set by Remove so a later save does not retry the
                // deletion.
                _context.Entry(customer).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر حذف نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CustomerRepository)}.{nameof(CustomerRepository.Delete)}" + Environment.NewLine + ex.Message;
                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // پیدا کردن شرکت‌ها با استفاده از شرایط خاص
        public IEnumerable<CustomerModel> FindByCondition(Expression<Func<CustomerModel, bool>> expression)
        {
            // The predicate is run by the database and the results copied to a list before
            // returning.
            return _context.tblCustomer.Where(expression).ToList();
        }

        // اضافه کردن شرکت به صورت آسنکرون
        public async Task AddAsync(CustomerModel customer)
        {
            // Both awaits pass errors to the caller; there is no dialog or detach on failure as in
            // Add.
            await _context.tblCustomer.AddAsync(customer);
            await _context.SaveChangesAsync();
        }
    }
}
