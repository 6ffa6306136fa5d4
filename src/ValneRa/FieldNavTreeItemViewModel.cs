using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace ValneRa
{
	/// <summary>
	/// One node of the field navigator's trees: a merge block or a merge field (MailMergeItem)
	/// shown with its name and icon. Expanding a node expands its parents too, so a node found by
	/// the search is visible.
	/// </summary>
	public class FieldNavTreeItemViewModel : INotifyPropertyChanged
	{
		private string _name;
		private bool _isExpanded;
		private bool _isSelected;

		public FieldNavTreeItemViewModel(string name, object mailMergeItem, ImageSource image,
			FieldNavTreeItemViewModel parent = null)
		{
			_name = name;
			MailMergeItem = mailMergeItem;
			Image = image;
			Parent = parent;
			Children = new ObservableCollection<FieldNavTreeItemViewModel>();
		}

		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		public object MailMergeItem { get; }

		public ImageSource Image { get; }

		public ObservableCollection<FieldNavTreeItemViewModel> Children { get; }

		public FieldNavTreeItemViewModel Parent { get; }

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				_isExpanded = value;
				OnPropertyChanged("IsExpanded");

				if (_isExpanded && Parent != null)
					Parent.IsExpanded = true;
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
