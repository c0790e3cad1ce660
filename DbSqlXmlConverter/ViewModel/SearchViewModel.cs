/*
 * Bindable state for a file search screen: the search text, a list of NFile results and an
 * observable collection of FileInPath entries.
 */
using DbSqlXmlConverter.model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DbSqlXmlConverter.ViewModel
{
    public class SearchViewModel : INotifyPropertyChanged
    {
        List<NFile> _NFileList = new List<NFile>();
        ObservableCollection<FileInPath> _FileInPath = new ObservableCollection<FileInPath>();
        string _Search;

        /// <summary>
        /// Raised with the changed property's name so that bound views refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Search
        {
            get { return _Search; }
            set
            {
                // Raises the event only when the value actually changes, so assigning the same
                // text twice notifies once.
                if (_Search != value)
                {
                    _Search = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<NFile> NFileList
        {
            get { return _NFileList; }
            set
            {
                // This compares references, so changing items inside the same list raises no
                // notification; only assigning a new list does.
                if (_NFileList != value)
                {
                    _NFileList = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<FileInPath> FileInPath
        {
            get { return _FileInPath; }
            set
            {
                if (_FileInPath != value)
                {
                    _FileInPath = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
