/*
 * Declares an empty BuyerMethods class whose only member is a parameterless constructor that does
 * nothing.
 */
using System.Net.Http;
using System.Text.Json;
using System.Windows;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Utility;

namespace ZENTAVIO.BuyerInfo
{
    public class BuyerMethods
    {
        public BuyerMethods()
        {
        }
    }
}
