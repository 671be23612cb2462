/*
 * Hands a parameter-dependent object, its used parameters and a catalog to
 * Paneles.PanelConfigurarParametros.ShowIfNeeded, and skips that call when there are no
 * parameters.
 */
using ValmeZo;
using Sydadex.Sql;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel
{
    public static class ExtensionesDeIParameterDependent
    {
        public static void RequestParameters(this IParameterDependent pd, IEnumerable<Parameter> usedParameters, ICommonCatalog cat)
        {
            if (usedParameters.IsNullOrEmpty() == false)
            {
                Paneles.PanelConfigurarParametros.ShowIfNeeded(pd, usedParameters, cat);
            }
        }
    }
}
