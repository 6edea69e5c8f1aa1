/*
 * Contract for storing companies: reads (all, by id, by expression), bool-returning add and
 * update, an async add, duplicate-checking add and update, and three deletes: by id, by entity
 * returning bool, and Remove.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database
{
    public interface ICompanyRepository
    {
        IEnumerable<CompanyModel> GetAll();
        CompanyModel GetById(int id);
        bool Add(CompanyModel company);
        bool Update(CompanyModel company);
        void Delete(int id);
        bool Delete(CompanyModel company);
        IEnumerable<CompanyModel> FindByCondition(Expression<Func<CompanyModel, bool>> expression);
        Task AddAsync(CompanyModel company);
        bool UpdateWithCheckRepeat(CompanyModel company);
        bool AddWithCheckRepeat(CompanyModel company);
        void Remove(CompanyModel company);
    }
}
