/*
 * Edits a single file path as text with a browse button and exposes it as a FileInfo Value. The
 * button opens a file dialog. Typed text becomes a FileInfo either on every edit or only when
 * focus leaves, depending on UpdateFileOnTextChange; both routes go through UpdateFileFromText and
 * GetCurrentFileInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ValmeZo;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{

	public class CampoSeleccionarArchivo : TextBoxConBoton
	{

		public static readonly DependencyProperty AllowedExtensionsProperty = DependencyProperty.Register("AllowedExtensions", typeof(IEnumerable<FileExtensions>), typeof(CampoSeleccionarArchivo));

		public static readonly DependencyProperty CheckIfFileExistsProperty = DependencyProperty.Register("CheckIfFileExists", typeof(bool), typeof(CampoSeleccionarArchivo), new FrameworkPropertyMetadata(true));

		public static readonly DependencyProperty UpdateFileOnTextChangeProperty = DependencyProperty.Register("UpdateFileOnTextChange", typeof(bool), typeof(CampoSeleccionarArchivo), new FrameworkPropertyMetadata(true));

		static CampoSeleccionarArchivo()
		{
			// Sets this type's default display member path to FullName, the full-path property of
			// the FileInfo values it assigns, while keeping the shared TextBoxValue.ValueChanged
			// callback.
			TextBoxValue.DisplayMemberPathProperty.OverrideMetadata(typeof(CampoSeleccionarArchivo), new FrameworkPropertyMetadata("FullName", (a0, a1) => TextBoxValue.ValueChanged((TextBoxValue) a0, a1)));
		}

		public CampoSeleccionarArchivo()
		{
			ButtonCommand = new Comando(a0 => BuscarArchivo());
		}

		public IEnumerable<FileExtensions> AllowedExtensions
		{
			get => (IEnumerable<FileExtensions>) GetValue(AllowedExtensionsProperty);
			set => SetValue(AllowedExtensionsProperty, value);
		}

		public bool CheckIfFileExists
		{
			get => Conversions.ToBoolean(GetValue(CheckIfFileExistsProperty));
			set => SetValue(CheckIfFileExistsProperty, value);
		}

		public bool UpdateFileOnTextChange
		{
			get => Conversions.ToBoolean(GetValue(UpdateFileOnTextChangeProperty));
			set => SetValue(UpdateFileOnTextChangeProperty, value);
		}

		public void BuscarArchivo()
		{
			var file = OpenFileDialog.SelectFile(new OpenFileDialogOptions()
			{
				IsMultiselect = false,
				Extensions = AllowedExtensions,
				CheckFileExists = CheckIfFileExists
			});
			// A null result, as from a cancelled dialog, leaves the current Value unchanged.
			if (file is not null)
			{
				Value = file;
			}
		}

		protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			// With UpdateFileOnTextChange true (the default), Value follows every edit;
			// OnLostFocus handles the false case, so each setting uses exactly one of the two
			// paths.
			if (UpdateFileOnTextChange)
			{
				UpdateFileFromText();
			}
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);
			if (!UpdateFileOnTextChange)
			{
				UpdateFileFromText();
			}
		}

		protected virtual void UpdateFileFromText()
		{
			var file = GetCurrentFileInfo();
			// The flag is raised only around the assignment, marking this Value change as coming
			// from the text.
			IsUpdatingValueFromText = true;
			Value = file;
			IsUpdatingValueFromText = false;
		}

		protected virtual System.IO.FileInfo GetCurrentFileInfo()
		{
			try
			{
				// Only rooted text yields a FileInfo: "C:\x\a.txt" gives one whether or not the
				// file exists, while "docs\a.txt" gives null. Text that FileInfo rejects throws
				// and is caught below, also giving null.
				return System.IO.Path.IsPathRooted(Text) ? new System.IO.FileInfo(Text) : null;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
				return null;
			}
		}
	}

}
