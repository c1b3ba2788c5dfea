using System.ComponentModel;

namespace Example
{
    /// <summary>
    /// A plain target object for a binding, as a view's text field would be.
    /// </summary>
    public class Label : INotifyPropertyChanged
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set { _text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
