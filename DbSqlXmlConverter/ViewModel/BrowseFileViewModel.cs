/*
 * The browse page's bindable state: a title and the list of entries shown. Each setter stores the
 * value and raises PropertyChanged, naming the property through CallerMemberName.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DbSqlXmlConverter.ViewModel
{
    /// <summary>
    /// View model for the browse screen; like SearchViewModel, each setter raises PropertyChanged only
    /// when the new value differs.
    /// </summary>
    public class BrowseFileViewModel : INotifyPropertyChanged
    {
        string _Title;
        List<FileInPath> _FileInPath = new List<FileInPath>();

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<FileInPath> FileInPath
        {
            get { return _FileInPath; }
            set
            {
                // This compares references. Assigning a new list notifies the page, but adding to
                // or removing from the current list raises nothing, so changes must be made by
                // replacing the list.
                if (_FileInPath != value)
                {
                    _FileInPath = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
