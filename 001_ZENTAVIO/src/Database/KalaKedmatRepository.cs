/*
 * Reads and writes tblKalaKedmat rows through an Entity Framework Core context passed in from
 * outside. UnitOfWork passes the same context to its other repositories. GetAll, GetById, Add,
 * Update and Delete(entity) catch exceptions, show a modal error box over
 * UtilityConstant.ParentWindow, and return an empty sequence, null or false. Delete(int),
 * FindByCondition and AddAsync let exceptions through. The two CheckRepeat methods first look for
 * a row with the same Sstid and Vra, and on a conflicting match they show a modeless notice and
 * return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Database
{
    public class KalaKedmatRepository : IKalaKedmatRepository
    {
        private readonly AppDbContext _context;

        public KalaKedmatRepository(AppDbContext context)
        {
            // The context is not disposed here; UnitOfWork disposes it.
            _context = context;
        }

        public IEnumerable<KalaKedmatModel> GetAll()
        {
            try
            {
                // ToList runs the query inside the try, so database errors are caught here and not
                // later during enumeration.
                return _context.tblKalaKedmat.ToList();
            }
            catch (Exception ex)
            {
                string _message = $@"اطلاعات با موفقیت فراخوانی نشد{Environment.NewLine}{Environment.NewLine}ZENTAVIO.Database.KalaKedmatRepository.GetAll{Environment.NewLine}{ex.Message}";
                CustomMessageBox.ShowDialog(_message, "خطا", "E", UtilityConstant.ParentWindow);
                // An empty sequence, not null, so callers can enumerate the result without
                // checking.
                return Enumerable.Empty<KalaKedmatModel>();
            }
        }

        public KalaKedmatModel GetById(int id)
        {
            try
            {
                // Find returns an already tracked entity without a query, otherwise it queries by
                // key. It gives null for a missing id, the same value the catch returns.
                return _context.tblKalaKedmat.Find(id);
            }
            catch (Exception ex)
            {
                string _message = $@"اطلاعات با موفقیت فراخوانی نشد{Environment.NewLine}{Environment.NewLine}ZENTAVIO.Database.KalaKedmatRepository.GetById({id}){Environment.NewLine}{ex.Message}";
                CustomMessageBox.ShowDialog(_message, "خطا", "E", UtilityConstant.ParentWindow);
                return null;
            }
        }

        /// <summary>
        /// Returns false after the error dialog if SaveChanges fails. The entity is then no longer
        /// tracked, so a later save on the shared context does not try it again.
        /// </summary>
        public bool Add(KalaKedmatModel kalaKedmat)
        {
            try
            {
                // IsSelected is reset on the caller's object before it is tracked, so the object
                // keeps false even when the save fails.
                kalaKedmat.IsSelected = false;
                _context.tblKalaKedmat.Add(kalaKedmat);
                // SaveChanges writes every pending change on the shared context, not only this
                // entity.
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // If the entity is left attached as Added, a later SaveChanges on the same context
                // would try the insert again.
                _context.Entry(kalaKedmat).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                string _message = $@"ایتم مورد نظر ثبت نشد{Environment.NewLine}{Environment.NewLine}ZENTAVIO.Database.KalaKedmatRepository.Add{Environment.NewLine}{ex.Message}";
                CustomMessageBox.ShowDialog(_message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        public bool Update(KalaKedmatModel kalaKedmat)
        {
            try
            {
                kalaKedmat.IsSelected = false;
                // Update marks every property modified, so the whole row is written.
                _context.tblKalaKedmat.Update(kalaKedmat);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Detaching drops the pending modification so a later save on the shared context
                // does not resend it.
                _context.Entry(kalaKedmat).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                string _message = $@"ایتم مورد نظر ویرایش نشد{Environment.NewLine}{Environment.NewLine}ZENTAVIO.Database.KalaKedmatRepository.Update{Environment.NewLine}{ex.Message}";
                CustomMessageBox.ShowDialog(_message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        /// <summary>
        /// Outside any try: a missing id does nothing, and a database error propagates to the
        /// caller.
        /// </summary>
        public void Delete(int id)
        {
            var _kalaKedmat = _context.tblKalaKedmat.Find(id);
            if (_kalaKedmat != null)
            {
                _context.tblKalaKedmat.Remove(_kalaKedmat);
                _context.SaveChanges();
            }
        }

        public bool Delete(KalaKedmatModel kalaKedmat)
        {
            try
            {
                // Remove marks the entity Deleted; the row goes only when SaveChanges succeeds.
                _context.tblKalaKedmat.Remove(kalaKedmat);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Detaching clears the Deleted state so a later SaveChanges on the shared context
                // does not retry the delete.
                _context.Entry(kalaKedmat).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                string _message = $@"ایتم مورد نظر حذف نشد{Environment.NewLine}{Environment.NewLine}ZENTAVIO.Database.KalaKedmatRepository.Delete{Environment.NewLine}{ex.Message}";
                CustomMessageBox.ShowDialog(_message, "خطا", "E", UtilityConstant.ParentWindow);
                return false;
            }
        }

        public IEnumerable<KalaKedmatModel> FindByCondition(Expression<Func<KalaKedmatModel, bool>> expression)
        {
            // The expression is translated to a query over the table, and the results are loaded
            // at once.
            return _context.tblKalaKedmat.Where(expression).ToList();
        }

        /// <summary>
        /// Unlike Add, this neither resets IsSelected nor catches errors.
        /// </summary>
        public async Task AddAsync(KalaKedmatModel kalaKedmat)
        {
            await _context.tblKalaKedmat.AddAsync(kalaKedmat);
            await _context.SaveChangesAsync();
        }

        public bool UpdateWithCheckRepeat(KalaKedmatModel kalaKedmat)
        {
            bool _isSaved;
            // A duplicate means the same Sstid and the same Vra. For example, if id 5 holds Sstid
            // X with Vra 9, updating id 5 with those values passes, while id 7 with the same pair
            // is rejected.
            KalaKedmatModel? _kalaKedmatModel = FindByCondition(i => i.Sstid == kalaKedmat.Sstid
                                                                    && i.Vra == kalaKedmat.Vra).FirstOrDefault();

            if (_kalaKedmatModel != null && _kalaKedmatModel.KalaKedmatId != kalaKedmat.KalaKedmatId)
            {
                string _Title = "تکراری بودن کالا/خدمت";
                string _message = $@"کالا/خدمت با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این را ذخیره کنید{Environment.NewLine}" +
                    $@" شناسه کالا/خدمت = {_kalaKedmatModel.Sstid}{Environment.NewLine}" +
                    $@" نرخ مالیات بر ارزش افزوده = {_kalaKedmatModel.Vra} {Environment.NewLine}";
                // Show is modeless, so the method returns false without waiting for the notice to
                // close.
                CustomMessageBox.Show(_message, _Title);
                _isSaved = false;
            }
            else
            {
                // Update's own failure path still shows the error dialog and returns false.
                _isSaved = Update(kalaKedmat);
            }

            return _isSaved;
        }

        public bool AddWithCheckRepeat(KalaKedmatModel kalaKedmat)
        {
            bool _isSaved;
            KalaKedmatModel? _kalaKedmatModel = FindByCondition(i => i.Sstid == kalaKedmat.Sstid
                                                                    && i.Vra == kalaKedmat.Vra).FirstOrDefault();

            // On insert any match counts, since the new entity has no row of its own to exclude.
            if (_kalaKedmatModel == null)
            {
                _isSaved = Add(kalaKedmat);
            }
            else
            {
                string _Title = "تکراری بودن کالا/خدمت";
                string _message = $@"کالا/خدمت با مشخصات زیر در دیتابیس قبلا ذخیره شده، لذا نمی توانید این را ذخیره کنید{Environment.NewLine}" +
                    $@" شناسه کالا/خدمت = {_kalaKedmatModel.Sstid}{Environment.NewLine}" +
                    $@" نرخ مالیات بر ارزش افزوده = {_kalaKedmatModel.Vra} {Environment.NewLine}";
                CustomMessageBox.Show(_message, _Title);
                _isSaved = false;
            }

            return _isSaved;
        }

    }
}
