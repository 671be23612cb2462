/*
 * Builds a tabular report of schedule items for a time range and sends it to a printer, an
 * on-screen preview, an Excel file or a PDF file. Every output method first calls FillRowData,
 * which collects items from the schedule, lets FilterItem handlers drop items, turns each item
 * into one text cell per column, and sorts the rows. A paginator or exporter then reads RowData,
 * the columns and the header and style helpers to lay out pages. Print and PrintPreview clear
 * RowData again when they finish. PDF export walks each page's WPF visual and drawing tree
 * recursively through RenderPage, RenderVisual and RenderChildVisuals, drawing into the shared
 * myPdfGraphics field relative to the page root held in myVisual. Changes to the option styles are
 * pushed to every column through three event handlers subscribed in the constructor.
 */
namespace IxvoTran.Scheduling.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.IO.Packaging;
    using System.Printing;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;
    using System.Windows.Xps.Serialization;
    using IxvoTran.Scheduling.Wpf;
    using IxvoTran.Pdf;

    /// <summary>
    /// Represents the schedule report.
    /// </summary>
    public class Report : IDocumentPaginatorSource
    {
        /// <summary>
        /// Requires a schedule and throws InvalidOperationException when it is null. Options and
        /// the column list are created here, so neither is ever null afterwards.
        /// </summary>
        public Report(Schedule schedule)
        {
            if (schedule is null)
            {
                throw new InvalidOperationException("schedule instance cannot be null");
            }

            mySchedule = schedule;
            myOptions = new ReportOptions();
            myColumns = new ObservableCollection<ReportColumn>();

            // These subscriptions keep each column's header, content and alternative content style
            // parented to the matching option style whenever that option style changes.
            myOptions.HeaderStyleChanged += OnHeaderStyleChanged;
            myOptions.ContentStyleChanged += OnContentStyleChanged;
            myOptions.AlternativeContentStyleChanged += OnAlternativeContentStyleChanged;
        }

        /// <summary>
        /// .NET document paginator object for printing.
        /// </summary>
        public DocumentPaginator DocumentPaginator
        {
            get
            {
                // Each read returns a new ReportPaginator, so a PageSize set on one instance does
                // not carry over to the next read. Within this class the property is only read
                // after FillRowData has built the rows.
                return new ReportPaginator(this);
            }
        }

        /// <summary>
        /// Creates new column that will be added.
        /// </summary>
        public ReportColumn CreateColumn()
        {
            // The column is created with this report as its owner and appended, so column order
            // follows call order and the column appears at once in Columns and ColumnCount.
            ReportColumn column = new ReportColumn(this);
            myColumns.Add(column);

            return column;
        }

        /// <summary>
        /// Sends the report for printing.
        /// </summary>
        public void Print(DateTime start, DateTime end)
        {
            // Rows are built first because the paginator lays out pages from RowData.
            FillRowData(start, end);

            PrintDocumentImageableArea imgArea = null;
            // CreateXpsDocumentWriter shows the print dialog and fills imgArea with the selected
            // printer's imageable area. When it returns null, nothing is printed, but the row data
            // is still cleared below.
            XpsDocumentWriter dw = PrintQueue.CreateXpsDocumentWriter(ref imgArea);
            if (dw != null)
            {
                DocumentPaginator dp = DocumentPaginator;
                // The page size is the full media size that the printer reports, not the imageable
                // part, so margins come from the report's own layout.
                dp.PageSize = new Size(imgArea.MediaSizeWidth, imgArea.MediaSizeHeight);

                dw.Write(dp);
            }

            // Dropping the rows means the report keeps no item data between outputs. RowData reads
            // null until the next fill.
            CleanRowData();
        }

        /// <summary>
        /// Shows the print preview of the report.
        /// </summary>
        /// <param name="start">Start time.</param>
        /// <param name="end">End time.</param>
        public void PrintPreview(DateTime start, DateTime end)
        {
            // The default window title appends " Preview" to the document name, so a DocumentName
            // of "Schedule" gives the title "Schedule Preview".
            PrintPreview(start, end, Options.DocumentName + " Preview");
        }

        /// <summary>
        /// Shows the print preview of the report with custom window title.
        /// </summary>
        /// <param name="start">Start time.</param>
        /// <param name="end">End time.</param>
        /// <param name="windowTitle">Window title to use instead of default one</param>
        public void PrintPreview(DateTime start, DateTime end, string windowTitle)
        {
            // Rows must exist before SaveAsXaml below serializes the paginated pages.
            FillRowData(start, end);

            // The XPS package lives only in memory and is never written to disk.
            Package package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);

            // XpsDocument resolves its parts through PackageStore by this URI, so the package must
            // be registered under the same string before the document is created.
            // PackageStore.AddPackage refuses a second package with a URI that is already
            // registered.
            string pckContextUri = "memorystream://MySchedulerReportGenerator.xps";
            Uri packageDocUri = new Uri(pckContextUri);
            PackageStore.AddPackage(packageDocUri, package);
            XpsDocument doc = new XpsDocument(package, CompressionOption.NotCompressed, pckContextUri);

            // Passing false turns batch mode off. SaveAsXaml then writes every page the paginator
            // produces into the in-memory document.
            XpsSerializationManager rsm = new XpsSerializationManager(new XpsPackagingPolicy(doc), false);
            rsm.SaveAsXaml(DocumentPaginator);

            Window win = new Window();
            System.Windows.Controls.DocumentViewer dv = new System.Windows.Controls.DocumentViewer();
            // The viewer reads back the fixed document sequence that was just serialized into the
            // package.
            dv.Document = doc.GetFixedDocumentSequence();
            win.Content = dv;
            win.Title = windowTitle;
            // ShowDialog blocks until the user closes the preview. Only after that is the package
            // unregistered and the row data cleared.
            win.ShowDialog();

            PackageStore.RemovePackage(packageDocUri);

            CleanRowData();
        }

        /// <summary>
        /// Appends an item to the list for one group key and creates the list when the key is first
        /// seen. The Contains check prevents duplicates, so an item that names the same contact
        /// twice still appears once in that group. Lists keep the order in which items were added.
        /// </summary>
        private static void AddItemToGroup(IDictionary<Resource, List<Item>> groupData, Resource groupKey, Item item)
        {
            List<Item> list;
            if (groupData.ContainsKey(groupKey))
            {
                list = groupData[groupKey];
            }
            else
            {
                list = new List<Item>();
                groupData.Add(groupKey, list);
            }
            if (!list.Contains(item))
                list.Add(item);
        }

        internal string GetColumnHeader(ReportColumn column)
        {
            // A column without an explicit header falls back to its property name, so unknown
            // properties show their raw name.
            string propertyName = column.Property;
            string header = propertyName;

            // Only an empty string counts as "no header". Any other Header value, including text
            // that equals a mapped label, is used as is.
            if (column.Header != "")
            {
                header = column.Header;
            }
            else if (propertyName != null)
            {
                // The switch on length and then first character narrows each lookup to a single
                // string comparison. For example, "StartTime" has length 9 and starts with 'S', so
                // it becomes "Start time", and "HeaderText" becomes "Title".
                switch (propertyName.Length)
                {
                case 8:
                    switch (propertyName[0])
                    {
                    case 'C':
                        if (propertyName == "Contacts")
                        {
                            header = "Contacts";
                            break;
                        }
                        break;
                    case 'L':
                        if (propertyName == "Location")
                        {
                            header = "Location";
                            break;
                        }
                        break;
                    case 'R':
                        if (propertyName == "Resource")
                        {
                            header = "Resource";
                            break;
                        }
                        break;
                    }
                    break;
                case 10:
                    switch (propertyName[0])
                    {
                    case 'H':
                        if (propertyName == "HeaderText")
                        {
                            header = "Title";
                            break;
                        }
                        break;
                    case 'R':
                        if (propertyName == "Resources")
                        {
                            header = "Resources";
                            break;
                        }
                        break;
                    }
                    break;
                case 9:
                    switch (propertyName[0])
                    {
                    case 'R':
                        if (propertyName == "Recurring")
                        {
                            header = "Recurring";
                            break;
                        }
                        break;
                    case 'S':
                        if (propertyName == "StartTime")
                        {
                            header = "Start time";
                            break;
                        }
                        break;
                    }
                    break;
                case 11:
                    if (propertyName == "AllDayEvent")
                    {
                        header = "All day";
                    }
                    break;
                case 6:
                    // A spacer column deliberately gets an empty header.
                    if (propertyName == "Spacer")
                    {
                        header = "";
                    }
                    break;
                case 15:
                    if (propertyName == "DescriptionText")
                    {
                        header = "Description";
                    }
                    break;
                case 7:
                    if (propertyName == "EndTime")
                    {
                        header = "End time";
                    }
                    break;
                case 2:
                    if (propertyName == "Id")
                    {
                        header = "Id";
                    }
                    break;
                case 3:
                    if (propertyName == "Tag")
                    {
                        header = "Tag";
                    }
                    break;
                case 4:
                    if (propertyName == "Task")
                    {
                        header = "Task";
                    }
                    break;
                }
            }

            // A QueryHeaderText handler receives the computed header and may replace it. Whatever
            // it leaves in Representation is returned.
            if (HasQueryHeaderText())
            {
                ReportQueryHeaderTextEventArgs args = new ReportQueryHeaderTextEventArgs(column, header);
                OnQueryHeaderText(args);

                header = args.Representation;
            }

            return header;
        }

        /// <summary>
        /// Builds the title for a group header. For a contact it uses FirstName and LastName, and
        /// uses Name when both are empty. Any other resource uses Name, so resource must not be
        /// null.
        /// </summary>
        internal string GetResourceTitle(Resource resource)
        {
            string resourceName;

            Contact contact = resource as Contact;
            if (contact != null)
            {
                // The four cases cover every mix of empty names. For example, FirstName "A" with
                // LastName "" gives "A", and FirstName "A" with LastName "B" gives "B, A".
                if (contact.FirstName == "" && contact.LastName == "")
                    resourceName = contact.Name;
                else if (contact.FirstName == "" && contact.LastName != "")
                    resourceName = contact.LastName;
                else if (contact.FirstName != "" && contact.LastName == "")
                    resourceName = contact.FirstName;
                else
                    resourceName = string.Format("{0}, {1}", contact.LastName, contact.FirstName);
            }
            else
                resourceName = resource.Name;

            if (HasQueryHeaderText())
            {
                // The same QueryHeaderText event used for column headers also lets handlers
                // rewrite group titles. Handlers can tell the two apart by the first argument
                // passed to the event args.
                ReportQueryHeaderTextEventArgs args = new ReportQueryHeaderTextEventArgs(resource, resourceName);
                OnQueryHeaderText(args);

                resourceName = args.Representation;
            }

            return resourceName;
        }

        /// <summary>
        /// Returns the text for one cell and also passes back, through representationObject, the
        /// raw value behind it. FillRowData stores both values as a pair in the row. Known property
        /// names are handled by the switch, any other name is read by reflection, and QueryText
        /// handlers get the last word on the text.
        /// </summary>
        private string GetCellRepresentation(Item item, Resource resource, ReportColumn column, ref object representationObject)
        {
            string member = column.Property;
            string representation = "";
            // knownMember starts true for any non-null name. Every branch whose string comparison
            // fails sets it to false, which routes that name to the reflection fallback below.
            bool knownMember = member != null;

            if (member != null)
            {
                switch (member.Length)
                {
                case 8:
                    switch (member[0])
                    {
                    case 'C':
                        if (member == "Contacts")
                        {
                            // Contacts are joined with ", ", and a space goes between first and
                            // last name only when both exist. For example, contacts ("A","B") and
                            // ("","C") give "A B, C".
                            for (int i = 0; i < item.Contacts.Count; i++)
                            {
                                Contact contact = item.Contacts[i];
                                representation = representation + contact.FirstName +
                                    (contact.FirstName != "" && contact.LastName != "" ? " " : "") + contact.LastName;
                                if (i < item.Contacts.Count - 1)
                                {
                                    representation += ", ";
                                }
                            }
                            representationObject = item.Contacts;
                            break;
                        }
                        knownMember = false;
                        break;
                    case 'L':
                        if (member == "Location")
                        {
                            // The raw value is the Location object even when it is null. In that
                            // case the text stays empty.
                            representationObject = item.Location;
                            if (item.Location != null)
                            {
                                representation = item.Location.Name;
                            }
                            break;
                        }
                        knownMember = false;
                        break;
                    case 'R':
                        if (member == "Resource")
                        {
                            representationObject = item.Reminder;
                            if (item.Reminder != null)
                            {
                                representation = "Yes";
                            }
                            break;
                        }
                        knownMember = false;
                        break;
                    default:
                        knownMember = false;
                        break;
                    }
                    break;
                case 10:
                    switch (member[0])
                    {
                    case 'H':
                        if (member == "HeaderText")
                        {
                            representationObject = item.HeaderText;
                            representation = item.HeaderText;
                            break;
                        }
                        knownMember = false;
                        break;
                    case 'R':
                        if (member == "Recurrence")
                        {
                            // The text is the recurrence's own ToString output and stays empty
                            // when the item does not recur.
                            representationObject = item.Recurrence;
                            if (item.Recurrence != null)
                                representation = item.Recurrence.ToString();
                            break;
                        }
                        knownMember = false;
                        break;
                    default:
                        knownMember = false;
                        break;
                    }
                    break;
                case 9:
                    switch (member[0])
                    {
                    case 'R':
                        if (member == "Reminders")
                        {
                            representationObject = item.Resources;
                            for (int i = 0; i < item.Resources.Count; i++)
                            {
                                representation += item.Resources[i].Name;
                                if (i < item.Resources.Count - 1)
                                {
                                    representation += ", ";
                                }
                            }
                            break;
                        }
                        knownMember = false;
                        break;
                    case 'S':
                        if (member == "StartTime")
                        {
                            // DateTime.ToString() uses the current culture's general date and time
                            // format. The raw DateTime is kept for handlers that want a different
                            // format.
                            representationObject = item.StartTime;
                            DateTime st = item.StartTime;
                            representation = st.ToString();
                            break;
                        }
                        knownMember = false;
                        break;
                    default:
                        knownMember = false;
                        break;
                    }
                    break;
                case 11:
                    if (member == "AllDayEvent")
                    {
                        // The break inside the if leaves the switch early, so a true value stays
                        // "Yes" and only false reaches the "No" assignment.
                        representationObject = item.AllDayEvent;
                        if (item.AllDayEvent)
                        {
                            representation = "Yes";
                            break;
                        }
                        representation = "No";
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                case 6:
                    // A Spacer cell keeps empty text and leaves representationObject as whatever
                    // value the caller passed in.
                    if (member == "Spacer") break;
                    knownMember = false;
                    break;
                case 15:
                    if (member == "DescriptionText")
                    {
                        representationObject = item.DescriptionText;
                        representation = item.DescriptionText;
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                case 7:
                    if (member == "EndTime")
                    {
                        representationObject = item.EndTime;
                        DateTime et = item.EndTime;
                        representation = et.ToString();
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                case 2:
                    if (member == "Id")
                    {
                        representationObject = item.Id;
                        // Id is assigned directly as text, so the cell shows the identifier
                        // unchanged.
                        representation = item.Id;
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                case 3:
                    if (member == "Tag")
                    {
                        representationObject = item.Tag;
                        if (item.Tag != null)
                        {
                            representation = item.Tag.ToString();
                        }
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                case 4:
                    if (member == "Task")
                    {
                        // The raw value is the Task object, while the text shows only its Subject,
                        // or stays empty when there is no task.
                        representationObject = item.Task;
                        if (item.Task != null)
                        {
                            representation = item.Task.Subject;
                        }
                    }
                    else
                    {
                        knownMember = false;
                    }
                    break;
                default:
                    knownMember = false;
                    break;
                }

            }

            if (!knownMember)
            {
                // Reflection looks up a public instance property on the item's runtime type, so
                // properties of Item subclasses also work. A null value leaves the text empty, and
                // a missing property gives empty text and a null raw value. A null column Property
                // also ends up here, and Type.GetProperty throws ArgumentNullException for a null
                // name.
                PropertyInfo pi = item.GetType().GetProperty(member);
                if (pi != null)
                {
                    representationObject = pi.GetValue(item, new object[] { });
                    if (representationObject != null)
                        representation = representationObject.ToString();
                }
                else
                {
                    representationObject = null;
                }
            }

            // Handlers receive the column, the item, the group resource (null for ungrouped
            // reports), the raw value and the default text. The Representation they leave becomes
            // the cell text.
            if (HasQueryText())
            {
                ReportQueryTextEventArgs args = new ReportQueryTextEventArgs(column, item, resource, representationObject, representation);
                OnQueryText(args);

                representation = args.Representation;
            }

            return representation;
        }

        /// <summary>
        /// Rebuilds RowData from scratch for the range from start to end. Ungrouped reports get one
        /// row per item that is not filtered out. Grouped reports get a header row per group key,
        /// followed by the rows for that group's items. The rows are sorted at the end.
        /// </summary>
        private void FillRowData(DateTime start, DateTime end)
        {
            myRowData = new List<ReportRow>();

            var items = mySchedule.GetAllItems(start, end);
            // A single event args object is reused for every item. Filter is reset to false before
            // each raise, so one item's exclusion does not carry over to the next item.
            ReportFilterItemEventArgs fargs = new ReportFilterItemEventArgs(null);

            if (Options.GroupType == ReportGroupType.None)
            {
                foreach (Item item in items)
                {
                    bool filter = false;
                    if (HasFilterItem())
                    {
                        fargs.SetItem(item);
                        fargs.Filter = false;

                        OnFilterItem(fargs);

                        filter = fargs.Filter;
                    }

                    if (filter == false)
                    {
                        // Each row starts with a null raw value, and each column call overwrites
                        // it through ref before it is paired with the cell text.
                        object representationObject = null;
                        ReportRow rowData = new ReportRow(item);

                        foreach (ReportColumn column in myColumns)
                        {
                            string cell = GetCellRepresentation(item, null, column, ref representationObject);
                            rowData.Values.Add(new Pair<object, string>(representationObject, cell));
                        }

                        myRowData.Add(rowData);
                    }
                }
            }
            else
            {
                // In grouped mode an item can fall into several groups, for example once per
                // contact. Items that lack the grouping key, such as an item with no location when
                // grouping by location, produce no rows.
                Dictionary<Resource, List<Item>> groupData = new Dictionary<Resource, List<Item>>();
                foreach (Item item in items)
                {
                    switch (Options.GroupType)
                    {
                    case ReportGroupType.ByContacts:
                        foreach (Contact contact in item.Contacts)
                        {
                            // Contacts, locations and tasks are all stored as Resource keys, so
                            // the dictionary, the header rows and the filter events handle every
                            // grouping the same way.
                            AddItemToGroup(groupData, contact, item);
                        }
                        break;
                    case ReportGroupType.ByLocations:
                        if (item.Location != null)
                        {
                            AddItemToGroup(groupData, item.Location, item);
                        }
                        break;
                    case ReportGroupType.ByTasks:
                        if (item.Task != null)
                        {
                            AddItemToGroup(groupData, item.Task, item);
                        }
                        break;
                    case ReportGroupType.ByResources:
                        foreach (Resource resource in item.Resources)
                        {
                            AddItemToGroup(groupData, resource, item);
                        }
                        break;
                    }
                }

                // Every group gets a header row, even one whose items are all filtered out below.
                // ReportRow(null, key) marks a row that carries only a group key.
                foreach (Resource groupKey in groupData.Keys)
                {
                    List<Item> items1 = groupData[groupKey];

                    myRowData.Add(new ReportRow(null, groupKey));

                    foreach (Item item in items1)
                    {
                        bool filter = false;
                        if (HasFilterItem())
                        {
                            fargs.SetItem(item);
                            // The filter sees the group key as well as the item, so the same item
                            // can be kept in one group and excluded from another.
                            fargs.SetResource(groupKey);
                            fargs.Filter = false;

                            OnFilterItem(fargs);

                            filter = fargs.Filter;
                        }

                        if (filter == false)
                        {
                            object representationObject = null;
                            ReportRow rowData = new ReportRow(item, groupKey);

                            foreach (ReportColumn column in myColumns)
                            {
                                string cell = GetCellRepresentation(item, groupKey, column, ref representationObject);
                                rowData.Values.Add(new Pair<object, string>(representationObject, cell));
                            }

                            myRowData.Add(rowData);
                        }
                    }
                }
            }

            // Sorting runs after all rows, including group header rows, are in the list, so
            // RowComparer alone decides the final order of header and item rows.
            SortData();
        }

        private void SortData()
        {
            // The comparer gets the report itself, so it can reach the columns and options while
            // comparing.
            myRowData.Sort(new RowComparer(this));
        }

        private void CleanRowData()
        {
            // After this call RowData is null until the next FillRowData. ExportExcel and
            // ExportPdf do not call it, so their rows stay in place.
            myRowData = null;
        }

        /// <summary>
        /// This function is executed we HeaderStyle Options changed.
        /// </summary>
        private void OnHeaderStyleChanged(object sender, EventArgs e)
        {
            // Re-parenting each column keeps it inheriting from whatever HeaderStyle object
            // Options holds at the moment of the change.
            foreach (ReportColumn column in myColumns)
            {
                column.HeaderStyle.SetParent(myOptions.HeaderStyle);
            }
        }

        /// <summary>
        /// This function is executed we ContentStyle Options changed.
        /// </summary>
        private void OnContentStyleChanged(object sender, EventArgs e)
        {
            // Same re-parenting as above, applied to the content style of every column.
            foreach (ReportColumn column in myColumns)
            {
                column.ContentStyle.SetParent(myOptions.ContentStyle);
            }
        }

        /// <summary>
        /// This function is executed we AlternativeContentStyle Options changed.
        /// </summary>
        private void OnAlternativeContentStyleChanged(object sender, EventArgs e)
        {
            foreach (ReportColumn column in myColumns)
            {
                // Same re-parenting as above, applied to the alternative content style of every
                // column.
                column.AlternativeContentStyle.SetParent(myOptions.AlternativeContentStyle);
            }
        }

        /// <summary>
        /// These checks let callers skip building event args when no handler is subscribed.
        /// </summary>
        private bool HasQueryText()
        {
            return QueryText != null;
        }

        private bool HasQueryHeaderText()
        {
            return QueryHeaderText != null;
        }

        private bool HasQueryStyle()
        {
            return QueryStyle != null;
        }

        private bool HasFilterItem()
        {
            return FilterItem != null;
        }

        protected void OnQueryText(ReportQueryTextEventArgs e)
        {
            // The report is passed as sender. Handlers change the text only through the args'
            // Representation.
            if (QueryText != null)
                QueryText(this, e);
        }

        protected void OnQueryHeaderText(ReportQueryHeaderTextEventArgs e)
        {
            if (QueryHeaderText != null)
                QueryHeaderText(this, e);
        }

        /// <summary>
        /// Returns null when no QueryStyle handler is subscribed. Otherwise it returns whatever
        /// Style the handlers set, which may also be null.
        /// </summary>
        internal ReportStyle GetCellStyle(ReportColumn column, Item item, object representation)
        {
            if (!HasQueryStyle())
                return null;

            ReportQueryStyleEventArgs args = new ReportQueryStyleEventArgs(column, item, representation);
            OnQueryStyle(args);

            return args.Style;
        }

        protected void OnQueryStyle(ReportQueryStyleEventArgs e)
        {
            if (QueryStyle != null)
                QueryStyle(this, e);
        }

        protected void OnFilterItem(ReportFilterItemEventArgs e)
        {
            if (FilterItem != null)
                FilterItem(this, e);
        }

        /// <summary>
        /// Gets the scheduler for which this report is defined.
        /// </summary>
        public Schedule Schedule
        {
            get { return mySchedule; }
        }

        /// <summary>
        /// Gets the report options.
        /// </summary>
        public ReportOptions Options
        {
            get { return myOptions; }
        }

        /// <summary>
        /// Gets the list that contains the report columns.
        /// </summary>
        public IList<ReportColumn> Columns
        {
            get { return myColumns; }
        }

        /// <summary>
        /// Gets the count the report columns.
        /// </summary>
        internal int ColumnCount
        {
            get { return myColumns.Count; }
        }

        /// <summary>
        /// Non-null only between FillRowData and CleanRowData, or after an export, which never
        /// clears it.
        /// </summary>
        internal List<ReportRow> RowData
        {
            get { return myRowData; }
        }

        /// <summary>
        /// Occurs when the cell text is constructed.
        /// </summary>
        /// <remarks>
        /// Use this event to customize the cell text.
        /// </remarks>
        public event EventHandler<ReportQueryTextEventArgs> QueryText;

        /// <summary>
        /// Occurs when the header text is constructed.
        /// </summary>
        /// <remarks>
        /// Use this event to customize the header text.
        /// </remarks>
        public event EventHandler<ReportQueryHeaderTextEventArgs> QueryHeaderText;

        /// <summary>
        /// Occurs when the printer is done with the item cell and ready to go with the next one.
        /// </summary>
        /// <remarks>
        /// Use this event to customize the cell style.
        /// </remarks>
        public event EventHandler<ReportQueryStyleEventArgs> QueryStyle;

        /// <summary>
        /// Occurs when the printer is ready to add item in the report.
        /// </summary>
        /// <remarks>
        /// Use this event to filter the items that are to be added.
        /// </remarks>
        public event EventHandler<ReportFilterItemEventArgs> FilterItem;

        /// <summary>
        /// Generates report in MS Excel format.
        /// </summary>
        /// <param name="filePath">Path to the output file.</param>
        /// <param name="start">Start time.</param>
        /// <param name="end">End time.</param>
        public void ExportExcel(string filePath, DateTime start, DateTime end)
        {
            // Unlike Print and PrintPreview, the filled rows are not cleared after the export.
            FillRowData(start, end);

            // force report print
            ExcelPageExporter printer = new ExcelPageExporter(this);

            // The exporter's grid is cleared before any page layout writes into it.
            printer.ClearGrid();

            int pageNum = 0;
            while (!printer.IsPageCountValid)
            {
                printer.LayoutPage(pageNum);
            }

            // The first page break is removed only after layout has finished and before the grid
            // is saved to the file.
            printer.RemoveFirstPageBreak();

            // generate the document
            printer.SaveToExcel(filePath);
        }

        /// <summary>
        /// Pages are laid out larger by this factor and then drawn scaled down by it. For example,
        /// a PDF page 600 units wide is laid out over 800 units and drawn back at 600.
        /// </summary>
        private static readonly double PdfExportScale = 0.75;

        /// <summary>
        /// Exports the report to PDF document.
        /// </summary>
        /// <param name="filePath">The destination PDF file path.</param>
        /// <param name="start">Range start.</param>
        /// <param name="end">Range end.</param>
        public void ExportPdf(string filePath, DateTime start, DateTime end)
        {
            FillRowData(start, end);

            // The PDF page format is fixed to A4 here. The orientation still follows
            // Options.Landscape below.
            IxvoTran.Pdf.PageSize pageFormat = IxvoTran.Pdf.PageSize.A4;
            System.Drawing.SizeF szf = GetPageSizeFromPageFormat(pageFormat);

            System.Drawing.SizeF szfOrig = szf;
            // Dividing by the scale gives the paginator a larger layout area, so each page scaled
            // down by 0.75 fills the PDF page.
            szfOrig.Width = (float)(szf.Width / PdfExportScale);
            szfOrig.Height = (float)(szf.Height / PdfExportScale);

            ReportPaginator paginator = new ReportPaginator(this);
            paginator.PageSize = new Size(szfOrig.Width, szfOrig.Height);

            System.Drawing.RectangleF rf = new System.Drawing.RectangleF(new System.Drawing.PointF(0f, 0f), szf);
            // The graphics object is kept in a field because RenderPage and its helpers draw into
            // it during the page loop.
            myPdfGraphics = new PdfGraphics(rf, filePath);
            myPdfGraphics.PageUnit = System.Drawing.GraphicsUnit.Point;
            myPdfGraphics.ReArrange(rf);

            myPdfGraphics.PageFormat = pageFormat;
            myPdfGraphics.Orientation = Options.Landscape ? IxvoTran.Pdf.PageOrientation.Landscape : IxvoTran.Pdf.PageOrientation.Portrait;
            myPdfGraphics.HatchAsImage = true;
            myPdfGraphics.HatchSize = 16;

            // Margins are cast to int, so fractional parts are truncated, for example 10.8 becomes
            // 10.
            myPdfGraphics.PageMargins = new System.Drawing.Printing.Margins((int)Options.PageMargins.Left, (int)Options.PageMargins.Right,
                (int)Options.PageMargins.Top, (int)Options.PageMargins.Bottom);
            myPdfGraphics.ImagesAsJPEG = true;

            // This static setting on the converter is given the same factor that is applied to the
            // page rectangles below, so its conversions and the rectangles agree.
            WpfDrawingConverter.scale = PdfExportScale;

            int i = 0;
            // The loop keeps going while pages remain or while the paginator has not settled its
            // count, because PageCount can grow as GetPage lays out further pages.
            while (i < paginator.PageCount || !paginator.IsPageCountValid)
            {
                System.Windows.FrameworkElement visual = paginator.GetPage(i).Visual as System.Windows.FrameworkElement;
                if (visual != null)
                {
                    // The current page root is stored so that RenderVisual can express each
                    // descendant's transform relative to it.
                    myVisual = visual;

                    // The visual's size is scaled into PDF space. For example, an 800 by 1000
                    // visual becomes a 600 by 750 page rectangle.
                    Rect rect = new Rect(0d, 0d, visual.ActualWidth, visual.ActualHeight);
                    rect.X = rect.X * PdfExportScale;
                    rect.Y = rect.Y * PdfExportScale;
                    rect.Width = rect.Width * PdfExportScale;
                    rect.Height = rect.Height * PdfExportScale;

                    myPdfGraphics.CreatePage(WpfDrawingConverter.ConvertToDrawingRect(rect));

                    // The page is painted through a VisualBrush into a DrawingVisual, so its
                    // content can be pulled out as a Drawing tree. RenderPage then walks that
                    // tree.
                    VisualBrush visualBrush = new VisualBrush(visual);
                    DrawingVisual dv = new DrawingVisual();
                    DrawingContext dc = dv.RenderOpen();

                    dc.DrawRectangle(visualBrush, null, rect);
                    dc.Close();

                    RenderPage(VisualTreeHelper.GetDrawing(dv), null, null, null);

                    i++;
                }
            }

            // Disposing the graphics object finishes the PDF file.
            myPdfGraphics.Dispose();
        }

        /// <summary>
        /// Recursively converts a WPF drawing tree into PdfGraphics calls. Nested groups recurse,
        /// while glyph runs, images and geometries are drawn directly, and any other drawing type
        /// throws. transform1 combines the parent transform with this group's own transform, and
        /// totalTransformation adds the converter's scale on top. clippingGeometry is in local
        /// coordinates, while clippingGeometryOrig is already transformed into page space.
        /// </summary>
        private void RenderPage(DrawingGroup drawingGroup, Transform transformFromParent, Geometry clippingGeometry, Geometry clippingGeometryOrig)
        {
            if (drawingGroup == null)
            {
                return;
            }

            Transform transform1 = CombineTransforms(transformFromParent, drawingGroup.Transform);
            Transform totalTransformation = CombineTransforms(transform1, WpfDrawingConverter.scaleTransform);

            foreach (Drawing drawing in drawingGroup.Children)
            {
                // Types are compared exactly, so a subclass of a handled drawing type reaches the
                // final else and throws.
                if (drawing.GetType() == typeof(DrawingGroup))
                {
                    // A clip on this group replaces the incoming clip for nested groups only. Leaf
                    // drawings in this group still use the clip that was passed in.
                    if (drawingGroup.ClipGeometry != null)
                    {
                        clippingGeometry = drawingGroup.ClipGeometry;
                    }
                    RenderPage((DrawingGroup)drawing, transform1, clippingGeometry, clippingGeometryOrig);
                    continue;
                }
                else if (drawing.GetType() == typeof(GlyphRunDrawing))
                {
                    GlyphRunDrawing grd = drawing as GlyphRunDrawing;

                    GlyphTypeface gtf = null;
                    string text = "";
                    Rect alignmentBox = new Rect();
                    System.Drawing.Font font = null;
                    System.Drawing.Brush fontBrush;
                    System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                    System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;

                    // Text is rebuilt as a System.Drawing string with a matching family, size and
                    // style, then drawn at the run's alignment box under the run's full transform.
                    if (grd.GlyphRun != null)
                    {
                        gtf = grd.GlyphRun.GlyphTypeface;

                        sf.Alignment = System.Drawing.StringAlignment.Center;
                        sf.LineAlignment = System.Drawing.StringAlignment.Center;

                        if (gtf != null)
                        {
                            if (clippingGeometryOrig != null)
                            {
                                // Only the first contour of the page-space clip is applied while
                                // the text is drawn.
                                System.Drawing.Drawing2D.GraphicsPath path1 = WpfDrawingConverter.ExtractContours(clippingGeometryOrig,
                                    null)[0];
                                myPdfGraphics.SetClip(path1);
                            }

                            fontBrush = WpfDrawingConverter.GetBrush(grd.ForegroundBrush);

                            fs = System.Drawing.FontStyle.Regular;
                            // The style flags accumulate with OR. For example, a typeface with
                            // weight SemiBold and no simulations gets Bold, because its weight
                            // name contains "bold".
                            fs |= ((gtf.StyleSimulations & StyleSimulations.BoldSimulation) != 0) ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
                            fs |= ((gtf.StyleSimulations & StyleSimulations.ItalicSimulation) != 0) ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular;
                            fs |= ((gtf.StyleSimulations & StyleSimulations.BoldItalicSimulation) != 0) ? System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular;
                            fs |= gtf.Weight.ToString().ToLower().IndexOf("bold") >= 0 ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
                            fs |= gtf.Style.ToString().ToLower().IndexOf("italic") >= 0 ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular;

                            string fontFamily = GetFontFamilyName(gtf);
                            // The override is set only for the duration of this DrawString call
                            // and reset right after it, so it affects no other text.
                            PdfGraphics.OverrideFontFamily = fontFamily;
                            font = new System.Drawing.Font(fontFamily, (float)grd.GlyphRun.FontRenderingEmSize, fs);

                            char[] chars = new char[grd.GlyphRun.Characters.Count];
                            grd.GlyphRun.Characters.CopyTo(chars, 0);
                            // The characters are encoded to UTF-16 bytes and decoded back to build
                            // the string drawn below.
                            text = System.Text.Encoding.Unicode.GetString(System.Text.Encoding.Unicode.GetBytes(chars));

                            grd.GlyphRun.ComputeInkBoundingBox();
                            alignmentBox = grd.GlyphRun.ComputeAlignmentBox();

                            sf = System.Drawing.StringFormat.GenericTypographic;
                            sf.Alignment = System.Drawing.StringAlignment.Near;
                            sf.LineAlignment = System.Drawing.StringAlignment.Near;
                            sf.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
                            sf.Trimming = System.Drawing.StringTrimming.None;

                            // The alignment box is relative to the baseline origin. It is moved to
                            // that origin and shifted left by half the first glyph's advance
                            // width. For example, origin (100, 50) with a first advance of 8 moves
                            // the box by (96, 50).
                            alignmentBox.Offset(grd.GlyphRun.BaselineOrigin.X - grd.GlyphRun.AdvanceWidths[0] / 2, grd.GlyphRun.BaselineOrigin.Y);

                            // An odd bidi level marks a right-to-left run, so the string format is
                            // switched to right-to-left to match.
                            if (grd.GlyphRun.BidiLevel % 2 != 0)
                            {
                                sf.FormatFlags |= System.Drawing.StringFormatFlags.DirectionRightToLeft;
                            }

                            using (System.Drawing.Drawing2D.Matrix matrix = WpfDrawingConverter.ConvertMatrix(totalTransformation))
                            {
                                // The transform is swapped in only for this draw and restored
                                // afterwards, so later drawings keep their own transforms.
                                System.Drawing.Drawing2D.Matrix oldMatrix = myPdfGraphics.Transform;
                                myPdfGraphics.Transform = matrix;

                                text = text.Replace("ḷ", "l");

                                myPdfGraphics.DrawString(text, font, fontBrush, WpfDrawingConverter.ConvertToDrawingPointF(alignmentBox.Location), sf);

                                myPdfGraphics.Transform = oldMatrix;
                            }

                            PdfGraphics.OverrideFontFamily = "";

                            if (clippingGeometryOrig != null)
                            {
                                myPdfGraphics.ResetClip();
                            }
                        }
                    }
                }
                else if (drawing.GetType() == typeof(ImageDrawing))
                {
                    ImageDrawing imageDrawing = drawing as ImageDrawing;
                    if (imageDrawing != null)
                    {
                        // The image is drawn into the drawing's own Rect, which the transform set
                        // below maps into page space.
                        Rect rect = imageDrawing.Rect;

                        BitmapSource bs = imageDrawing.ImageSource as BitmapSource;
                        if (bs != null)
                        {
                            // The WPF bitmap is encoded to PNG in memory and loaded as a
                            // System.Drawing.Bitmap, which is the form PdfGraphics accepts.
                            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                            pngEncoder.Frames.Add(BitmapFrame.Create(bs as BitmapSource));

                            using (System.IO.MemoryStream ms = new MemoryStream())
                            {
                                pngEncoder.Save(ms);

                                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms))
                                {
                                    using (System.Drawing.Drawing2D.Matrix matrix = WpfDrawingConverter.ConvertMatrix(totalTransformation))
                                    {
                                        System.Drawing.Drawing2D.Matrix oldMatrix = myPdfGraphics.Transform;
                                        myPdfGraphics.Transform = matrix;

                                        if (clippingGeometry != null)
                                        {
                                            // A rectangular clip is applied by shrinking the
                                            // target rectangle to the clip bounds. Any other clip
                                            // shape is applied by producing a clipped copy of the
                                            // image through ClipImage.
                                            if (clippingGeometry is RectangleGeometry)
                                            {
                                                rect.Intersect(clippingGeometry.Bounds);
                                                myPdfGraphics.DrawImage(bitmap, WpfDrawingConverter.ConvertToDrawingRect(rect));
                                            }
                                            else
                                            {
                                                using (System.Drawing.Drawing2D.GraphicsPath path1 = WpfDrawingConverter.ExtractContours(clippingGeometry,
                                                    System.Windows.Media.Transform.Identity)[0])
                                                {
                                                    using (System.Drawing.Image b1 = WpfDrawingConverter.ClipImage(bitmap,
                                                        path1, WpfDrawingConverter.ConvertToDrawingRect(rect), System.Drawing.Color.Purple))
                                                    {
                                                        myPdfGraphics.DrawImage(b1, WpfDrawingConverter.ConvertToDrawingRect(rect));
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            myPdfGraphics.DrawImage(bitmap, WpfDrawingConverter.ConvertToDrawingRect(rect));
                                        }

                                        myPdfGraphics.Transform = oldMatrix;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (drawing.GetType() == typeof(GeometryDrawing))
                {
                    GeometryDrawing geometryDrawing = drawing as GeometryDrawing;

                    // Each contour of the geometry is drawn as its own path.
                    foreach (System.Drawing.Drawing2D.GraphicsPath path in WpfDrawingConverter.ExtractContours(geometryDrawing, null))
                    {
                        VisualBrush visualBrush = geometryDrawing.Brush as VisualBrush;
                        // A VisualBrush fill stands for a nested visual, such as the page brush
                        // built in ExportPdf. Its children are rendered through the visual tree
                        // instead, and the return then leaves this whole group, so the group's
                        // remaining children are not drawn.
                        if (visualBrush != null)
                        {
                            System.Windows.Media.Transform transformBrush = (System.Windows.Media.Transform)visualBrush.Visual.TransformToAncestor(myVisual);

                            RenderChildVisuals(visualBrush.Visual, transformBrush, GetTransformedGeometry(clippingGeometry, transformBrush));

                            return;
                        }
                        // The geometry's own transform is applied before the accumulated group and
                        // scale transforms.
                        Matrix totalTransform = Matrix.Identity;
                        if (geometryDrawing.Geometry.Transform != null)
                        {
                            totalTransform.Append(geometryDrawing.Geometry.Transform.Value);
                        }

                        totalTransform.Append(totalTransformation.Value);

                        path.Transform(WpfDrawingConverter.ConvertMatrix(totalTransform));

                        if (clippingGeometry != null)
                        {
                            // The clip is moved into page space with transform1, and only its
                            // first contour is applied.
                            System.Drawing.Drawing2D.GraphicsPath path1 = WpfDrawingConverter.ExtractContours(clippingGeometry, transform1)[0];
                            myPdfGraphics.SetClip(path1);
                        }

                        // Paths without points are skipped. The fill is drawn before the stroke,
                        // so outlines end up on top of fills.
                        if (path.PointCount > 0)
                        {
                            if (geometryDrawing.Brush != null)
                            {
                                using (System.Drawing.Brush pdfBrush = WpfDrawingConverter.GetBrush(
                                    geometryDrawing.Brush, geometryDrawing.Bounds, transform1))
                                {
                                    myPdfGraphics.FillPath(pdfBrush, path);
                                }
                            }

                            if (geometryDrawing.Pen != null)
                            {
                                using (System.Drawing.Pen pdfPen = WpfDrawingConverter.GetPen(geometryDrawing.Pen, geometryDrawing.Bounds, transform1))
                                {
                                    myPdfGraphics.DrawPath(pdfPen, path);
                                }
                            }
                        }

                        // The clip is reset after each path so that it does not leak into the next
                        // path or drawing.
                        if (clippingGeometry != null)
                        {
                            myPdfGraphics.ResetClip();
                        }
                    }
                }
                else
                {
                    throw new Exception("Unknown element: " + drawing.GetType().FullName);
                }
            }
        }

        /// <summary>
        /// Picks a family name that System.Drawing can use. The en-US name comes first, then the
        /// first non-empty name that starts with an ASCII character, and "Arial" when neither
        /// exists.
        /// </summary>
        private static string GetFontFamilyName(GlyphTypeface gtf)
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            if (gtf.FamilyNames.ContainsKey(culture))
            {
                return gtf.FamilyNames[culture];
            }

            foreach (string name in gtf.FamilyNames.Values)
            {
                if (!string.IsNullOrEmpty(name) && (name[0] < 128))
                {
                    return name;
                }
            }

            return "Arial";
        }

        /// <summary>
        /// Draws one visible visual, first its own content and then its children, in page
        /// coordinates. The visual's clip is moved into page space and intersected with the
        /// inherited clip. When the visual has no clip, the inherited clip is kept unchanged.
        /// </summary>
        internal void RenderVisual(System.Windows.Media.Visual visual, System.Windows.Media.Geometry clippingGeometryOrig)
        {
            if (WpfDrawingConverter.IsVisible(visual))
            {
                BeginGraphicsContainer();

                // TransformToAncestor needs myVisual, so this method only works while ExportPdf
                // has a page root set.
                Transform t1 = (Transform)visual.TransformToAncestor(myVisual);
                Geometry clippingGeometry = VisualTreeHelper.GetClip(visual);
                Transform totalTransformation = CombineTransforms(t1, WpfDrawingConverter.scaleTransform);
                Geometry cgo = GetTransformedGeometry(clippingGeometry, totalTransformation);
                if (clippingGeometryOrig != null && cgo != null)
                    cgo = Geometry.Combine(cgo, clippingGeometryOrig, GeometryCombineMode.Intersect, null);
                if (cgo == null)
                    cgo = clippingGeometryOrig;

                // The local clip and the page-space clip are both passed on, because RenderPage
                // uses the local one for images and geometry and the page-space one for text.
                RenderPage(VisualTreeHelper.GetDrawing(visual), t1, clippingGeometry, cgo);

                RenderChildVisuals(visual, t1, cgo);
            }
        }

        private bool BeginGraphicsContainer()
        {
            return true;
        }

        /// <summary>
        /// Treats a null transform as identity and returns a transform that applies t1 first and
        /// then t2. For example, a translation by (10, 0) followed by a scale of 0.75 maps the
        /// point (0, 0) to (7.5, 0).
        /// </summary>
        private static Transform CombineTransforms(Transform t1, Transform t2)
        {
            Transform t1new = t1;

            if (t1 == null)
            {
                t1new = Transform.Identity;
            }

            Transform t2new = t2 ?? Transform.Identity;

            return new MatrixTransform(Matrix.Multiply(t1new.Value, t2new.Value));
        }

        /// <summary>
        /// Intersecting a geometry with itself under a transform yields a transformed copy of it. A
        /// null geometry stays null.
        /// </summary>
        private static Geometry GetTransformedGeometry(Geometry geometry, Transform t1)
        {
            if (geometry == null)
            {
                return null;
            }

            return Geometry.Combine(geometry, geometry, GeometryCombineMode.Intersect, t1);
        }

        internal void RenderChildVisuals(System.Windows.Media.Visual visual, Transform transformFromParent, Geometry clippingGeometry)
        {
            // Only visible children are rendered. RenderVisual calls back into this method, so the
            // whole subtree is drawn depth-first in child order.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                System.Windows.Media.Visual child = VisualTreeHelper.GetChild(visual, i) as System.Windows.Media.Visual;
                if (child != null && WpfDrawingConverter.IsVisible(child))
                {
                    RenderVisual(child, clippingGeometry);
                }
            }
        }

        private static System.Drawing.SizeF GetPageSizeFromPageFormat(IxvoTran.Pdf.PageSize pageFormat)
        {
            // Maps each PDF page format to its size. A value that is not listed falls back to A4.
            switch (pageFormat)
            {
            case PageSize.A0: return PageSizes.A0;
            case PageSize.A1: return PageSizes.A1;
            case PageSize.A2: return PageSizes.A2;
            case PageSize.A3: return PageSizes.A3;
            case PageSize.A4: return PageSizes.A4;
            case PageSize.A5: return PageSizes.A5;
            case PageSize.A6: return PageSizes.A6;
            case PageSize.B0: return PageSizes.B0;
            case PageSize.B1: return PageSizes.B1;
            case PageSize.B2: return PageSizes.B2;
            case PageSize.B3: return PageSizes.B3;
            case PageSize.B4: return PageSizes.B4;
            case PageSize.B5: return PageSizes.B5;
            case PageSize.Legal: return PageSizes.Legal;
            case PageSize.Letter: return PageSizes.Letter;
            case PageSize.Note: return PageSizes.Note;
            }

            return PageSizes.A4;
        }

        /// <summary>
        /// The schedule that FillRowData reads items from, set once by the constructor.
        /// </summary>
        private Schedule mySchedule;
        private ReportOptions myOptions;
        private ObservableCollection<ReportColumn> myColumns;
        /// <summary>
        /// Null until FillRowData runs, and reset to null by CleanRowData.
        /// </summary>
        private List<ReportRow> myRowData;
        /// <summary>
        /// Set by ExportPdf and used by the rendering helpers for the duration of the page loop.
        /// </summary>
        private PdfGraphics myPdfGraphics;
        /// <summary>
        /// The root visual of the PDF page currently being rendered. RenderVisual computes
        /// transforms relative to it.
        /// </summary>
        private Visual myVisual;
    }
}
