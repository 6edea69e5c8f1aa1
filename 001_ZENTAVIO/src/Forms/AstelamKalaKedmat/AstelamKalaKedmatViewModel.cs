/*
 * View model with no state or behavior beyond its ViewModelBase base class.
 */
using System.Windows;
using ZENTAVIO.CustomerMassageBox;
using ZENTAVIO.Database;
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.AstelamKalaKedmat
{
    public class AstelamKalaKedmatViewModel : ViewModelBase
    {
        public AstelamKalaKedmatViewModel()
        {
        }
    }
}
