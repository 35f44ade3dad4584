/*
 * A custom checkbox built from two images and a text label, where the checked state is kept only
 * by which image is visible, not by a field. Hovering swaps the plain label for a glowing copy of
 * the same text, and a click flips the images. Both are ignored while Enabled is false. Processing
 * shows the glow label separately from hover.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Elnevik.HistoryCleaner.Controls
{
	/// <summary>
	/// Interaction logic for CheckBox.xaml
	/// </summary>
	public partial class CheckBox : UserControl
	{
		#region Fields

		/// <summary>
		/// When false, the mouse handlers do nothing and the label turns gray. The images keep
		/// their current state.
		/// </summary>
		bool _enabled = true;
		bool _processing;

		#endregion Fields

		#region Constructors

		public CheckBox()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Properties

		public bool Processing
		{
			get { return _processing; }
			set
			{
				_processing = value;

				if (value)
				{
					lblGlow.Visibility = Visibility.Visible;
				}
				else
				{
					lblGlow.Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Hides the base ToolTip so the same tip is set on every label and image, and hovering any
		/// of them shows it. The getter reads only lblText's copy.
		/// </summary>
		public new object ToolTip
		{
			get { return lblText.ToolTip; }
			set
			{
				lblText.ToolTip = value;
				lblGlow.ToolTip = value;

				imgChecked.ToolTip = value;
				imgProcessing.ToolTip = value;
				imgUnChecked.ToolTip = value;
			}
		}

		public bool Checked
		{
			// Reads the state from imgChecked's visibility, so any code that changes that image's
			// visibility also changes this value.
			get { return (imgChecked.Visibility == Visibility.Visible); }
			set
			{
				if (value)
				{
					imgChecked.Visibility = Visibility.Visible;
					imgUnChecked.Visibility = Visibility.Hidden;
				}
				else
				{
					imgChecked.Visibility = Visibility.Hidden;
					imgUnChecked.Visibility = Visibility.Visible;
				}
			}
		}

		public string Text
		{
			get { return lblText.Text; }
			set
			{
				// Both labels hold the same text, so the hover swap between them does not change
				// the wording.
				lblText.Text = value;
				lblGlow.Text = value;
			}
		}

		public bool Enabled
		{
			get {return _enabled; }
			set 
			{
				_enabled = value;

				if (!_enabled)
				{
					lblText.Foreground = Brushes.Gray;
				}
				else
				{
					lblText.Foreground = Brushes.White;
				}
			}
		}

		#endregion Properties

		#region Methods

		private void check_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (_enabled)
			{
				// Inverts the state: a hidden checked image means the box is unchecked now, so it
				// becomes checked.
				Checked = (imgChecked.Visibility == Visibility.Hidden);
			}
		}

		private void check_MouseEnter(object sender, MouseEventArgs e)
		{
			if (_enabled)
			{
				lblGlow.Visibility = Visibility.Visible;
				lblText.Visibility = Visibility.Hidden;
			}
		}

		private void check_MouseLeave(object sender, MouseEventArgs e)
		{
			if (_enabled)
			{
				// Leaving hides the glow even when Processing had made it visible.
				lblGlow.Visibility = Visibility.Hidden;
				lblText.Visibility = Visibility.Visible;
			}
		}

		#endregion Methods
	}
}
