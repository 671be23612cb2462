/*
 * Edits a Sheet through a view model. The combo box offers every PropagationMode value, and saving
 * is refused while the name is empty.
 */
using ValmeZo.Language;
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;

namespace BellaLin.View
{
	public partial class PanelPropiedadesHoja : PanelBase
	{

		public PanelPropiedadesHoja(Sheet hoja) : base(Literals.SheetProperties, "sheet-properties")
		{
			InitializeComponent();
			this.cbModoPropagacion.ItemsSource = EnumItem<PropagationMode>.GetValues();
			this.EstablecerViewModel(hoja, false);
			this.IsHeightSizable = false;
		}

		public override bool GuardarCambios()
		{
			// A null or empty name blocks the save with a message, but a name made only of spaces
			// passes this check.
			if (string.IsNullOrEmpty(this.Nombre))
			{
				Common.UserInteraction.Box(Literals.ThePanelNameCannotBeLeftBlank);
				return false;
			}
			return base.GuardarCambios();
		}

	}
}
