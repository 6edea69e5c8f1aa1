/*
 * Contract for storing customers, shaped like the company one but without duplicate-checking
 * variants or Remove: reads, bool-returning add, update and entity delete, delete by id, and an
 * async add.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Database
{
    public interface ICustomerRepository
    {
        IEnumerable<CustomerModel> GetAll();
        CustomerModel GetById(int id);
        bool Add(CustomerModel customer);
        bool Update(CustomerModel customer);
        void Delete(int id);
        bool Delete(CustomerModel customer);
        IEnumerable<CustomerModel> FindByCondition(Expression<Func<CustomerModel, bool>> expression);
        Task AddAsync(CustomerModel customer);
    }
}
