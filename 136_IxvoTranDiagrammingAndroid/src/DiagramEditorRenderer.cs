/*
 * Shows or hides the Android soft keyboard when the Forms editor's focus changes. The rest of the
 * editor behaviour comes from the standard renderer.
 */
using Android.Content;
using Android.Views.InputMethods;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Android
{
	public class DiagramEditorRenderer : EditorRenderer
	{
        public DiagramEditorRenderer(Context context) : base(context)
        {
        }

        #region Protected methods

        /// <summary>
        /// Raises the element property changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first, so the native control is already updated when the
            // keyboard is toggled below.
            base.OnElementPropertyChanged(sender, e);

            // Focus changes arrive only as the IsFocused property name. Losing focus hides the
            // keyboard for this view's window token; gaining focus asks for it implicitly on the
            // native control.
            if (e.PropertyName == "IsFocused")
            {
                // Hide keyboard
                if (!Element.IsFocused)
                    (Context.GetSystemService(Context.InputMethodService) as InputMethodManager).HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
                else
                    (Context.GetSystemService(Context.InputMethodService) as InputMethodManager).ShowSoftInput(Control, ShowFlags.Implicit);
            }
        }
        #endregion
    }
}
