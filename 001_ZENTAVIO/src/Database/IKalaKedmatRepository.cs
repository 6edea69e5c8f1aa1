/*
 * Contract for the goods/services table, matching the company repository except for Remove: reads
 * by id, all or expression, bool adds and updates with duplicate-checking variants, an async add,
 * and deletes by id or entity.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database
{
    public interface IKalaKedmatRepository
    {
        IEnumerable<KalaKedmatModel> GetAll();
        KalaKedmatModel GetById(int id);
        bool Add(KalaKedmatModel kalaKedmat);
        bool Update(KalaKedmatModel kalaKedmat);
        void Delete(int id);
        bool Delete(KalaKedmatModel kalaKedmat);
        IEnumerable<KalaKedmatModel> FindByCondition(Expression<Func<KalaKedmatModel, bool>> expression);
        Task AddAsync(KalaKedmatModel kalaKedmat);
        bool UpdateWithCheckRepeat(KalaKedmatModel kalaKedmat);
        bool AddWithCheckRepeat(KalaKedmatModel kalaKedmat);
    }
}
