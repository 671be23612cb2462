/*
 * Exposes the date navigator's client-side event handlers as string properties, one for each of
 * three events. Each property reads and writes its handler through the base class under a fixed
 * event name. AddEventNames reports those same three names after the inherited ones, so each
 * property's key must match the name added there.
 */
using System.Collections.Generic;
namespace DevExpress.Web.ASPxScheduler {
	public class DateNavigatorClientSideEvents : ClientSideEvents {
		public DateNavigatorClientSideEvents() { }
		/// <summary>
		/// The handler text for the DayCellCustomHighlight event. Its default is an empty string,
		/// it notifies its parent property when changed, and it is not localizable.
		/// </summary>
		[global::DevExpressWebASPxSchedulerLocalizedDescription("DateNavigatorClientSideEventsDayCellCustomHighlight")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Localizable(false)]
		[System.ComponentModel.Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v18.2.Design, Version=18.2.10.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		public string DayCellCustomHighlight {
			// The key "DayCellCustomHighlight" must be spelled exactly as in AddEventNames.
			get { return GetEventHandler("DayCellCustomHighlight"); }
			set { SetEventHandler("DayCellCustomHighlight", value); }
		}
		[global::DevExpressWebASPxSchedulerLocalizedDescription("DateNavigatorClientSideEventsSelectionChanged")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Localizable(false)]
		[System.ComponentModel.Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v18.2.Design, Version=18.2.10.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		public string SelectionChanged {
			// The getter and setter share the key "SelectionChanged" with AddEventNames.
			get { return GetEventHandler("SelectionChanged"); }
			set { SetEventHandler("SelectionChanged", value); }
		}
		[global::DevExpressWebASPxSchedulerLocalizedDescription("DateNavigatorClientSideEventsVisibleMonthChanged")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Localizable(false)]
		[System.ComponentModel.Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v18.2.Design, Version=18.2.10.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		public string VisibleMonthChanged {
			// The getter and setter share the key "VisibleMonthChanged" with AddEventNames.
			get { return GetEventHandler("VisibleMonthChanged"); }
			set { SetEventHandler("VisibleMonthChanged", value); }
		}
		/// <summary>
		/// The base names are added first, then these three in declaration order.
		/// </summary>
		protected override void AddEventNames(List<string> names) {
			base.AddEventNames(names);
			names.Add("DayCellCustomHighlight");
			names.Add("SelectionChanged");
			names.Add("VisibleMonthChanged");
		}
	}
}
