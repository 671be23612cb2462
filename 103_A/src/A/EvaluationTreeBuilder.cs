using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Turns a parse tree into an evaluation tree.
    /// </summary>
    internal class EvaluationTreeBuilder : UIV<IIV>
    {
        private Stack<OKV> stack;
        private OKV current;
        private IFormatProvider formatProvider;

        public EvaluationTreeBuilder(IFormatProvider formatProvider)
        {
            this.stack = new Stack<OKV>();
            this.formatProvider = formatProvider;
        }

        public override bool I(IIV node)
        {
            OKV next = null;
            bool leaf = false;
            bool reusefirstChild = false;

            // A null parse node still yields a YKV, so the parent gets a child for it.
            if (node == null)
            {
                next = new YKV();
                leaf = true;
            }
            else
            {
                switch (node.Token.Type)
                {
                    // Operands

                    case WIV.EF:
                        next = new BKV(node.Token.Text);
                        break;

                    case WIV.CF:
                        next = new CellReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(node.Token.Text));
                        break;

                    case WIV.QF:
                        // The two child tokens give the range's two corners, so leaf is set
                        // because the children are already consumed here.
                        next = new CellReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(
                            new IxvoTran.Spreadsheet.Wpf.CellIndex(node.Children[0].Token.Text),
                            new IxvoTran.Spreadsheet.Wpf.CellIndex(node.Children[1].Token.Text)));
                        leaf = true;
                        break;

                    case WIV.DF:
                        // Child 0 carries the sheet name and child 1 the target. A range gives a
                        // two-corner reference on that sheet, an FF token gives a JKV from the
                        // identifier text alone, and anything else gives a single-cell reference
                        // on that sheet.
                        IIV sheetRef = node.Children[0];
                        IIV cellRef = node.Children[1];
                        if (cellRef.Token.Type == WIV.QF)
                        {
                            next = new CellReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(
                                new IxvoTran.Spreadsheet.Wpf.CellIndex(cellRef.Children[0].Token.Text),
                                new IxvoTran.Spreadsheet.Wpf.CellIndex(cellRef.Children[1].Token.Text),
                                sheetRef.Token.Text));
                        }
                        else if (cellRef.Token.Type == WIV.FF)
                            next = new JKV(cellRef.Token.Text);
                        else
                        {
                            next = new CellReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(
                                new IxvoTran.Spreadsheet.Wpf.CellIndex(cellRef.Token.Text),
                                sheetRef.Token.Text));
                        }
                        leaf = true;
                        break;

                    case WIV.HF:
                        // HF and XF tokens are both read as doubles with the builder's format
                        // provider. double.Parse throws on text that provider cannot read; for
                        // example, "1,5" reads as 1.5 only under a provider with comma decimals.
                        next = new IKV(new Number(double.Parse(node.Token.Text, this.formatProvider)));
                        break;

                    case WIV.XF:
                        next = new IKV(new Number(double.Parse(node.Token.Text, this.formatProvider)));
                        break;

                    case WIV.GF:
                        next = new IKV(new Text(node.Token.Text));
                        break;

                    case WIV.FF:
                        next = new JKV(node.Token.Text);
                        break;

                    case WIV.VF:
                        next = new JKV(node.Token.Text);
                        break;

                        // Operators

                    case WIV.RF:
                        next = new RKV(UKV.P);
                        break;

                    case WIV.AF:
                        next = new RKV(UKV.V);
                        break;

                    case WIV.BF:
                        next = new RKV(UKV.O);
                        break;

                    case WIV.YF:
                        next = new RKV(UKV.K);
                        break;

                    case WIV.NF:
                        next = new RKV(UKV.I);
                        break;

                    case WIV.ZF:
                        next = new RKV(UKV.J);
                        break;

                    case WIV.TF:
                        next = new RKV(UKV.W);
                        break;

                    case WIV.WF:
                        next = new RKV(UKV.U);
                        break;

                    case WIV.SF:
                        next = new RKV(UKV.PF);
                        break;

                    case WIV.OF:
                        next = new RKV(UKV.CF);
                        break;

                    case WIV.KF:
                        next = new RKV(UKV.LF);
                        break;

                    case WIV.IF:
                        // The same token is unary with one operand and binary otherwise, and JF
                        // below follows the same rule.
                        if (node.Children.Count == 1)
                            next = new UnaryOperatorNode(ZKV.P);
                        else
                            next = new RKV(UKV.FF);
                        break;

                    case WIV.JF:
                        if (node.Children.Count == 1)
                            next = new UnaryOperatorNode(ZKV.V);
                        else
                            next = new RKV(UKV.VF);
                        break;

                    case WIV.MF:
                        // MF is always unary, and UnaryOperatorNode reports ZKV.O as postfix.
                        next = new UnaryOperatorNode(ZKV.O);
                        break;

                    case WIV.U:
                        int columns = node.Children.Count;
                        int rows = 0;
                        // An empty array leaves both counts at 0; otherwise only the first child
                        // is measured. For example, 2 children of 3 items each give
                        // ArrayConstantNode(3, 2), so its Columns is 3.
                        if (columns > 0)
                            rows = node.Children[0].Children.Count;

                        // The arguments are passed as (rows, columns), while the ArrayConstantNode constructor
                        // parameters are named (columns, rows).
                        next = new ArrayConstantNode(rows, columns);
                        break;

                        // Ignored

                    case WIV.PF:
                        next = this.current;
                        reusefirstChild = true;
                        break;
                }
            }

            // Token types with no case, and PF at the root, add nothing to the tree.
            if (next == null)
                return false;

            if (node != null)
            {
                if (node.Enclosed)
                    next.Enclosed = true;
            }

            if (this.current != null)
            {
                if (!reusefirstChild)
                {
                    this.current.Children.Add(next);
                }

                // Pushing only when a parent exists keeps the root out of the stack.
                this.stack.Push(this.current);
            }

            this.current = next;
            return !leaf;
        }

        public override void J(IIV node)
        {
            // With an empty stack, as on leaving the root, current is left in place so Tree still
            // returns the root.
            if (this.stack.Count > 0)
                this.current = this.stack.Pop();
        }

        public OKV Tree
        {
            get
            {
                return this.current;
            }
        }
    }
}
