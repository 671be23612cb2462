/*
 * A dock container that lives inside a floating window. Whenever its items change, it asks the
 * owning FloatWindow to recompute header visibility. Cloning carries the parent window reference
 * over to the copy.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Collections.Specialized;
using IxvoTran.UI.Wpf;

class FloatDockContainer : DockContainer
{
    private FloatWindow parentWindow;

    public FloatDockContainer()
    {
    }

    /// <summary>
    /// ParentWindow must be assigned before any item change reaches here, because the window is
    /// dereferenced without a null check.
    /// </summary>
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);
        parentWindow.UpdateHeaderVisibility();
    } 

    /// <summary>
    /// Parent window of the container.
    /// </summary>
    public FloatWindow ParentWindow
    {
        get { return parentWindow; }
        set { parentWindow = value; }
    }

    internal override DockElement CreateClone()
    {
        FloatDockContainer _Container = new FloatDockContainer();
        this.CopyFrom(_Container);

        return _Container;
    }

    internal override void CopyFrom(DockElement obj)
    {
        base.CopyFrom(obj);
        ((obj as FloatDockContainer)).ParentWindow = this.ParentWindow;
    }
}
