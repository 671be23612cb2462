using DorsaVel;

namespace DorsaVel.Controls
{
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Navigation;

    using Common;
    using Data;

    /// <summary>
    /// Control-Token de GitHub
    /// </summary>
    public class ControlGitHubToken : Control
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlGitHubToken"/> class.
        /// </summary>
        public ControlGitHubToken() : base()
        {
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static ControlGitHubToken()
        {
            // Registered before the template override, so the property exists by the time any
            // instance is created.
            GitHubTokenProperty = DependencyProperty.Register("GitHubToken", typeof(IGitHubToken), typeof(ControlGitHubToken));

            // Set the value of the TemplateProperty
            var controlTemplateResourceDictionary = new ResourceDictionary()
            {
                Source = new System.Uri("pack://application:,,,/DorsaVel;component/Themes/ControlGitHubTokenTemplate.xaml", System.UriKind.Absolute)
            };
            // The template comes from a separate dictionary keyed by the control type. A missing
            // key would give a null template.
            TemplateProperty.OverrideMetadata(typeof(ControlGitHubToken), new FrameworkPropertyMetadata(controlTemplateResourceDictionary[typeof(ControlGitHubToken)]));

        }

        #endregion Constructors

        #region Fields

        public static DependencyProperty GitHubTokenProperty;

        /// <summary>
        /// GitHubToken
        /// </summary>
        public GitHubToken GitHubToken
        {
            get { return (GitHubToken)GetValue(GitHubTokenProperty); }
            set { SetValue(GitHubTokenProperty, value); }
        }

        private Hyperlink __HyperlinkHelp;

        private Hyperlink _HyperlinkHelp
        {
            get { return __HyperlinkHelp; }

            // Locks on the instance, so swapping the handler from the old hyperlink to the new one
            // is not interleaved.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is created on each call. Removal still works because delegates
                // with the same target and method compare equal.
                RequestNavigateEventHandler handler = new RequestNavigateEventHandler(NavigateToHelp);
                var green = __HyperlinkHelp;
                if(green!=null)
                    green.RequestNavigate -= handler;

                __HyperlinkHelp = value;

                green = __HyperlinkHelp;
                if (green != null)
                    green.RequestNavigate += handler;
            }
        }

        #endregion Fields

        #region Events and Event delegates

        /// <summary>
        /// Abre la dirección del enlace de ayuda.
        /// </summary>
        /// <param name="sender">De donde procede</param>
        /// <param name="e"><see cref="RequestNavigateEventArgs"/>Valores del evento</param>
        private void NavigateToHelp(object sender, RequestNavigateEventArgs e)
        {
            e.Uri.Start();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each re-application moves the handler to the new hyperlink, so it is never attached
            // twice. A null result just leaves no handler.
            _HyperlinkHelp = this.FindTemplateElement<Hyperlink>("PART_Hyperlink_GitHub_Tokens");
        }

        #endregion Events and Event delegates
    }
}
