/*
 * Crawls outward from a start address and draws each site as a node in a diagram. A timer ticks
 * every two seconds. Once Go has taken the page out of the stopped state, each tick moves to the
 * UI thread, queues the start address if needed and starts the next request. The referer field
 * holds the node being fetched and lets only one request run at a time. Replies come from a
 * Default.aspx?url= address relative to the hosting page. The completion handler splits the reply
 * on backslashes, queues each new site and links it from the referer, reruns a spring layout, then
 * clears referer.
 */
namespace WebCrawler {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    using IxvoTran.Diagramming.Silverlight;
    using IxvoTran.Diagramming.Silverlight.Layout;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    
    
    [Microsoft.VisualBasic.CompilerServices.DesignerGeneratedAttribute()]
    public class MainPage : System.Windows.Controls.UserControl {
        
        [global::System.Runtime.CompilerServices.AccessedThroughPropertyAttribute("wc")]
        private System.Net.WebClient _wc;
        
        /// <summary>
        /// First-in first-out queue of site strings still to request; Index takes from the front
        /// and Parse appends.
        /// </summary>
        private System.Collections.Generic.List<string> domainsToVisit;

        private System.Threading.Timer timer;
        
        /// <summary>
        /// One node per site string; entries are never removed, so Parse does not queue a site
        /// again once it has a node.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, IxvoTran.Diagramming.Silverlight.ShapeNode> domainToItem;

        /// <summary>
        /// Node whose page is downloading; while it is non-null, Index returns at once and the
        /// start address is not queued.
        /// </summary>
        private IxvoTran.Diagramming.Silverlight.ShapeNode referer;

        /// <summary>
        /// Starts true, so ticks do nothing until the first Go click.
        /// </summary>
        private bool stopped;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal IxvoTran.Diagramming.Silverlight.Diagram diagram;
        
        internal System.Windows.Controls.TextBox url;
        
        internal System.Windows.Controls.Button go;
        
        internal System.Windows.Controls.TextBlock status;
        
        private bool _contentLoaded;
        
        public MainPage() {
            this.domainsToVisit = new System.Collections.Generic.List<string>();
            this.domainToItem = new System.Collections.Generic.Dictionary<string, IxvoTran.Diagramming.Silverlight.ShapeNode>();
            this.stopped = true;
            this.InitializeComponent();
            this.diagram.DefaultShape = IxvoTran.Diagramming.Silverlight.Shapes.Rectangle;
        }
        
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.Setup();
        }
        
        private void Setup() {
            // Due time 0 and period 2000 ms: the first tick comes at once, then one every two
            // seconds, on a thread-pool thread.
            this.timer = new System.Threading.Timer(this.TimerCheck, null, 0, 2000);
            this.url.Text = "www.silverlight.net";
        }
        
        private void go_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Each click flips the state and shows the action the next click takes: stop while
            // running, go while stopped.
            this.stopped = !this.stopped;
            this.go.Content = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(Interaction.IIf(this.stopped, "go", "stop"));
        }

        private void TimerCheck(object obj) {
            if (this.stopped) {
                return;
            }
            // Ticks arrive off the UI thread; the else branch re-enters TimerCheck on the UI
            // thread through TimerT, because the controls and collections are used there.
            if (this.url.Dispatcher.CheckAccess()) {
                // While no request is in flight, adds the start address to the queue until it has
                // a node.
                if (this.referer == null && !this.domainToItem.ContainsKey(this.url.Text) && !this.domainsToVisit.Contains(this.url.Text)) { 
                    this.domainsToVisit.Add(this.url.Text);
                }
                this.Index();
            } else {
                this.url.Dispatcher.BeginInvoke(new Action(TimerT));
            }
        }

        private void TimerT() {
            this.TimerCheck(null);
        }

        public void Index() {
            if (this.referer != null) {
                return;
            }
            if (this.domainsToVisit.Count == 0) {
                // Nothing more to visit? We're done.
                return;
            }
            // Taking from index 0 requests sites in the order they were found, breadth-first from
            // the start address.
            var content = this.domainsToVisit[0];
            this.domainsToVisit.RemoveAt(0);
               
            // Add protocol if it's missing
            string domain = (string)Interaction.IIf(content.StartsWith("http://"), content, "http://" + content);

            // Look up or create the node for this domain
            this.referer = this.EnsureSite(content);
            // Red marks the pending node; on success or failure it goes back to the diagram's
            // shape brush.
            referer.Brush = IxvoTran.Diagramming.Silverlight.Brushes.Red;

            // Assigning through the wc property moves the DownloadCompleted subscription from the
            // previous client to the new one.
            this.wc = new WebClient();
            // The whole address is URL-encoded so its colon and slashes travel as one query value;
            // it is then resolved against the hosting page's address.
            string getUrl = HttpUtility.UrlEncode(domain);
            Uri url = new Uri(HtmlPage.Document.DocumentUri, "Default.aspx?url="+getUrl);
            this.wc.DownloadStringAsync(url);
            this.status.Text = "Requesting " + content + "...";
        }

        private WebClient wc {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            get {
                return this._wc;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // A new delegate to the same method still removes the earlier subscription,
                // because delegate equality compares target and method.
                System.Net.DownloadStringCompletedEventHandler value1 = new System.Net.DownloadStringCompletedEventHandler(this.DownloadCompleted);
                if ((this._wc != null)) {
                    this._wc.DownloadStringCompleted -= value1;
                }
                this._wc = value;
                if ((this._wc != null)) {
                    this._wc.DownloadStringCompleted += value1;
                }
            }
        }
        
        protected void DownloadCompleted(object s, System.Net.DownloadStringCompletedEventArgs e) {
            // A failed or cancelled download has no result; referer is cleared so the next tick
            // can request the next site.
            if (e.Error != null || e.Cancelled) {
                // Resetting the brush and clearing referer frees the request slot; the failed site
                // is not queued again.
                this.referer.Brush = diagram.ShapeBrush;
                this.referer = null;
                return;
            }
            this.Parse(e.Result);
        }
        
        public void Parse(string links) {
            
            // The reply is a backslash-separated list of sites; a.com\b.com\ yields a.com, b.com
            // and an empty piece, which is skipped.
            foreach (string result in links.Split('\\')) {
                if (result.Length == 0) {
                    continue;
                }
                if (this.domainToItem.ContainsKey(result)) {
                    continue;
                }
                this.domainsToVisit.Add(result);
               
                var destNode = EnsureSite(result);
                // Each link runs from the page being parsed to the site found on it.
                this.diagram.Factory.CreateDiagramLink(this.referer, destNode);

                this.status.Text = "Running layout";
                // The layout is rebuilt after every new site, 300 iterations each time, so a reply
                // with n new sites runs it n times.
                SpringLayout layout = new SpringLayout();
                layout.EnableClusters = true;
                layout.IterationCount = 300;
                layout.Arrange(diagram);
                this.status.Text = "Idle";
            }
            this.diagram.ResizeToFitItems(10);
              
            // Clearing referer last lets the next tick start the next request.
            this.referer.Brush = diagram.ShapeBrush;
            this.referer = null;
        }
        
        /// <summary>
        /// Returns the existing node for a site or creates one, so each site string has at most one
        /// node. New nodes start at fixed bounds, are sized to their text, and are placed later by
        /// the layout.
        /// </summary>
        public IxvoTran.Diagramming.Silverlight.ShapeNode EnsureSite(string site) {

            IxvoTran.Diagramming.Silverlight.ShapeNode node = null;;
            if (!domainToItem.TryGetValue(site, out node)) {
                node = diagram.Factory.CreateShapeNode(10, 10, 40, 40);
                node.Text = site;
                node.ResizeToFitText();
                domainToItem[site] = node;
            }
            return node;
        }
        
        /// <summary>
        /// The named element fields stay null until this runs, which is why the constructor sets
        /// DefaultShape only after calling it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WebCrawler;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.diagram = ((IxvoTran.Diagramming.Silverlight.Diagram)(this.FindName("diagram")));
            this.url = ((System.Windows.Controls.TextBox)(this.FindName("url")));
            this.go = ((System.Windows.Controls.Button)(this.FindName("go")));
            this.status = ((System.Windows.Controls.TextBlock)(this.FindName("status")));
        }
    }
}
