/*
 * An about-box control that fills named template labels with version, system and licence details,
 * and offers licence, registration, EULA and installation actions. ShowSystemInfo and
 * ShowLicenceInfo are mirrored into the read-only IsFirstColumnVisible and IsSecondColumnVisible
 * properties. IsRegisteredProduct is derived from the licence held in the Licence field.
 * ActualizarInfoLicencia is the single refresh point: OnApplyTemplate runs it once the template
 * exists, and the licence and registration actions call it again after a successful change.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValmeZo;
using DorsaVel.Paneles;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{

	public partial class ControlAcercaDe : Control
	{

		public static readonly DependencyProperty MostrarOpcionesAvanzadasProperty = DependencyProperty.Register("MostrarOpcionesAvanzadas", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Both visibility flags share one callback, which copies both values each time either one
		/// changes.
		/// </summary>
		public static readonly DependencyProperty ShowSystemInfoProperty = DependencyProperty.Register("ShowSystemInfo", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(true, (a0, a1) => OnInfoVisibilityChanged((ControlAcercaDe) a0, a1)));

		public static readonly DependencyProperty ShowLicenceInfoProperty = DependencyProperty.Register("ShowLicenceInfo", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(true, (a0, a1) => OnInfoVisibilityChanged((ControlAcercaDe) a0, a1)));

		/// <summary>
		/// Read-only properties can be written only through their private keys. Their true defaults
		/// match the defaults of the two flags they mirror, so the pairs agree before any change.
		/// </summary>
		private static readonly DependencyPropertyKey IsFirstColumnVisiblePropertyKey = DependencyProperty.RegisterReadOnly("IsFirstColumnVisible", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(true));
		public static readonly DependencyProperty IsFirstColumnVisibleProperty = IsFirstColumnVisiblePropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey IsSecondColumnVisiblePropertyKey = DependencyProperty.RegisterReadOnly("IsSecondColumnVisible", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(true));
		public static readonly DependencyProperty IsSecondColumnVisibleProperty = IsSecondColumnVisiblePropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey IsRegisteredProductPropertyKey = DependencyProperty.RegisterReadOnly("IsRegisteredProduct", typeof(bool), typeof(ControlAcercaDe), new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty IsRegisteredProductProperty = IsRegisteredProductPropertyKey.DependencyProperty;
		/// <summary>
		/// The latest licence read by ActualizarInfoLicencia; null means no licence.
		/// </summary>
		private Licence Licence;
		private bool IsDownloadingUpdate;

		public ControlAcercaDe()
		{
			InitializeComponent();
		}

		public bool MostrarOpcionesAvanzadas
		{
			get => Conversions.ToBoolean(GetValue(MostrarOpcionesAvanzadasProperty));
			set => SetValue(MostrarOpcionesAvanzadasProperty, value);
		}

		public bool ShowSystemInfo
		{
			get => Conversions.ToBoolean(GetValue(ShowSystemInfoProperty));
			set => SetValue(ShowSystemInfoProperty, value);
		}

		public bool ShowLicenceInfo
		{
			get => Conversions.ToBoolean(GetValue(ShowLicenceInfoProperty));
			set => SetValue(ShowLicenceInfoProperty, value);
		}

		private static void OnInfoVisibilityChanged(ControlAcercaDe cad, DependencyPropertyChangedEventArgs e)
		{
			cad.SetValue(IsFirstColumnVisiblePropertyKey, cad.ShowSystemInfo);
			cad.SetValue(IsSecondColumnVisiblePropertyKey, cad.ShowLicenceInfo);
		}

		public bool IsFirstColumnVisible => Conversions.ToBoolean(GetValue(IsFirstColumnVisibleProperty));

		public bool IsSecondColumnVisible => Conversions.ToBoolean(GetValue(IsSecondColumnVisibleProperty));

		public bool IsRegisteredProduct => Conversions.ToBoolean(GetValue(IsRegisteredProductProperty));

		private void UpdateIsRegisteredProduct()
		{
			// Registered means a licence exists at all, including an expired one.
			SetValue(IsRegisteredProductPropertyKey, Licence is not null);
		}

		public override void OnApplyTemplate()
		{
			// Labels can be found only once the template is applied, so the lookups run after the
			// base call.
			base.OnApplyTemplate();
			ActualizarInfoLicencia();
			this.FindTemplateElement<Label>("Version").Content = string.Format(Common.Language.Literals.VersionColonParameter, EntryAssembly.LongDescription);
			this.FindTemplateElement<Label>("deployInfo").Content = string.Format(Common.Language.Literals.InstallationTypeColonParameter, EntryAssembly.ReleaseMode.DescriptionAttribute());
			this.FindTemplateElement<Label>("SO").Content = string.Format(Common.Language.Literals.OperatingSystemColonParameter, Common.Statics.OperatingSystem.FullName);
			this.FindTemplateElement<Label>("Framework").Content = string.Format(Common.Language.Literals.FrameworkDotNetColonParameter, Device.FrameworkDescription);
			// Inserting a line break before the placeholder puts the device identifier on its own
			// line: "Id: {0}" becomes "Id: \r\n{0}".
			this.FindTemplateElement<Label>("deviceGuid").Content = string.Format(Common.Language.Literals.DeviceIdentifierColonParameter.Replace("{0}", "\r\n{0}"), Device.DeviceGuid);
		}

		private void ActualizarInfoLicencia()
		{
			Licence = LicenceConfiguration.Licence;
			// IsRegisteredProduct is updated before any label is touched.
			UpdateIsRegisteredProduct();
			var tbLicEstado = this.FindTemplateElement<Label>("licEstado");
			// There are three states: no licence, expired or activated. The number, organization,
			// contact and email labels are filled only when a licence exists.
			if (Licence is null)
			{
				tbLicEstado.Content = Common.Language.Literals.UnregisteredProduct;
			}
			else
			{
				if (Licence.EstaCaducada())
				{
					tbLicEstado.Content = Common.Language.Literals.ExpiredLicense;
				}
				else
				{
					tbLicEstado.Content = Common.Language.Literals.ProductActivated;
				}

				this.FindTemplateElement<Label>("licNum").Content = string.Format(Common.Language.Literals.LicenseNumberColonParameter, Licence.LicenceKey.CodifyLicNumber());
				this.FindTemplateElement<Label>("licOrg").Content = string.Format(Common.Language.Literals.OrganizationColonParameter, Licence.Company);
				this.FindTemplateElement<Label>("licContacto").Content = string.Format(Common.Language.Literals.ContactColonParameter, Licence.Name);
				this.FindTemplateElement<Label>("licEmail").Content = string.Format(Common.Language.Literals.EmailColonParameter, Licence.Mail);
			}
		}

		public static FileInfo GenerarListadoLibrerias()
		{
			var lista = TempDirectory.GetTempFile(FileExtensions.html);
			var sb = new StringBuilder();
			// Builds a Markdown table with a header row, an alignment row (left, centered,
			// centered, left) and one row per assembly. A missing culture leaves its cell empty
			// through the null-conditional calls.
			sb.AppendLine($"{Common.Language.Literals.Name}|{Common.Language.Literals.Version}|{Common.Language.Literals.Language}|{Common.Language.Literals.Location}");
			sb.AppendLine("|:----|:----:|:----:|:-----|");
			foreach (var n in Ensamblado.Todos())
				sb.AppendLine(string.Format("| {0} | {1} | {2} | {3}", n.Name, n.Version, n.Culture?.ToCultureInfo()?.DisplayName, n.Location));
			// The Markdown is converted to HTML and prefixed with a style that centers the table;
			// the doubled braces produce literal braces. The temp file is returned after the write
			// attempt.
			lista.TryWriteText($"<style>table{{margin: 40px auto;}}</style>{sb.ToString().MarkDownTransform()}");
			return lista;
		}

		private void CambiarLicencia()
		{
			// Holding Ctrl turns this into deleting the current licence after confirmation, then
			// going straight to registration. Otherwise the licence panel opens, and the display
			// refreshes only when the panel returns a result.
			if (Device.IsControlKeyDown)
			{
				if (UserInteraction.Question(Common.Language.Literals.AskWantDeleteTheLicenseCurrentlyUsing))
				{
					LicenceConfiguration.DeleteLicence();
					ActualizarInfoLicencia();
					UserInteraction.Box(Common.Language.Literals.LicenceDeleted);
					Register();
				}
			}
			else if (PanelLicencia.Abrir() is not null)
			{
				ActualizarInfoLicencia();
			}
		}

		private void Register()
		{
			// Refreshes only when the registration panel reports success.
			if (PanelRegistro.Abrir())
			{
				ActualizarInfoLicencia();
			}
		}

		private void GratitudesPanel(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			PanelAgradecimientos.MostrarVentana(new PanelAgradecimientos());
		}

		private void ConfigFolder(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			PanelSydadexConfigurationFolder.Show();
		}

		private void VerifyInstallation()
		{
			// Ctrl plus click produces the HTML assembly list and starts it; a plain click shows
			// the runtime environment panel.
			if (Device.IsControlKeyDown)
				GenerarListadoLibrerias().Start();
			else
				PanelEnvironmentInformation.Show(PanelEnvironmentInformationViews.Runtime);
		}

		private void Eula()
		{
			PanelTexto.Show(CommonResources.EULA, new PanelTextOptions()
			{
				Title = Common.Language.Literals.Eula,
				UseTextWrap = true,
				ShowHorizontalScrollBar = false
			});
		}

		/// <summary>
		/// The click handlers discard sender and arguments and forward to the parameterless
		/// actions.
		/// </summary>
		private void VerifyInstallationClick(object sender, MouseButtonEventArgs e)
		{
			VerifyInstallation();
		}

		private void EulaClick(object sender, MouseButtonEventArgs e)
		{
			Eula();
		}

		private void RegisterClick(object sender, MouseButtonEventArgs e)
		{
			Register();
		}

		private void CambiarLicenciaClick(object sender, MouseButtonEventArgs e)
		{
			CambiarLicencia();
		}
	}

}
