/*
 * Provides two static events that broadcast a company change and a default-company change. Raising
 * an event calls each subscriber synchronously on the caller's thread, and with no subscribers
 * nothing happens. Subscribers stay referenced by the static event until they unsubscribe.
 */
using System;
using ZENTAVIO.BaseModels;

namespace ZENTAVIO.Helper
{
    public static class CompanyMessenger
    {
        public static event Action<CompanyModel>? OnCompanyChanged;

        public static void ChangeCompany(CompanyModel newCompany)
        {
            OnCompanyChanged?.Invoke(newCompany);
        }
    }

    public static class DefaultCompanyChangeMessenger
    {
        public static event Action<CompanyModel>? OnDefaultCompanyChanged;

        public static void DefaultChangeCompany(CompanyModel newCompany)
        {
            OnDefaultCompanyChanged?.Invoke(newCompany);
        }
    }
}
