/*
 * Pairs a display name with a chosen header; the invoice view matches DisplayName against each
 * property's TgDisplayName attribute to build grid columns, and SelectedHeader raises
 * PropertyChanged on every assignment, even when unchanged.
 */
using System.ComponentModel;

namespace ZENTAVIO.Forms.InvoiceFromExcel.Model
{
    public class MappingModel : INotifyPropertyChanged
    {
        public string? DisplayName { get; set; }
        private string? _selectedHeader;
        public string? SelectedHeader
        {
            get
            {
                return _selectedHeader;
            }
            set
            {
                _selectedHeader = value;
                OnPropertyChanged(nameof(SelectedHeader));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
