/*
 * Holds a sentence and a selection flag, each raising a change notification through ViewModelBase
 * on every assignment, whether or not the value differs.
 */
using ZENTAVIO.Utility;

namespace ZENTAVIO.Forms.InvoiceFromExcel.Model
{
    public class SentenceModel : ViewModelBase
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        /// <summary>
        /// Null until first assigned, despite the non-nullable type.
        /// </summary>
        private string _sentence;
        public string Sentence
        {
            get => _sentence;
            set
            {
                _sentence = value;
                OnPropertyChanged(nameof(Sentence));
            }
        }
    }
}
