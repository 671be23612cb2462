/*
 * A read-only text field whose button opens PanelDirectoryLocation, stores the returned
 * IDirectoryLocation as Value and shows its Localizator as text.
 */
using ValmeZo;using DorsaVel.Paneles;using System;using System.Windows;namespace DorsaVel.Controls
{
    public class DirectoryLocationSelectionField : TextBoxConBoton
    {
        private readonly Comando SelectDirectoryLocationCommand;
        static DirectoryLocationSelectionField()
        {
            // Sets the default DisplayMemberPath to Localizator and reuses
            // TextBoxValue.ValueChanged as its callback.
            TextBoxValue.DisplayMemberPathProperty.OverrideMetadata(typeof(DirectoryLocationSelectionField), new FrameworkPropertyMetadata("Localizator", new PropertyChangedCallback((a, b) => TextBoxValue.ValueChanged((TextBoxValue)a, b))));
        }
        public DirectoryLocationSelectionField()
        {
            this.SelectDirectoryLocationCommand = new Comando(a => this.SelectServerDirectory());
            this.IsReadOnly = true;
            this.ButtonCommand = this.SelectDirectoryLocationCommand;
        }
        private void SelectServerDirectory()
        {
            // The current Value is passed to Show, and whatever Show returns replaces it.
            this.Value = PanelDirectoryLocation.Show((IDirectoryLocation)this.Value);
        }
        protected override string TextoDelValue()
        {
            // Any other Value falls back to the base text.
            return this.Value is IDirectoryLocation
                ? ((IDirectoryLocation)this.Value).Localizator
                : base.TextoDelValue();
        }
    }
}
