/*
 * Column view contract that adds a settable IsSelected flag to IColumnView.
 */
namespace DorsaVel.Reports {
    public interface IGridColumnView: IColumnView {
        bool IsSelected { get; set; }
    }
}
