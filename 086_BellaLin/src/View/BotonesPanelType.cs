/*
 * Base for ribbon split-check buttons that each stand for a set of panel families, given by the
 * abstract SuperTypes. A button shows checked while its PanelType dependency property belongs to
 * one of those families. It remembers the last type chosen within its families, and a click on the
 * main part restores that type. CambiarPanelTypeCommand sets PanelType directly from a command
 * parameter, for example from the drop-down items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValmeZo;
using DorsaVel;
using DevExpress.Xpf.Bars;

namespace BellaLin.View
{
    public abstract class BotonesPanelType : BarSplitCheckItem
    {
        /// <summary>
        /// Each change runs PanelType_Changed, which recomputes IsChecked and, for a matching
        /// family, updates the remembered type and the glyph.
        /// </summary>
        public static readonly DependencyProperty PanelTypeProperty = DependencyProperty.Register("PanelType", typeof(PanelType), typeof(BotonesPanelType), new FrameworkPropertyMetadata(new PropertyChangedCallback(PanelType_Changed)));
        /// <summary>
        /// Stays null until a type from this button's families is set, so PreViousPanelType has to
        /// supply a fallback.
        /// </summary>
        private PanelType? _PreviousPanelType;

        public PanelType PreViousPanelType
        {
            get
            {
                PanelType Resultado;
                if (_PreviousPanelType == null)
                {
                    // No type has been remembered yet, so the default type of the first listed
                    // family is used. This makes the order of SuperTypes matter.
                    Resultado = SuperTypes.First().DefaultPanelType();
                }
                else
                {
                    Resultado = (PanelType)_PreviousPanelType;
                }

                return Resultado;
            }
        }

        public BotonesPanelType()
        {
            _PreviousPanelType = null;
            // The parameter is run through Convert.ToInt32 before the cast, so a string such as
            // "3" from XAML becomes (PanelType)3.
            CambiarPanelTypeCommand = new Comando(a => CambiarPanelType((PanelType)Convert.ToInt32(a)));
            // Sets IsChecked once from the property's initial value, because the change callback
            // does not run for that value.
            ComprobarChecked();

            // A click on the main part brings back the last type this button saw, not the family
            // default.
            Command = new Comando(a => SetPreviousPanelType());
        }

        public PanelType PanelType
        {
            get
            {
                return (PanelType)Convert.ToInt32(GetValue(PanelTypeProperty));
            }

            set
            {
                SetValue(PanelTypeProperty, value);
            }
        }

        private static void PanelType_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var Boton = (BotonesPanelType)obj;
            Boton.ComprobarChecked();
            // Only a matching button records the type and takes its image. The other buttons keep
            // their earlier glyph and remembered type.
            if (Boton.Seleccionado)
            {
                Boton._PreviousPanelType = Boton.PanelType;
                Boton.LargeGlyph = Boton.PanelType.Image();
            }
        }

        private void ComprobarChecked()
        {
            IsChecked = Seleccionado;
        }

        private bool Seleccionado
        {
            get
            {
                return SuperTypes.Contains(PanelType.SuperType());
            }
        }

        private Comando _CambiarPanelTypeCommand;
        public Comando CambiarPanelTypeCommand
        {
            get
            {
                return _CambiarPanelTypeCommand;
            }

            set
            {
                _CambiarPanelTypeCommand = value;
            }
        }

        private void CambiarPanelType(PanelType ct)
        {
            PanelType = ct;
        }

        private void SetPreviousPanelType()
        {
            PanelType = PreViousPanelType;
        }

        /// <summary>
        /// Each subclass lists its families here. The first entry is the fallback for
        /// PreViousPanelType.
        /// </summary>
        protected abstract IEnumerable<PanelSuperType> SuperTypes
        {
            get;
        }
    }
}
