/*
 * Reads and writes company rows through the shared AppDbContext, saving each change as soon as it
 * is made. GetAll, GetById, Add, Update and Delete(CompanyModel) catch any exception, show an
 * error dialog naming the failing method, and return an empty list, null or false instead of
 * throwing; Delete(int), FindByCondition and AddAsync let exceptions reach the caller. Add, Update
 * and Delete(CompanyModel) detach the entity after a failure so the context does not carry it into
 * the next save. The two CheckRepeat methods query for a company with the same Tins, CLIENT_ID,
 * BaseUlr and PrivatFilePath before saving, the same four columns the context declares as a unique
 * index.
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
    public class CompanyRepository : ICompanyRepository
    {
        /// <summary>
        /// One context serves all methods, so tracked entities and pending changes persist across
        /// calls until SaveChanges runs.
        /// </summary>
        private readonly AppDbContext _context;

        public CompanyRepository(AppDbContext context)
        {
            _context = context;
        }

        // بازیابی تمام شرکت‌ها
        public IEnumerable<CompanyModel> GetAll()
        {
            try
            {
                    // ToList runs the query here, inside the try, so a database failure is caught
                    // here rather than surfacing later during enumeration.
                    return _context.tblCompanies.ToList();

            }
            catch (Exception ex)
            {
                var messageTittle = @"اطلاعات با موفقیت فراخوانی نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CompanyRepository)}.{nameof(CompanyRepository.GetAll)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return Enumerable.Empty<CompanyModel>();
            }
        }

        // بازیابی شرکت براساس ID
         public CompanyModel GetById(int id)
        {
            try
            {
               // Find returns an already tracked instance without a query when one exists, and
               // null when no row has this key.
               return _context.tblCompanies.Find(id);

            }
            catch (Exception ex)
            {
                var messageTittle = @"اطلاعات با موفقیت فراخوانی نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CompanyRepository)}.{nameof(CompanyRepository.GetById)}({id})" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return null;
            }
        }

        // اضافه کردن شرکت جدید
        public bool Add(CompanyModel company)
        {
            try
            {
                // The flag is reset before saving, so rows added or updated here are stored
                // unselected.
                company.IsSelected = false;
                _context.tblCompanies.Add(company);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // The failed company is no longer tracked, so a later save on this shared context
                // does not try it again.
                _context.Entry(company).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر ثبت نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CompanyRepository)}.{nameof(CompanyRepository.Add)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // به روز رسانی شرکت
        public bool Update(CompanyModel company)
        {
            try
            {
                company.IsSelected = false;
                // Update marks the entity as modified so every column is written; if another
                // instance with the same key is already tracked, EF Core throws and the catch
                // below handles it.
                _context.tblCompanies.Update(company);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // As in Add, detaching keeps the failed update from being written by a later save
                // on this context.
                _context.Entry(company).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر ویرایش نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CompanyRepository)}.{nameof(CompanyRepository.Update)}" + Environment.NewLine + ex.Message;

                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // حذف شرکت
        public void Delete(int id)
        {
            // A missing id is silently ignored; unlike the overload below, errors here are not
            // caught.
            var company = _context.tblCompanies.Find(id);
            if (company != null)
            {
                _context.tblCompanies.Remove(company);
                _context.SaveChanges();
            }
        }
        public bool Delete(CompanyModel company)
        {
            try
            {
                _context.tblCompanies.Remove(company);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Detaching drops the Deleted mark left by Remove, so a later save does not try
                // the deletion again.
                _context.Entry(company).State = EntityState.Detached;
                var messageTittle = @"ایتم مورد نظر حذف نشد";
                var message = messageTittle + Environment.NewLine + Environment.NewLine + $"{nameof(ZENTAVIO)}.{nameof(ZENTAVIO.Database)}.{nameof(ZENTAVIO.Database.CompanyRepository)}.{nameof(CompanyRepository.Delete)}" + Environment.NewLine + ex.Message;
                CustomMessageBox.ShowDialog(message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        // پیدا کردن شرکت‌ها با استفاده از شرایط خاص
        public IEnumerable<CompanyModel> FindByCondition(Expression<Func<CompanyModel, bool>> expression)
        {
            // The expression is translated to SQL and the results are materialized immediately, so
            // callers get a finished list, not a deferred query.
            return _context.tblCompanies.Where(expression).ToList();
        }

        // اضافه کردن شرکت به صورت آسنکرون
        public async Task AddAsync(CompanyModel company)
        {
            await _context.tblCompanies.AddAsync(company);
            await _context.SaveChangesAsync();
        }


        public bool UpdateWithCheckRepeat(CompanyModel company)
        {
            // Example: editing company 5 so its four key values match company 3 finds item 3,
            // whose id differs, and the edit is refused; if the match is company 5 itself, the
            // update goes ahead.
            var item = FindByCondition(i => i.Tins == company.Tins && i.CLIENT_ID == company.CLIENT_ID && i.BaseUlr == company.BaseUlr && i.PrivatFilePath == company.PrivatFilePath).FirstOrDefault();
            if (item != null && item.CompanyId != company.CompanyId)
            {
                var tittle = @"تکراری بودن شرکت /شخص";
                var message = @"شرکت/شخص با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این ویرایش را ذخیره کنید" + Environment.NewLine + $" سریال داخلی = {item.Tins}" + Environment.NewLine + $" شناسه یکتای حافظه مالیاتی = {item.CLIENT_ID} " + Environment.NewLine + $" ادرس کلید خصوصی = {item.PrivatFilePath}" + Environment.NewLine + $" BaseUlr = {item.BaseUlr}" + Environment.NewLine;
                CustomMessageBox.Show(message, tittle);
                return false;
            }
            else
                return Update(company);
        }
        public bool AddWithCheckRepeat(CompanyModel company)
        {
            var item = FindByCondition(i => i.Tins == company.Tins && i.CLIENT_ID == company.CLIENT_ID && i.BaseUlr == company.BaseUlr && i.PrivatFilePath == company.PrivatFilePath).FirstOrDefault();
            // Any existing match refuses the add, since a new company has no row of its own that
            // could match.
            if (item == null)
            {
                return Add(company);
            }
            else
            {
                var tittle = @"تکراری بودن شرکت /شخص";
                var message = @"شرکت/شخص با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این ویرایش را ذخیره کنید" + Environment.NewLine + $" سریال داخلی = {item.Tins}" + Environment.NewLine + $" شناسه یکتای حافظه مالیاتی = {item.CLIENT_ID} " + Environment.NewLine + $" ادرس کلید خصوصی = {item.PrivatFilePath}"+ Environment.NewLine + $" BaseUlr = {item.BaseUlr}" + Environment.NewLine;
                CustomMessageBox.Show(message, tittle);
                return false;
            }
        }

        public void Remove(CompanyModel company)
        {
             // Only marks the company for deletion; nothing is written until some later
             // SaveChanges on the same context.
             _context.tblCompanies.Remove(company);
        }
     
    }
}
