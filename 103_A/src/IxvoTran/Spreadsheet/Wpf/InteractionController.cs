namespace IxvoTran.Spreadsheet.Wpf
{
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Controls;

#if DEVELOP_WPF
	using IxvoTran.Spreadsheet;
	using IxvoTran.Spreadsheet.WpfViews;
	using IxvoTran.Spreadsheet.Shapes.WpfViews;
#endif

	internal class InteractionController
	{
		private WorkbookView view;
		private VDV worksheetView;
		private bool isInteracting;

		protected internal InteractionController(WorkbookView view, VDV worksheetView)
		{
			View = view;
			WorksheetView = worksheetView;
		}

		protected internal virtual void OnMouseDown(Point point, MouseButton button)
		{
			BeginInteraction();
		}

		protected internal virtual void OnMouseMove(Point point)
		{
		}

		protected internal virtual void OnMouseUp(Point point, MouseButton button)
		{
			EndInteraction();
		}

		internal bool CanProceed()
		{
			if (!CanProceedDirectly())
				return CanProceedOtherwise();

			return true;
		}

		internal virtual bool CanProceedDirectly()
		{
			return true;
		}

		internal virtual bool CanProceedOtherwise()
		{
			return true;
		}

		protected internal virtual void Cancel()
		{
			EndInteraction();
		}

		protected internal virtual CursorHint GetCursor(Point point)
		{
			return CursorHint.DontChange;
		}

		protected void BeginInteraction()
		{
			View.CaptureMouse();
            IsInteracting = true;
        }

		protected void EndInteraction()
		{
            IsInteracting = false;
            View.ReleaseMouseCapture();
			View.BB();
		}

		protected WorkbookView View
		{
			get { return view; }
			private set { view = value; }
		}

		protected VDV WorksheetView
		{
			get { return worksheetView; }
			private set { worksheetView = value; }
		}

		protected Worksheet Worksheet
		{
			get { return View.ActiveWorksheet; }
		}

		public bool IsInteracting
		{
			get { return isInteracting; }
			protected set { isInteracting = value; }
		}
	}
}
