/*
 * Event data handing a radial menu to handlers; the reference is fixed at construction.
 */
using System;

namespace IxvoTran.Scheduling {
  public class MenuEventArgs : EventArgs {
    private RadialMenu menu;

    internal MenuEventArgs(RadialMenu menu) {
      Menu = menu;
    }

    public RadialMenu Menu {
      get { return menu; }

      private set { menu = value; }
    }
  }
}
