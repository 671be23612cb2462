/*
 * Edits a list of bound-property mappings as ListView rows of four cells: target member, source
 * member, kind and many-to-many table. The constructor adds a fixed set of rows for the given
 * ColumnKind. The Collection setter then copies stored mappings onto the rows whose target matches
 * and fills the two member combos from the data source. The getter turns every row back into a
 * BoundProperty. Selecting a row shows editors whose handlers write into that row's cells, while
 * pickedMemberList rewrites the kind of all rows at once; the ignoreEvents and
 * ignoreSelectionChange flags stop handlers from reacting to values the code sets itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.DataBinding;

/// <summary>
/// Represents a Windows form that allows editing the BoundProperty collection.
/// </summary>
internal class MappingForm : Form
{   
    /// <summary>
    /// Initializes a new instance of the MappingForm class.
    /// </summary>
    public MappingForm(ColumnKind type)
    {
        // InitializeComponent must run first because it creates profileMembersList and the combos
        // and wires their handlers, and both the rows and the SelectedIndex assignment below rely
        // on them.
        InitializeComponent();

        // fill the list of available properties
        ListViewItem item = null;
        // Each case adds the rows for one ColumnKind. Every row holds four cells in the order
        // target, source, kind and table, which is the order that Collection and all handlers read
        // by index. A ColumnKind value with no case adds no rows, so the getter later returns an
        // empty list.
        switch (type)
        {
            case ColumnKind.Shape:
                // In most rows the first two cells come from the same call, so the source starts
                // out equal to the target. The opening row of every case is different: it uses two
                // different calls and so starts with a source that differs from its target.
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(26840), Strings.eb(26840), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28508), Strings.eb(28508), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28481), Strings.eb(28481), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28590), Strings.eb(28590), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28575), Strings.eb(28575), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28564), Strings.eb(28564), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28559), Strings.eb(28559), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28549), Strings.eb(28549), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28656), Strings.eb(28656), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28663), Strings.eb(28663), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28643), Strings.eb(28643), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28638), Strings.eb(28638), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28626), Strings.eb(28626), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28619), Strings.eb(28619), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28613), Strings.eb(28613), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28211), Strings.eb(28211), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28194), Strings.eb(28194), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                // The kind cell of this row is built from a different call than the rows above it,
                // so the getter may give it another PropertyType.
                item = new ListViewItem(new string[] { Strings.eb(28186), Strings.eb(28186), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                // Rows of this shape leave the source cell empty and fill the fourth cell instead,
                // so they start with a table value and no source member. They are still not grey,
                // because only one of the two cells needs text.
                item = new ListViewItem(new string[] { Strings.eb(28173), "", Strings.eb(28280), Strings.eb(28277) });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Link:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28250), Strings.eb(28250), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28255), Strings.eb(28255), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28245), Strings.eb(28245), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Label:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28237), Strings.eb(28237), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28226), Strings.eb(28226), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28351), Strings.eb(28351), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28340), Strings.eb(28340), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Container:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28332), Strings.eb(28332), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28313), Strings.eb(28313), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Table:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28296), Strings.eb(28296), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28301), Strings.eb(28301), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28295), Strings.eb(28295), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28405), Strings.eb(28405), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28390), Strings.eb(28390), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28374), Strings.eb(28374), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28354), Strings.eb(28354), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27953), Strings.eb(27953), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27936), Strings.eb(27936), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27920), Strings.eb(27920), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27904), Strings.eb(27904), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28018), Strings.eb(28018), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28004), Strings.eb(28004), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27989), Strings.eb(27989), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27974), Strings.eb(27974), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28080), Strings.eb(28080), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28074), Strings.eb(28074), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28064), Strings.eb(28064), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28059), Strings.eb(28059), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28043), Strings.eb(28043), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28146), Strings.eb(28146), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28120), Strings.eb(28120), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28106), Strings.eb(28106), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27711), Strings.eb(27711), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27684), Strings.eb(27684), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27658), Strings.eb(27658), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27760), Strings.eb(27760), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27736), Strings.eb(27736), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27712), Strings.eb(27712), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27831), Strings.eb(27831), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27806), Strings.eb(27806), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27778), Strings.eb(27778), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27902), Strings.eb(27902), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27892), Strings.eb(27892), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27887), Strings.eb(27887), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27857), Strings.eb(27857), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Gauge:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27840), Strings.eb(27840), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                // Like the last Shape row, this one starts with an empty source cell and a table
                // value.
                item = new ListViewItem(new string[] { Strings.eb(25404), "", Strings.eb(28280), Strings.eb(25397) });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25378), Strings.eb(25378), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25362), Strings.eb(25362), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25354), Strings.eb(25354), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25349), Strings.eb(25349), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27892), Strings.eb(27892), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25464), Strings.eb(25464), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25457), Strings.eb(25457), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25448), Strings.eb(25448), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25432), Strings.eb(25432), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25425), Strings.eb(25425), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25409), Strings.eb(25409), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                // This is another row that starts with a table value instead of a source member.
                item = new ListViewItem(new string[] { Strings.eb(25530), "", Strings.eb(28280), Strings.eb(25524) });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25506), Strings.eb(25506), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25488), Strings.eb(25488), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25482), Strings.eb(25482), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25472), Strings.eb(25472), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25476), Strings.eb(25476), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25593), Strings.eb(25593), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25585), Strings.eb(25585), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25582), Strings.eb(25582), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25555), Strings.eb(25555), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25540), Strings.eb(25540), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25139), Strings.eb(25139), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break; 

            case ColumnKind.Indicator:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25133), Strings.eb(25133), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25125), Strings.eb(25125), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25107), Strings.eb(25107), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25097), Strings.eb(25097), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25349), Strings.eb(25349), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25091), Strings.eb(25091), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25212), Strings.eb(25212), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25207), Strings.eb(25207), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25196), Strings.eb(25196), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25472), Strings.eb(25472), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.DockItem:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25133), Strings.eb(25133), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25186), Strings.eb(25186), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25125), Strings.eb(25125), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25191), Strings.eb(25191), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25349), Strings.eb(25349), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25207), Strings.eb(25207), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25183), Strings.eb(25183), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25472), Strings.eb(25472), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25173), Strings.eb(25173), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.Dock:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25125), Strings.eb(25125), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25349), Strings.eb(25349), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25207), Strings.eb(25207), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25472), Strings.eb(25472), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;

            case ColumnKind.GanttItem:
                item = new ListViewItem(new string[] { Strings.eb(27575), Strings.eb(27083), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25165), Strings.eb(25165), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25272), Strings.eb(25272), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25271), Strings.eb(25271), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25249), Strings.eb(25249), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25125), Strings.eb(25125), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25245), Strings.eb(25245), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25237), Strings.eb(25237), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25229), Strings.eb(25229), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25339), Strings.eb(25339), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25349), Strings.eb(25349), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(27892), Strings.eb(27892), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25207), Strings.eb(25207), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25432), Strings.eb(25432), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25325), Strings.eb(25325), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25409), Strings.eb(25409), Strings.eb(28177), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(28619), Strings.eb(28619), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25318), Strings.eb(25318), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25309), Strings.eb(25309), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                item = new ListViewItem(new string[] { Strings.eb(25472), Strings.eb(25472), Strings.eb(26685), "" });
                profileMembersList.Items.Add(item);
                break;
        }

        // OnPickedMemberListChange checks only ignoreSelectionChange, not ignoreEvents. Selecting
        // index 0 here therefore still runs its index-0 pass, which rewrites kind cells of the
        // rows just added before any stored mapping is applied. The flag only keeps the editor
        // handlers quiet.
        ignoreEvents = true;
        pickedMemberList.SelectedIndex = 0;
        ignoreEvents = false;
    }

    // handle right part of form (item properties)
    private void OnItemPropertiesChanged(object sender, EventArgs e)
    {
        // select appropriate edit field for constant or property
        if (profileMembersList.SelectedItems.Count > 0)
        {
            // reset common item properties
            customProperty.Visible = true;
            propertyCombo.Visible = true;
            pickedMemberCombo.Visible = true;
            manyToManyPropertyCombo.Visible = true;

            // Only the first selected row is edited. Both edit combos were made visible above, and
            // one of them is hidden again depending on the row's kind cell.
            ListViewItem item = profileMembersList.SelectedItems[0];
            // If the kind cell equals this value, the table combo stays and the source combo is
            // hidden; any other value hides the table combo instead.
            if (item.SubItems[2].Text != Strings.eb(25301))
                manyToManyPropertyCombo.Visible = false;
            else
                propertyCombo.Visible = false;

            // set edit field values
            ignoreEvents = true;
            // These assignments run under ignoreEvents. Without it, OnTextChanged,
            // OnPickedMemberChanged and OnManyToManyPropChanged would write the same values back
            // into the row and recolour it. OnPickedMemberChanged could also move
            // pickedMemberList.
            propertyCombo.Text = item.SubItems[1].Text;
            pickedMemberCombo.SelectedItem = item.SubItems[2].Text;
            manyToManyPropertyCombo.Text = item.SubItems[3].Text;
            ignoreEvents = false;

            // A row counts as mapped when its source cell or its table cell has text. Setting
            // Checked raises OnCustomPropertyChecked only when the value actually changes, and no
            // flag guards that handler.
            if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                customProperty.Checked = false;
            else
                customProperty.Checked = true;

            // An unmapped row shows only the checkbox, and its three editors stay hidden until it
            // is ticked.
            if (!customProperty.Checked)
            {
                propertyCombo.Visible = false;
                pickedMemberCombo.Visible = false;
                manyToManyPropertyCombo.Visible = false;
            }
        }
        else
        {
            // With no selection every editor is hidden, including the checkbox. This also happens
            // in the deselect step that a ListView raises before it selects another row.
            customProperty.Visible = false;
            propertyCombo.Visible = false;
            pickedMemberCombo.Visible = false;
            manyToManyPropertyCombo.Visible = false;
        }
    }

    /// <summary>
    /// Runs for every keystroke or pick in the editable source combo. It copies the text into the
    /// selected row's source cell and then recolours the row: grey when the source and table cells
    /// are both empty, black otherwise. OnPickedMemberChanged, OnManyToManyPropChanged and
    /// OnPickedMemberListChange repeat this same grey rule.
    /// </summary>
    private void OnTextChanged(object sender, EventArgs e)
    {
        // This returns while code is loading combo values, so those loads are not taken as user
        // edits.
        if (ignoreEvents)
            return;

        if (profileMembersList.SelectedItems.Count > 0)
        {
            ListViewItem item = profileMembersList.SelectedItems[0];
            item.SubItems[1].Text = propertyCombo.Text;

            if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                item.ForeColor = Color.Gray;
            else
                item.ForeColor = Color.Black;
        }  
    }

    /// <summary>
    /// Applies a kind picked in pickedMemberCombo to the selected row. It keeps at most one of the
    /// source and table cells, and it may move pickedMemberList to index 2 when the new kind no
    /// longer fits the bulk setting.
    /// </summary>
    private void OnPickedMemberChanged(object sender, EventArgs e)
    {
        if (ignoreEvents)
            return;

        if (profileMembersList.SelectedItems.Count > 0)
        {
            ListViewItem item = profileMembersList.SelectedItems[0];
            item.SubItems[2].Text = pickedMemberCombo.Text;

            // Moving pickedMemberList below would otherwise run the bulk rewrite of every row in
            // OnPickedMemberListChange. The flag limits the change to this one row.
            ignoreSelectionChange = true; 

            // For either of these two kinds, pickedMemberList moves to index 2 unless it is
            // already at index 1. For example, at index 0 it becomes 2; at index 1 it stays.
            if (pickedMemberCombo.Text == Strings.eb(25282) || pickedMemberCombo.Text == Strings.eb(24892))                    
                if (pickedMemberList.SelectedIndex != 1)
                    pickedMemberList.SelectedIndex = 2;

            // For either of these two kinds, pickedMemberList moves to index 2 unless it is
            // already at index 0.
            if (pickedMemberCombo.Text == Strings.eb(24887) || pickedMemberCombo.Text == Strings.eb(24867))                    
                if (pickedMemberList.SelectedIndex != 0)
                    pickedMemberList.SelectedIndex = 2;

            // This kind uses the table editor, so the source cell is cleared and the table combo
            // is shown. Every other kind clears the table cell and shows the source combo. After
            // this handler a row holds at most one of the two values.
            if (pickedMemberCombo.Text == Strings.eb(24867))
            {
                propertyCombo.Visible = false;
                manyToManyPropertyCombo.Visible = true;
                item.SubItems[1].Text = "";
            }
            else
            {
                propertyCombo.Visible = true;
                manyToManyPropertyCombo.Visible = false;
                item.SubItems[3].Text = "";
            }
                
                
            if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                item.ForeColor = Color.Gray;
            else
                item.ForeColor = Color.Black;

            // The flag is reset before leaving, so later user changes to pickedMemberList run the
            // bulk rewrite again.
            ignoreSelectionChange = false; 
        } 
    }

    /// <summary>
    /// Works like OnTextChanged but for the table combo. It copies the combo text into the selected
    /// row's fourth cell and applies the same grey rule.
    /// </summary>
    private void OnManyToManyPropChanged(object sender, EventArgs e)
    {
        if (ignoreEvents)
            return;

        if (profileMembersList.SelectedItems.Count > 0)
        {
            ListViewItem item = profileMembersList.SelectedItems[0];
            item.SubItems[3].Text = manyToManyPropertyCombo.Text;
            
            if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                item.ForeColor = Color.Gray;
            else
                item.ForeColor = Color.Black;
        }   
    }

    // handle pickedMemberList
    private void OnPickedMemberListChange(object sender, EventArgs e)
    {
        // OnPickedMemberChanged sets this flag while it adjusts this combo, so that adjustment
        // leaves the other rows alone. ignoreEvents is not checked here, so code that sets
        // SelectedIndex under ignoreEvents, as the constructor and the Collection setter do, still
        // triggers the rewrite.
        if (ignoreSelectionChange)
            return;

        // Index 2 leaves every kind cell as it is. The Collection setter picks it when stored
        // mappings fall into both of its groups.
        if (pickedMemberList.SelectedIndex == 2)    // member is selected
            return; 

        // Index 0 converts two kind values across all rows. It then clears the source cell of rows
        // that end up with the table kind.
        if (pickedMemberList.SelectedIndex == 0)    // collection members
        {
            foreach (ListViewItem item in profileMembersList.Items)
            {
                if (item.SubItems[2].Text == Strings.eb(24848))
                    item.SubItems[2].Text = Strings.eb(24842);

                if (item.SubItems[2].Text == Strings.eb(24838))
                    item.SubItems[2].Text = Strings.eb(24945);

                // The tests run in sequence, so a row converted on the line above is caught by
                // this test and loses its source cell in the same pass.
                if (item.SubItems[2].Text == Strings.eb(24945))
                    item.SubItems[1].Text = "";

                // fix the values of the edit fields
                if (profileMembersList.SelectedItems.Count > 0)
                {
                    // Only the selected row's editors are refreshed. ignoreEvents keeps
                    // OnPickedMemberChanged from reacting to the new SelectedItem.
                    if (profileMembersList.SelectedItems[0] == item)
                    {
                        ignoreEvents = true;
                        pickedMemberCombo.SelectedItem = item.SubItems[2].Text;

                        if (item.SubItems[2].Text == Strings.eb(24945))
                        {
                            propertyCombo.Visible = false;
                            manyToManyPropertyCombo.Visible = true;
                        }

                        ignoreEvents = false;
                    }                        
                }

                // Rows are recoloured after their cells may have been cleared. For example, a row
                // whose only value was its source turns grey here.
                if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                    item.ForeColor = Color.Gray;
                else
                    item.ForeColor = Color.Black;
            }
        }

        // The flag is held across the index-1 pass so its editor updates do not echo back. It is
        // reset at the end whichever index was handled.
        ignoreEvents = true; 

        // Index 1 applies the reverse pair of conversions to index 0. Rows left with the converted
        // value lose their table cell instead of their source cell.
        if (pickedMemberList.SelectedIndex == 1)    // reference members
        {
            foreach (ListViewItem item in profileMembersList.Items)
            {
                if (item.SubItems[2].Text == Strings.eb(24842))
                    item.SubItems[2].Text = Strings.eb(24848);

                if (item.SubItems[2].Text == Strings.eb(24945))
                    item.SubItems[2].Text = Strings.eb(24838);

                // As in the index-0 pass, this test sees the value that the line above may have
                // just written.
                if (item.SubItems[2].Text == Strings.eb(24838))
                    item.SubItems[3].Text = "";

                // fix the values of the edit fields
                if (profileMembersList.SelectedItems.Count > 0)
                {

                    if (profileMembersList.SelectedItems[0] == item)
                    {
                        ignoreEvents = true;
                        pickedMemberCombo.SelectedItem = item.SubItems[2].Text;

                        // When the selected row now holds this kind, it switches to the source
                        // editor. Other kinds keep whatever editor visibility they had.
                        if (item.SubItems[2].Text == Strings.eb(24838))
                        {
                            propertyCombo.Visible = true;
                            manyToManyPropertyCombo.Visible = false;
                        }

                        ignoreEvents = false;
                    }                        
                }

                if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                    item.ForeColor = Color.Gray;
                else
                    item.ForeColor = Color.Black;
            }
        }

        ignoreEvents = false; 
    }

    /// <summary>
    /// Runs whenever Checked changes, either from the user or from OnItemPropertiesChanged. Ticking
    /// shows the editors that fit the selected row's kind. Unticking hides them and discards the
    /// row's mapping.
    /// </summary>
    private void OnCustomPropertyChecked(object sender, EventArgs e)
    {
        if (customProperty.Checked)
        {
            propertyCombo.Visible = true;
            pickedMemberCombo.Visible = true;
            manyToManyPropertyCombo.Visible = true;

            if (profileMembersList.SelectedItems.Count > 0)
            {
                // As in OnItemPropertiesChanged, the kind cell selects one of the two combos. Here
                // the test is made against this value.
                if (profileMembersList.SelectedItems[0].SubItems[2].Text != Strings.eb(24942))
                    manyToManyPropertyCombo.Visible = false;
                else
                    propertyCombo.Visible = false;
            }
        }
        else
        {
            propertyCombo.Visible = false;
            pickedMemberCombo.Visible = false;
            manyToManyPropertyCombo.Visible = false;

            if (profileMembersList.SelectedItems.Count > 0)
            {
                ListViewItem item = profileMembersList.SelectedItems[0];
                // Both value cells are cleared and the kind cell is kept. The getter then still
                // returns the row, now with an empty source and an empty table.
                item.SubItems[1].Text = "";
                item.SubItems[3].Text = "";
                item.ForeColor = Color.Gray;
            }                
        }
    }

    /// <summary>
    /// Accepts IListSource, IList or array objects unless their type descriptor carries
    /// ListBindable(false). Anything else returns false before the attribute lookup, including
    /// null, because null matches no type test.
    /// </summary>
    private bool IsListType(object list)
    {
        if (list is IListSource || list is IList || list is Array)
        {
            ListBindableAttribute attr = (ListBindableAttribute)
                TypeDescriptor.GetAttributes(list)[typeof(ListBindableAttribute)];

            if (attr != null && !attr.ListBindable)
                return false;

            return true;
        }

        return false;
    }

    /// <summary>
    /// A byte[] property is accepted without any attribute check. Any other property is rejected
    /// only when it is marked ListBindable(false); properties with no such attribute pass.
    /// </summary>
    private bool IsBindable(PropertyDescriptor prop)
    {
        if (!typeof(byte[]).IsAssignableFrom(prop.PropertyType))
        {
            ListBindableAttribute attr = (ListBindableAttribute)
                prop.Attributes[typeof(ListBindableAttribute)];

            if (attr != null && !attr.ListBindable)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Uses a new BindingContext on each call, so the lookup shares no position or cached managers
    /// with the form's own context. The data member path selects which list's item properties are
    /// returned. The cast expects the context to return a CurrencyManager, and callers test the
    /// source with IsListType before calling.
    /// </summary>
    private PropertyDescriptorCollection GetListItemProperties(object dataSource, string dataMember)
    {
        CurrencyManager manager = (CurrencyManager)new BindingContext()[dataSource, dataMember];
        if (manager != null)
            return manager.GetItemProperties();

        return null;
    }

    /// <summary>
    /// Does the same lookup without a data member, so it gives the item properties of the source
    /// list itself. The Collection setter uses these for the table combo.
    /// </summary>
    private PropertyDescriptorCollection GetListItemProperties(object dataSource)
    {
        CurrencyManager manager = (CurrencyManager)new BindingContext()[dataSource];
        if (manager != null)
            return manager.GetItemProperties();

        return null;
    }

    /// <summary>
    /// Gets or sets the collection of BoundProperty objects currently in edit
    /// </summary>
    public BoundPropertyList Collection
    {
        // Builds a new BoundPropertyList on each read, with one BoundProperty per row in row
        // order, grey rows included. DataSource and DataMember are not assigned here.
        get
        {
            BoundPropertyList profile = new BoundPropertyList();

            foreach (ListViewItem item in profileMembersList.Items)
            {
                // Kind text that matches none of the five values below keeps this default,
                // PropertyType.Value.
                PropertyType ptType = PropertyType.Value;
                string kind = item.SubItems[2].Text;
                if (kind == Strings.eb(24923))
                    ptType = PropertyType.Value;
                else if (kind == Strings.eb(24913))
                    ptType = PropertyType.Reference;
                else if (kind == Strings.eb(24907))
                    ptType = PropertyType.Collection;
                else if (kind == Strings.eb(24902))
                    ptType = PropertyType.ManyToOne;
                else if (kind == Strings.eb(25010))
                    ptType = PropertyType.ManyToMany;

                string targetMember = item.SubItems[0].Text;
                string sourceMember = item.SubItems[1].Text;
                
                // Two target names are renamed on the way out. The setter has its own pair of
                // renames that it applies before matching stored targets against rows.
                if (targetMember == Strings.eb(25007))
                    targetMember = Strings.eb(24998);
                if (targetMember == Strings.eb(24981))
                    targetMember = Strings.eb(24960);

                // The constructor arguments are the source cell first, then the target, the kind
                // and the fourth cell as the many-to-many table.
                profile.Add(new BoundProperty(sourceMember, targetMember, ptType, item.SubItems[3].Text));
            }

            return profile;
        }

        set
        {
            // fix the pickedMemberList
            int pickedCode = -1;

            // fill members lists
            foreach (BoundProperty property in value)
            {
                foreach (ListViewItem item in profileMembersList.Items)
                {
                    // The rename happens before the comparison, so a stored target with that value
                    // matches the row that holds the renamed text.
                    string target = property.TargetMember;
                    if (target == Strings.eb(25075))
                        target = Strings.eb(25058);
                    if (target == Strings.eb(25049))
                        target = Strings.eb(25036);

                    // The row lookup compares the target cell with ordinal string equality. Stored
                    // mappings whose target matches no row are dropped, and rows without a mapping
                    // keep their constructor values.
                    if (item.SubItems[0].Text == target)
                    {
                        // Writes the kind cell for the stored PropertyType and folds it into
                        // pickedCode. The result is 1 when the matched mappings are only Reference
                        // or Collection, 0 when they are only ManyToOne or ManyToMany, 2 when both
                        // groups occur, and -1 when neither occurs. For example, Reference then
                        // ManyToOne goes from -1 to 1 to 2; Value mappings leave it unchanged.
                        switch (property.PropertyType)
                        {
                            case PropertyType.Value:
                                item.SubItems[2].Text = Strings.eb(25031);
                                break;
                            case PropertyType.Reference:
                                item.SubItems[2].Text = Strings.eb(24637);
                                if (pickedCode == -1)
                                    pickedCode = 1;
                                else if (pickedCode == 0)
                                    pickedCode = 2;
                                break;
                            case PropertyType.Collection:
                                item.SubItems[2].Text = Strings.eb(24631);
                                if (pickedCode == -1)
                                    pickedCode = 1;
                                else if (pickedCode == 0)
                                    pickedCode = 2;
                                break;
                            case PropertyType.ManyToOne:
                                item.SubItems[2].Text = Strings.eb(24610);
                                if (pickedCode == -1)
                                    pickedCode = 0;
                                else if (pickedCode == 1)
                                    pickedCode = 2;
                                break;
                            case PropertyType.ManyToMany:
                                item.SubItems[2].Text = Strings.eb(24606);
                                if (pickedCode == -1)
                                    pickedCode = 0;
                                else if (pickedCode == 1)
                                    pickedCode = 2;
                                break;
                        }

                        // Both value cells are copied as stored, whatever the kind.
                        item.SubItems[1].Text = property.SourceMember;
                        item.SubItems[3].Text = property.ManyToManyTable;

                        // Only greying is applied here, so a row that has a value keeps its
                        // current colour.
                        if (item.SubItems[1].Text == "" && item.SubItems[3].Text == "")
                            item.ForeColor = Color.Gray;
                        // The inner loop stops at the first matching row, so if two rows share a
                        // target cell only the first one receives the mapping.
                        break;
                    }
                }
            }

            // set picked member list
            if (pickedCode != -1)
            {
                ignoreEvents = true;
                // This runs only when a mapping set pickedCode. If the index actually changes from
                // the constructor's 0, OnPickedMemberListChange runs at index 1 and rewrites kind
                // cells of all rows, including those just loaded. Index 2 makes it return at once.
                pickedMemberList.SelectedIndex = pickedCode;
                ignoreEvents = false;
            }

            // fill members combos
            object dataSource = value.DataSource;
            string dataMember = value.DataMember;
            // A Type is turned into a list through a BindingSource, whose List is built from that
            // type, so that item properties can be read. If this throws, dataSource stays the
            // Type, IsListType rejects it, and both combos stay empty.
            if (dataSource is Type)
            {
                try
                {
                    dataSource = new BindingSource { DataSource = dataSource }.List;
                }
                catch { }
            }
            // The source combo gets the item properties of the list under DataMember. Non-bindable
            // properties are skipped, and so are those typed exactly IBindingList.
            if (IsListType(dataSource))
            {
                PropertyDescriptorCollection props = GetListItemProperties(dataSource, dataMember);
                if (props != null)
                    for (int p = 0; p < props.Count; ++p)
                    {
                        PropertyDescriptor prop = props[p];
                        if (!IsBindable(prop))
                            continue;
                        // Equals compares the exact type, so a property whose type only implements
                        // IBindingList is still added.
                        if (prop.PropertyType.Equals(typeof(IBindingList)))
                            continue;
                        propertyCombo.Items.Add(prop.Name);
                    }
            }
            // The table combo gets the item properties of the data source itself. It skips the
            // DataMember step and does not apply the IBindingList filter.
            if (IsListType(dataSource))
            {
                PropertyDescriptorCollection props = GetListItemProperties(dataSource);
                if (props != null)
                    foreach (PropertyDescriptor prop in props)
                    {
                        if (!IsBindable(prop))
                            continue;
                        manyToManyPropertyCombo.Items.Add(prop.Name);
                    }
            }
        }
    }

    /// <summary>
    /// InitializeComponent never creates components, so the null check goes straight to the base
    /// disposal, which disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, lays them out and wires the handlers. The checkbox and all three
    /// editors start hidden and appear once a row is selected. HideSelection is false, so the
    /// edited row stays highlighted while the combos have focus. The kind combo and
    /// pickedMemberList are DropDownList, which limits them to their items; pickedMemberList lists
    /// its three entries in the index order 0, 1, 2 that OnPickedMemberListChange tests. The source
    /// and table combos accept free text, so their TextChanged fires as the user types.
    /// </summary>
    private void InitializeComponent()
    {
        this.profileMembersList = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
        this.propertyCombo = new System.Windows.Forms.ComboBox();
        this.pickedMemberCombo = new System.Windows.Forms.ComboBox();
        this.manyToManyPropertyCombo = new System.Windows.Forms.ComboBox();
        this.pickedMemberList = new System.Windows.Forms.ComboBox();
        this.label2 = new System.Windows.Forms.Label();
        this.customProperty = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // profileMembersList
        // 
        this.profileMembersList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.columnHeader1,
        this.columnHeader2,
        this.columnHeader3,
        this.columnHeader4});
        this.profileMembersList.FullRowSelect = true;
        this.profileMembersList.HideSelection = false;
        this.profileMembersList.Location = new System.Drawing.Point(12, 39);
        this.profileMembersList.Name = Strings.eb(24587);
        this.profileMembersList.Size = new System.Drawing.Size(531, 265);
        this.profileMembersList.TabIndex = 4;
        this.profileMembersList.UseCompatibleStateImageBehavior = false;
        this.profileMembersList.View = View.Details;
        this.profileMembersList.SelectedIndexChanged += new System.EventHandler(this.OnItemPropertiesChanged);
        // 
        // columnHeader1
        // 
        this.columnHeader1.Text = Strings.eb(24576);
        this.columnHeader1.Width = 141;
        // 
        // columnHeader2
        // 
        this.columnHeader2.Text = Strings.eb(24693);
        this.columnHeader2.Width = 159;
        // 
        // columnHeader3
        // 
        this.columnHeader3.Text = Strings.eb(24666);
        this.columnHeader3.Width = 86;
        // 
        // columnHeader4
        // 
        this.columnHeader4.Text = Strings.eb(24671);
        this.columnHeader4.Width = 120;
        // 
        // propertyCombo
        // 
        this.propertyCombo.FormattingEnabled = true;
        this.propertyCombo.Location = new System.Drawing.Point(154, 310);
        this.propertyCombo.Name = Strings.eb(24642);
        this.propertyCombo.Size = new System.Drawing.Size(158, 21);
        this.propertyCombo.TabIndex = 6;
        this.propertyCombo.Visible = false;
        this.propertyCombo.TextChanged += new System.EventHandler(this.OnTextChanged);
        // 
        // pickedMemberCombo
        // 
        this.pickedMemberCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.pickedMemberCombo.FormattingEnabled = true;
        this.pickedMemberCombo.Items.AddRange(new object[] {
        Strings.eb(24753),
        Strings.eb(24759),
        Strings.eb(24737),
        Strings.eb(24732),
        Strings.eb(24712)});
        this.pickedMemberCombo.Location = new System.Drawing.Point(313, 310);
        this.pickedMemberCombo.Name = Strings.eb(24709);
        this.pickedMemberCombo.Size = new System.Drawing.Size(85, 21);
        this.pickedMemberCombo.TabIndex = 6;
        this.pickedMemberCombo.Visible = false;
        this.pickedMemberCombo.SelectedIndexChanged += new System.EventHandler(this.OnPickedMemberChanged);
        // 
        // manyToManyPropertyCombo
        // 
        this.manyToManyPropertyCombo.FormattingEnabled = true;
        this.manyToManyPropertyCombo.Location = new System.Drawing.Point(399, 310);
        this.manyToManyPropertyCombo.Name = Strings.eb(24829);
        this.manyToManyPropertyCombo.Size = new System.Drawing.Size(119, 21);
        this.manyToManyPropertyCombo.TabIndex = 6;
        this.manyToManyPropertyCombo.Visible = false;
        this.manyToManyPropertyCombo.TextChanged += new System.EventHandler(this.OnManyToManyPropChanged);
        // 
        // pickedMemberList
        // 
        this.pickedMemberList.DropDownStyle = ComboBoxStyle.DropDownList;
        this.pickedMemberList.FormattingEnabled = true;
        this.pickedMemberList.Items.AddRange(new object[] {
        Strings.eb(24800),
        Strings.eb(24793),
        Strings.eb(24777)});
        this.pickedMemberList.Location = new System.Drawing.Point(313, 12);
        this.pickedMemberList.Name = Strings.eb(24768);
        this.pickedMemberList.Size = new System.Drawing.Size(85, 21);
        this.pickedMemberList.TabIndex = 6;
        this.pickedMemberList.SelectedIndexChanged += new System.EventHandler(this.OnPickedMemberListChange);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(216, 15);
        this.label2.Name = Strings.eb(26418);
        this.label2.Size = new System.Drawing.Size(91, 13);
        this.label2.TabIndex = 7;
        this.label2.Text = Strings.eb(26404);
        // 
        // customProperty
        // 
        this.customProperty.AutoSize = true;
        this.customProperty.Checked = true;
        this.customProperty.CheckState = CheckState.Checked;
        this.customProperty.Location = new System.Drawing.Point(101, 312);
        this.customProperty.Name = Strings.eb(26390);
        this.customProperty.Size = new System.Drawing.Size(47, 17);
        this.customProperty.TabIndex = 8;
        this.customProperty.Text = Strings.eb(26383);
        this.customProperty.UseVisualStyleBackColor = true;
        this.customProperty.Visible = false;
        this.customProperty.CheckedChanged += new System.EventHandler(this.OnCustomPropertyChecked);
        // 
        // MappingForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(555, 343);
        this.Controls.Add(this.customProperty);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.manyToManyPropertyCombo);
        this.Controls.Add(this.pickedMemberList);
        this.Controls.Add(this.pickedMemberCombo);
        this.Controls.Add(this.propertyCombo);
        this.Controls.Add(this.profileMembersList);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = Strings.eb(26372);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = Strings.eb(26474);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Set while code assigns combo values itself. OnTextChanged, OnPickedMemberChanged and
    /// OnManyToManyPropChanged return at once while it is true, but OnPickedMemberListChange and
    /// OnCustomPropertyChecked do not look at it.
    /// </summary>
    private bool ignoreEvents;
    /// <summary>
    /// Only OnPickedMemberChanged sets this flag, around its own change to pickedMemberList, so
    /// that change skips the bulk rewrite.
    /// </summary>
    private bool ignoreSelectionChange;
    /// <summary>
    /// This field is never assigned in this class, so it stays null.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Holds one row of four cells per mapping: target, source, kind and table. Collection and
    /// every handler address the cells by these indexes.
    /// </summary>
    private System.Windows.Forms.ListView profileMembersList;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    /// <summary>
    /// This editor writes the source cell; the Collection setter fills its items.
    /// </summary>
    private System.Windows.Forms.ComboBox propertyCombo;
    /// <summary>
    /// This editor writes the kind cell from a fixed item list.
    /// </summary>
    private System.Windows.Forms.ComboBox pickedMemberCombo;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    /// <summary>
    /// This editor writes the fourth cell; the Collection setter fills it from the source list's
    /// own item properties.
    /// </summary>
    private System.Windows.Forms.ComboBox manyToManyPropertyCombo;
    /// <summary>
    /// Switches the kind of all rows at once: indexes 0 and 1 rewrite rows, and index 2 leaves them
    /// as they are.
    /// </summary>
    private System.Windows.Forms.ComboBox pickedMemberList;
    private System.Windows.Forms.Label label2;
    /// <summary>
    /// Shown while a row is selected. It is ticked when the row has a source or table value, and
    /// unticking it clears both.
    /// </summary>
    private System.Windows.Forms.CheckBox customProperty;
}
