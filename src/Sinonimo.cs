/*
 * Maps one row of the SQLite table Sinonimi, keyed by li, and raises PropertyChanged when lm or ld
 * gets a new value so bound views refresh; li raises no notification.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SQLite;

namespace SelnoTra
{
    [Table("Sinonimi")]
    public class Sinonimo: INotifyPropertyChanged
    {
        private string _lm;
        private string _ld;
        public event PropertyChangedEventHandler PropertyChanged;

        [PrimaryKey]
        public string li { get; set; }
        public string lm {
            get { return _lm; }
            set {
                // An equal value returns early, so no change notification is raised.
                if (_lm == value)
                    return;

                _lm = value;
                OnPropertyChanged();
            }
        }
        public string ld {
            get { return _ld; }
            set {
                if (_ld == value)
                    return;

                _ld = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling setter's name, so lm and ld report themselves
        /// without string literals.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
