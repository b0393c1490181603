using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// A row of the search and time lock popups' lists: the criterion's name (Text1 of the tile) and its chosen value
    /// (Text2), disabled while it cannot be chosen. A change is told to the bound tile.
    /// </summary>
    internal class CriteriaListItemData : INotifyPropertyChanged
    {
        private string name;
        private string fieldValue;
        private bool isDisabled;
        private bool isSelected;
        private bool isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public CriteriaListItemData(string name, string fieldValue, bool isDisabled)
        {
            this.name = name;
            this.fieldValue = fieldValue;
            this.isDisabled = isDisabled;
        }

        public string Name
        {
            get => name;
            set { name = value; OnPropertyChanged(); OnPropertyChanged(nameof(Text1)); }
        }

        public string FieldValue
        {
            get => fieldValue;
            set { fieldValue = value; OnPropertyChanged(); OnPropertyChanged(nameof(Text2)); }
        }

        public string Text1 => name;

        public string Text2 => fieldValue;

        public bool IsDisabled
        {
            get => isDisabled;
            set { isDisabled = value; OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            get => isSelected;
            set { isSelected = value; OnPropertyChanged(); }
        }

        public bool IsChecked
        {
            get => isChecked;
            set { isChecked = value; OnPropertyChanged(); }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
