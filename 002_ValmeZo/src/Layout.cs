using System.Collections.Generic;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// How a sheet lays out its panels: a group (Horitzontal, Vertical or Tabbed) of layouts, or a
    /// Terminal one that shows a panel. The file stores the panel by its place in the sheet's
    /// Paneles; the sheet links it back when it is opened.
    /// </summary>
    [SDL("LAYOUT")]
    public class Layout : ILayout
    {
        public LayoutOrientation Orientation { get; set; }
        public string ItemWidth { get; set; }
        public string ItemHeight { get; set; }
        public List<ILayout> Items { get; set; }

        [JsonIgnore]
        public DataPanel DataPanel { get; set; }

        int _PanelIndex = -1;
        public int PanelIndex
        {
            get => DataPanel?.Sheet is Sheet sheet ? sheet.Paneles.IndexOf(DataPanel) : _PanelIndex;
            set => _PanelIndex = value;
        }

        IEnumerable<ILayout> ILayout.Items => Items;
        IPanel ILayout.Panel => DataPanel;

        internal void Link(List<DataPanel> paneles)
        {
            if (Orientation == LayoutOrientation.Terminal)
                DataPanel = _PanelIndex >= 0 && _PanelIndex < paneles.Count ? paneles[_PanelIndex] : null;
            foreach (var item in Items.EmptyIfNull()) (item as Layout)?.Link(paneles);
        }
    }
}
