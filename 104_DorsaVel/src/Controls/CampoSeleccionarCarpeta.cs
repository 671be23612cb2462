/*
 * Edits a directory path as text with a browse button and exposes it as a DirectoryInfo Value,
 * re-parsing the text on every change. When RelativePathFromDirectory is set, typed text may be
 * relative to it, and a Value inside it is shown relative to it, so both directions share one
 * base.
 */
using System;
using System.IO;
using System.Windows;
using ValmeZo;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{

	public class CampoSeleccionarCarpeta : TextBoxConBoton
	{

		public static readonly DependencyProperty RelativePathFromDirectoryProperty = DependencyProperty.Register("RelativePathFromDirectory", typeof(DirectoryInfo), typeof(CampoSeleccionarCarpeta));
		private string _CarpetaInicial;
		private string _titulo;

		public DirectoryInfo RelativePathFromDirectory
		{
			get => (DirectoryInfo) GetValue(RelativePathFromDirectoryProperty);
			set => SetValue(RelativePathFromDirectoryProperty, value);
		}

		public string CarpetaInicial
		{
			get => _CarpetaInicial;
			set => _CarpetaInicial = value;
		}

		public string Titulo
		{
			get
			{
				return string.IsNullOrEmpty(_titulo) ? Common.Language.Literals.SelectADirectory : _titulo;
			}
			set => _titulo = value;
		}

		static CampoSeleccionarCarpeta()
		{
			TextBoxValue.DisplayMemberPathProperty.OverrideMetadata(typeof(CampoSeleccionarCarpeta), new FrameworkPropertyMetadata("FullName", (a0, a1) => TextBoxValue.ValueChanged((TextBoxValue) a0, a1)));
		}

		public CampoSeleccionarCarpeta()
		{
			ButtonCommand = new Comando(a0 => BuscarDirectorio());
		}

		private void BuscarDirectorio()
		{

			// The initial-directory array lists the directory parsed from the current text ahead
			// of CarpetaInicial, and the dialog is owned by the window hosting this control.
			var options = new SelectFolderDialogOptions()
			{
				Title = Titulo,
				InitialDirectory = new DirectoryInfo[] { GetCurrentDirectoryInfo(), CarpetaInicial.ToDirectoryInfo() }.FirstNotNull(),
				CallingWindow = Window.GetWindow(this)
			};
			var selected = SelectFolderDialog.SelectFolder(options);
			if (selected is not null)
			{
				Value = selected;
			}

		}

		protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			// Skipped while text is being written from Value, so a displayed path is not parsed
			// back into Value.
			if (!IsUpdatingTextFromValue)
			{
				var directory = GetCurrentDirectoryInfo();
				IsUpdatingValueFromText = true;
				Value = directory;
				IsUpdatingValueFromText = false;
			}
		}

		protected override string TextoDelValue()
		{
			// Relative display needs a base directory and a DirectoryInfo Value contained in it;
			// any other case falls back to the base text.
			if (RelativePathFromDirectory is not null && Value is DirectoryInfo dirValue && RelativePathFromDirectory.Contains(dirValue))
			{
				return RelativePathFromDirectory.RutaRelativa(dirValue);
			}
			else
			{
				return base.TextoDelValue();
			}
		}

		private DirectoryInfo GetCurrentDirectoryInfo()
		{
			try
			{
				// Rooted text such as "C:\Data" is used directly. Relative text such as "sub" is
				// combined with RelativePathFromDirectory, or gives null when no base is set.
				// Paths that throw are caught below and give null.
				return Path.IsPathRooted(Text) ? new DirectoryInfo(Text) : RelativePathFromDirectory is not null ? RelativePathFromDirectory.CombineDirectory(Text) : null;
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
